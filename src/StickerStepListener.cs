/// <summary>
/// Counts every step event it receives, whatever its name, and plays feedback voice-over on every
/// third one: the 3rd, the 6th, the 9th and so on.
/// </summary>
public class StickerStepListener : StepListener
{
	protected const int NUM_STICKERS_PER_FEEDBACK = 3;
	
	protected int m_NumStickersAdded;
	
	public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null)
	{
		base.OnStepEvent<T, U>(stepView, step, eventName, parameter);

		m_NumStickersAdded ++;
		if(m_NumStickersAdded % NUM_STICKERS_PER_FEEDBACK == 0)
		{
			GenericFunctions.PlayFeedbackVO();
		}
	}
	
}
