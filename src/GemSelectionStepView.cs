/*
 * Plays hints on every available gem component when the view opens, then again every
 * m_TimeBetweenHint seconds. The timer starts at zero, so no countdown runs before the view opens.
 */
using UnityEngine;

/// <summary>
/// GemSelectionStepView class.
/// </summary>
public class GemSelectionStepView : SelectionStepView<GemSelectionStep, GemSelectionStepComponent>
{
	#region CONSTS:
    protected const float DEFAULT_TIME_BETWEEN_HINTS = 1f;
    #endregion

    #region MEMBERS:
    protected float m_Timer = 0f;
    protected GemSelectionStepComponent m_LastGemHintComponentPlayed = null;
    public float m_TimeBetweenHint = DEFAULT_TIME_BETWEEN_HINTS;
    #endregion

    #region METHODS:
    protected override void Update()
    {
        // While paused, base.Update is skipped as well and the hint timer stays frozen.
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        base.Update();
        if (m_Timer > 0f)
        {
            m_Timer -= Time.deltaTime;
            if (m_Timer <= 0)
            {
                PlayHints();
            }
        }
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        PlayHints();
    }

    protected virtual void PlayHints()
    {
        foreach(GemSelectionStepComponent comp in m_StepComponents)
        {
            if (comp.IsAvailable)
            {
                comp.StartHint();
            }
        }
        // Restarting the timer here keeps the cycle going; with the default of 1 second, hints
        // replay about once a second.
        m_Timer = m_TimeBetweenHint;
    }
    #endregion
}
