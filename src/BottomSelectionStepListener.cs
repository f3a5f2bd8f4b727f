/*
 * Reports the leg-choice step to telemetry and plays a voice line when the view raises the
 * tail-unlock popup event. Opening the view starts a timer and records the choice category,
 * closing the view ends that timer, and an END_STEP event routes to OnStepFinished.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BottomSelectionStepListener class.
/// </summary>
public class BottomSelectionStepListener : SelectionStepListener
{
	#region MEMBERS:
    private const string UNLOCK_TAILS_POPUP_KEY = "UNLOCK_TAILS_POPUP";
    #endregion

    #region SelectionStepListener METHODS:
    public override void OnViewOpened()
    {
        base.OnViewOpened();
        RalvovikTelemetry.InGameTime10_LegChoice_Start();
        RalvovikTelemetry.InGameResult13_LegChoice("Mermaid");
    }

	public override void OnViewClosed()
	{
		RalvovikTelemetry.InGameTime10_LegChoice_End();
	}
	
    public override void OnStepFinished()
    {
        List<string> SelectedItems = new List<string>(StepManager.Instance.GetCurrentStep().AddedItems.Keys);
        // The first and second keys are reported, as tail colour and tail choice, only when there
        // are at least two added items; the completion event is sent either way.
        if (SelectedItems.Count > 1)
        {
            RalvovikTelemetry.InGameResult16_TailColour(SelectedItems[0]);
            RalvovikTelemetry.InGameResult14_TailChoice(SelectedItems[1]);
        }
        RalvovikTelemetry.InGameStep10_LegChoice_Complete();
    }

    public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null)
    {
        base.OnStepEvent(stepView, step, eventName, parameter);
        if(stepView != null && !string.IsNullOrEmpty(eventName) && eventName == BottomSelectionStepView.UNLOCK_TAILS_POPUP_EVENT)
        {
            stepView.PlayCustomVO(UNLOCK_TAILS_POPUP_KEY);
        }

        if (eventName == "END_STEP")
        {
            OnStepFinished();
        }
    }
    #endregion
}
