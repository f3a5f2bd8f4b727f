using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves the flow on past steps a test does not play, leaving what they would leave.</summary>
static class Walk
{
    /// <summary>
    /// The next step, with the player's choices, after the step's end actions have run as its Next
    /// would run them; the dress colour is there as the dress step writes it.
    /// </summary>
    public static void Next(Dictionary<string, object> choices)
    {
        Dictionary<string, object> customizations = StepManager.Instance.GameFlow.FlowCustomizations;
        if (!customizations.ContainsKey("DressColor"))
            customizations["DressColor"] = Color.white;
        foreach (StepAction action in StepManager.Instance.GetCurrentStep().Actions)
            if (action.ActionTime == StepAction.eActionTime.END)
                StepManager.Instance.LoadPersistentObject(action.ItemID)?.ExecuteAction(action);
        StepManager.Instance.GoToNextStep(choices);
    }
}
