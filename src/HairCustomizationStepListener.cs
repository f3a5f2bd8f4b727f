/*
 * Reacts to hair-step events: opening and closing the view record start and end telemetry, and a
 * tool-selected event plays a voice line matched to the tool name. A new-hairstyle event plays
 * feedback voice, and END_STEP reports the chosen hairstyle and completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HairCustomizationStepListener : StepListener
{
	private const string BRAIDER_CUSTOM_VO_KEY = "BRAIDER_SELECTED";
	private const string CURLER_CUSTOM_VO_KEY = "CURLER_SELECTED";
	private const string STRAIGHTENER_CUSTOM_VO_KEY = "STRAIGHTENER_SELECTED";
	private const string BRAIDER_NAME = "BRAIDER";
	private const string CURLER_NAME = "CURLER";
	private const string STRAIGHTENER_NAME = "STRAIGHTENER";

    public HairCustomizationStepListener() : base() {}
	
	// Called when a step association is opened
	public override void OnViewOpened()
	{
		base.OnViewOpened();

        // Game Analytics
        RalvovikTelemetry.InGameTime03_HairStyle_Start();
	}

	// Called when a step association is closed
	public override void OnViewClosed()
	{
		base.OnViewClosed();

        // Game Analytics
		RalvovikTelemetry.InGameTime03_HairStyle_End();
	}
	
	// Called when a step is finished
	public virtual void OnStepFinished()
	{
        // Game Analytics
        String flowName = StepManager.Instance.GameFlow.GameFlowName;
        // Reads the keys of the current step's added items; the first key is reported as the
        // chosen hairstyle, so at least one item must be present.
        List<string> selectedItems = new List<string>(StepManager.Instance.GetCurrentStep().AddedItems.Keys);

        // The Unicorn flow reports the choice under a separate telemetry event.
        if (flowName == "Unicorn")
        {
            RalvovikTelemetry.InGameUnicorn01_HairChoice(selectedItems[0]);
        }
        else
        {
            RalvovikTelemetry.InGameResult04_HairStyle(selectedItems[0]);
        }

        RalvovikTelemetry.InGameStep03_HairStyle_Complete();
	}

	// Called on a step event
	public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null)
	{
		base.OnStepEvent<T, U>(stepView, step, eventName, parameter);

		// The base handling runs even when the view or event name is missing; only the handling
		// below is skipped.
		if (stepView == null || String.IsNullOrEmpty(eventName))
		{
			return;
		}
		
		if (eventName == HairCustomizationStepView.HAIR_TOOL_SELECTED_EVENT)
		{
			// The parameter is the tool type name; a name outside the three cases plays nothing.
			switch ((string) parameter)
			{
				case BRAIDER_NAME:
					stepView.PlayCustomVO(BRAIDER_CUSTOM_VO_KEY);
					break;
				case CURLER_NAME:
					stepView.PlayCustomVO(CURLER_CUSTOM_VO_KEY);
					break;
				case STRAIGHTENER_NAME:
					stepView.PlayCustomVO(STRAIGHTENER_CUSTOM_VO_KEY);
					break;
			}			
		}
		else if (eventName == HairCustomizationStepView.NEW_HAIRSTYLE_EVENT)
		{        
			GenericFunctions.PlayFeedbackVO();
		}
		else if (eventName == "END_STEP")
		{
			OnStepFinished();
		}
	}
}
