/*
 * Gives voice feedback while gems are placed and reports the placed gems at the end. A gem dropped
 * outside its zone plays a wrong-location line, and every second placed gem plays generic
 * feedback. END_STEP sends each added item id to telemetry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GemSelectionStepListener class.
/// </summary>
public class GemSelectionStepListener : StepListener
{
    #region CONSTS:
    private const string GEM_WRONG_LOCATION_KEY = "GEM_WRONG_LOCATION";
    private const int NUM_GEMS_PER_FEEDBACK = 2;
    #endregion

    #region MEMBERS:
    protected int m_NumGemsPlaced = 0;
    #endregion

    #region METHODS:
    public virtual void OnStepFinished()
    {
        List<string> SelectedItems = new List<string>(StepManager.Instance.GetCurrentStep().AddedItems.Keys);
        foreach (string itemId in SelectedItems)
        {
            RalvovikTelemetry.InGameResult07_TiaraBeads(itemId);
        }
    }

    public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null)
    {
        base.OnStepEvent(stepView, step, eventName, parameter);
        // This early return also covers END_STEP, so OnStepFinished runs only when the view is
        // non-null.
        if(stepView == null || string.IsNullOrEmpty(eventName))
        {
            return;
        }
        if (eventName == "ItemOutOfZone")
        {
            stepView.PlayCustomVO(GEM_WRONG_LOCATION_KEY);
        }
        else if (eventName == "ItemSelected")
        {
            ++m_NumGemsPlaced;
            // The count lasts for the listener's lifetime: with NUM_GEMS_PER_FEEDBACK at 2, gems
            // 2, 4 and 6 play feedback, while gems 1, 3 and 5 do not.
            if (m_NumGemsPlaced % NUM_GEMS_PER_FEEDBACK == 0)
            {
                GenericFunctions.PlayFeedbackVO();
            }
        }
        if (eventName == "END_STEP")
        {
            OnStepFinished();
        }
    }
    #endregion
}
