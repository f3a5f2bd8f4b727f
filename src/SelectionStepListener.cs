/*
 * Reacts to selection step events with sound, voice-over and telemetry, branching on the current
 * step's ComponentType string. OnViewOpened starts telemetry timers for tiara, dress and
 * background steps and sends a leg-choice result for shoe steps. OnStepEvent plays a per-type
 * sound for ItemSelected, plays feedback voice-over on the first selection, plays a voice-over for
 * RewardItemInTray, and on END_STEP calls OnStepFinished, which stops the timers and reports the
 * chosen item ids. m_IsFirstItem starts true and is set false by the first ItemSelected event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listener for the SelectionStepView
/// </summary>
public class SelectionStepListener : StepListener {

    // type of selection steps
    private const string TIARA_COMPONENT_TYPE = "Tiara";
    /// <summary>
    /// ComponentType strings compared against the current step and against the ItemSelected
    /// parameter; Fur is compared as a literal instead.
    /// </summary>
    private const string SHOES_COMPONENT_TYPE = "Shoes";
    private const string DRESS_COMPONENT_TYPE = "Dress";
    private const string BACKGROUND_COMPONENT_TYPE = "Background";
    private const string SADDLE_COMPONENT_TYPE = "Saddle";
    private const string BOTTOM_COMPONENT_TYPE = "Bottom";

    /// <summary>
    /// Voice-over and sound paths are keys passed to VOController and AudioManager.
    /// </summary>
    private const string REWARD_ITEM_IN_TRAY_VO_PATH = "InGame/RalvovikFF_InGame_GiftBoxTray";
    private const string MAGIC_UP_SFX_PATH = "Ralvovik_InGame_SFX_MagicUp";
    private const string BACKGROUND_SELECT_SFX_PATH = "Ralvovik_InGame_SFX_Background_Select";
    private const string DRESS_SELECT_SFX_PATH = "Ralvovik_InGame_SFX_MagicUp_Dress";
    private const string SHOES_SELECT_SFX_PATH = "Ralvovik_InGame_SFX_MagicUp_Shoes";
    private const string TIARA_SELECT_SFX_PATH = "Ralvovik_InGame_SFX_Tiara";

    private static Dictionary<string, int> feedbackVOIndexTable;

    protected bool m_IsFirstItem = true;		/// Check if user selected the first item (used for playing selection vo)

    /// When selection step view is opened
    public override void OnViewOpened() {
        // Only the first matching type fires; other types, such as Saddle or Bottom, send nothing
        // on open.
        if (StepManager.Instance.GetCurrentStep().ComponentType == TIARA_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameTime05_Tiara_Start();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == DRESS_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameTime07_DressChoice_Start();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == SHOES_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameResult13_LegChoice(SHOES_COMPONENT_TYPE);
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == BACKGROUND_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameTime12_BackgroundChoice_Start();
        }

    }

    /// <summary>
    /// Ends the telemetry timers that OnViewOpened starts for tiara, dress and background steps.
    /// </summary>
    public virtual void StopTimers()
    {
        if (StepManager.Instance.GetCurrentStep().ComponentType == TIARA_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameTime05_Tiara_End();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == DRESS_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameTime07_DressChoice_End();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == SHOES_COMPONENT_TYPE)
        {
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == BACKGROUND_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameTime12_BackgroundChoice_End();
        }

    }

    public virtual void OnStepFinished()
    {
        // Timers stop before results are reported, so each step's end timer precedes its
        // completion event.
        StopTimers();

        // Copies the keys of the step's AddedItems into a list so the ids can be read by position.
        List<String> addedItems = new List<string>(StepManager.Instance.GetCurrentStep().AddedItems.Keys);
        string gameFlowName = StepManager.Instance.GameFlow.GameFlowName;

        // An empty tiara list falls through the remaining branches, none of which match, so
        // nothing is sent.
        if (addedItems.Count > 0 && StepManager.Instance.GetCurrentStep().ComponentType == TIARA_COMPONENT_TYPE)
        {
            // The game flow name picks which of two result events receives the chosen tiara.
            if (gameFlowName == "Unicorn")
            {
                RalvovikTelemetry.InGameUnicorn04_Tiara(addedItems[0]);
            }
            else
            {
                RalvovikTelemetry.InGameResult06_Tiara(addedItems[0]);
            }
            RalvovikTelemetry.InGameStep05_Tiara_Complete();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == DRESS_COMPONENT_TYPE)
        {
            // Dress and shoe steps report their first and last entries: one when the step holds just its dress or pair.
            RalvovikTelemetry.InGameResult10_DressColour(addedItems[0]);
            RalvovikTelemetry.InGameResult09_DressChoice(addedItems[addedItems.Count - 1]);
            RalvovikTelemetry.InGameStep07_DressChoice_Complete();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == SHOES_COMPONENT_TYPE)
        {
            RalvovikTelemetry.InGameResult15_ShoeChoice(addedItems[0]);
            RalvovikTelemetry.InGameResult17_ShoeColour(addedItems[addedItems.Count - 1]);
            RalvovikTelemetry.InGameStep10_LegChoice_Complete();
            RalvovikTelemetry.InGameStep11_LegColour_Complete();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == BACKGROUND_COMPONENT_TYPE)
        {
            if (gameFlowName == "Unicorn")
            {
                RalvovikTelemetry.InGameUnicorn11_Background(addedItems[0]);
            }
            else
            {
                RalvovikTelemetry.InGameResult18_BackgroundChoice(addedItems[0]);
            }
            RalvovikTelemetry.InGameStep12_BackgroundChoice_Complete();
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == "Fur")
        {
            RalvovikTelemetry.InGameUnicorn05_BodyColour(addedItems[0]);
        }
        else if (StepManager.Instance.GetCurrentStep().ComponentType == SADDLE_COMPONENT_TYPE && addedItems.Count > 1)
        {
            RalvovikTelemetry.InGameUnicorn05_BodyColour(addedItems[0]);
            RalvovikTelemetry.InGameUnicorn05_BodyColour(addedItems[1]);
        }
    }

    /// When call is invoked
    public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null) {
        // The base handler runs first for every event, including those rejected by the guard
        // below.
        base.OnStepEvent<T, U>(stepView, step, eventName, parameter);

        if(stepView == null || String.IsNullOrEmpty(eventName)) {
            return;
        }

        // play selection sfx
        if(eventName == "ItemSelected" && parameter != null) {
            //sound when item is first placed in an empty container
            string componentType = (string) parameter;
            // The parameter holds the step's ComponentType, so the sound depends
            // on the step, not on the item.
            switch (componentType)
            {
                case TIARA_COMPONENT_TYPE:
                    AudioManager.Instance.PlaySFX (TIARA_SELECT_SFX_PATH);
                    break;
                case SHOES_COMPONENT_TYPE:
                    AudioManager.Instance.PlaySFX (SHOES_SELECT_SFX_PATH);
                    break;
                case DRESS_COMPONENT_TYPE:
                    AudioManager.Instance.PlaySFX (DRESS_SELECT_SFX_PATH);
                    break;
                case BACKGROUND_COMPONENT_TYPE:
                    // The background sound is held back while m_IsFirstItem is still true, so the
                    // first selection gets only the feedback voice-over below.
                    if (!m_IsFirstItem)
                    {
                        AudioManager.Instance.PlaySFX (BACKGROUND_SELECT_SFX_PATH);
                    }
                    break;
                // Saddle and Bottom share the generic magic-up sound; types not listed play none.
                case SADDLE_COMPONENT_TYPE:
                    AudioManager.Instance.PlaySFX (MAGIC_UP_SFX_PATH);
                    break;
                case BOTTOM_COMPONENT_TYPE:
                    AudioManager.Instance.PlaySFX (MAGIC_UP_SFX_PATH);
                    break;
            }
            //play feedback vo
            if(m_IsFirstItem) {
                GenericFunctions.PlayFeedbackVO();
                m_IsFirstItem = false;
            }
        }
        else if (eventName == "RewardItemInTray")
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo(REWARD_ITEM_IN_TRAY_VO_PATH, true, false, false));
        }

        // when the step ends, report its results
        if (eventName == "END_STEP") {
            OnStepFinished ();
        }
	}
}
