/*
 * Extends the selection listener for wing and cape steps: it wraps a wing-choice timer around the
 * view's lifetime, replaces step-end reporting with one driven by the "Mode" step parameter, and
 * adds a popup voice-over and a fixed selection sound.
 */
using System;
using System.Collections.Generic;

using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Listener for the WingSelectionStepView
/// </summary>
public class WingSelectionStepListener : SelectionStepListener {

    private const string UNLOCK_WINGS_POPUP_KEY = "UNLOCK_WINGS_POPUP";	

    private const string WINGS_SELECT_SFX_PATH = "Ralvovik_InGame_SFX_Tiara";

	/// When selection step view is opened
	public override void OnViewOpened() {
        base.OnViewOpened();
        RalvovikTelemetry.InGameTime08_WingChoice_Start();
    }

    /// <summary>
    /// Does not call the base; the wing timer ends when the view closes rather than at step end.
    /// </summary>
    public override void OnViewClosed()
    {
        RalvovikTelemetry.InGameTime08_WingChoice_End();
    }

    public override void OnStepFinished()
    {
        // Any mode other than "Cape" falls to the wing result and completion events.
        string mode = StepManager.Instance.GetCurrentStep().StepParameters.GetOrNull<string>("Mode");
        List<String> addedItems = new List<string>(StepManager.Instance.GetCurrentStep().AddedItems.Keys);
        string gameFlowName = StepManager.Instance.GameFlow.GameFlowName;

        if (addedItems.Count > 0)
        {
            // The game flow name is checked first, so in that flow a cape choice is reported as a
            // wing choice.
            if (gameFlowName == "Unicorn")
            {
                RalvovikTelemetry.InGameUnicorn08_WingChoice(addedItems[0]);
            }
            else if (mode == "Cape") 
            {
                RalvovikTelemetry.InGameResult20_CapeChoice(addedItems[0]);
            }
            else
            {
                RalvovikTelemetry.InGameResult11_WingChoice(addedItems[0]);
            }
        }

        // Completion is sent even when no item was added.
        if (mode == "Cape")
        {
            RalvovikTelemetry.InGameStep14_CapeChoice_Complete();
        }
        else
        {
            RalvovikTelemetry.InGameStep08_WingChoice_Complete();
        }
        
    }

    /// When call is invoked
    public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null) {
        base.OnStepEvent<T, U>(stepView, step, eventName, parameter);
        if (stepView != null) {
            if (!string.IsNullOrEmpty (eventName) && eventName == "UnlockWingsPopup") {
                stepView.PlayCustomVO (UNLOCK_WINGS_POPUP_KEY);
            }
            // Plays on top of any sound the base switch chose for the same ItemSelected event.
            if(eventName == "ItemSelected" && parameter != null) {
                AudioManager.Instance.PlaySFX (WINGS_SELECT_SFX_PATH);
            }
        }
	}
}
