/*
 * On start, snaps this wheel to the entry matching the stored "DressColor" customization, which
 * DressSelectionComponent.OnColorChanged must have written first.
 */
using UnityEngine;

/// <summary>
/// BottomWheelController class.
/// </summary>
public class BottomWheelController : WheelController
{
	#region METHODS:
	protected override void Start()
    {
        base.Start();
        Color dressColor = (Color)StepManager.Instance.GameFlow.FlowCustomizations["DressColor"];
        m_PivotController.SnapTo(m_PivotController.GetIndexByColor(dressColor));
    }
    #endregion
}
