/*
 * Records every fur color change under "FurColor" in the game flow's shared customizations, adding
 * the key on first use and overwriting it afterwards.
 */
using UnityEngine;

/// <summary>
/// FurSelectionStepComponent class.
/// </summary>
public class FurSelectionStepComponent : SelectionStepComponent
{
	#region SelectionStepComponent METHODS:
	public override void OnColorChanged(Color color)
    {
        base.OnColorChanged(color);
        GameFlow flow = StepManager.Instance.GameFlow;
        if (!flow.FlowCustomizations.ContainsKey("FurColor"))
        {
            flow.FlowCustomizations.Add("FurColor", color);
        }
        flow.FlowCustomizations["FurColor"] = color;
    }
    #endregion
}
