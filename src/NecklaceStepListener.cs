/*
 * Sends telemetry for the necklace step: start and end times when the view opens and closes, and,
 * when an END_STEP event arrives, one result per added item followed by a completion record.
 */
using System.Collections.Generic;

public class NecklaceStepListener : StepListener
{
	private const string BEAD_PLACED_SFX_PATH = "Ralvovik_InGame_SFX_BeadPlaced";

	private const string BEAD_SLIDE_SFX_PATH = "Ralvovik_InGame_SFX_BeadSlide";

	private const string BEAD_SLIDE_END_SFX_PATH = "Ralvovik_InGame_SFX_BeadSlide_End";

	private const string BEAD_REMOVE_END_SFX_PATH = "Ralvovik_InGame_SFX_NecklaceDeleted";

	public override void OnViewOpened()
	{
		base.OnViewOpened();
		RalvovikTelemetry.InGameTime06_Necklace_Start();
	}

	public override void OnViewClosed()
	{
		RalvovikTelemetry.InGameTime06_Necklace_End();
	}

	public virtual void OnStepFinished()
	{
		// The keys are copied into a list first, then each item id is reported once.
		List<string> addedItemIds = new List<string>(StepManager.Instance.GetCurrentStep().AddedItems.Keys);
		foreach (string item in addedItemIds)
		{
			RalvovikTelemetry.InGameResult08_Necklace(item);
		}
		RalvovikTelemetry.InGameStep06_Necklace_Complete();
	}

	public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null)
	{
		base.OnStepEvent(stepView, step, eventName, parameter);
		// Only END_STEP from a non-null view finishes the step; other events just reach the base
		// handler.
		if (!(stepView == null) && !string.IsNullOrEmpty(eventName) && eventName == "END_STEP")
		{
			OnStepFinished();
		}
	}
}
