using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves the flow on past steps a test does not play, leaving what they would leave.</summary>
static class Walk
{
    /// <summary>The next step, with the player's choices; the dress colour is there as the dress step writes it.</summary>
    public static void Next(Dictionary<string, object> choices)
    {
        Dictionary<string, object> customizations = StepManager.Instance.GameFlow.FlowCustomizations;
        if (!customizations.ContainsKey("DressColor"))
            customizations["DressColor"] = Color.white;
        StepManager.Instance.GoToNextStep(choices);
    }
}
