/*
 * Pulses a mask object's alpha in a loop: fade in, fade out, wait, then fade in again. Awake moves
 * the object onto the mask layer, creates the three timers, chains each one's completion to the
 * next, and resets the alpha to zero. Update ticks all three timers every frame. StartHint begins
 * the loop at the fade-in, and StopHint halts every timer and hides the mask.
 */
using UnityEngine;

public class ColoringCanvasHint : MonoBehaviour
{
    #region const

    protected const string DEFAULT_MASK_LAYER = "Mask";
    protected const float DEFAULT_FADE_IN_TIME = 1f;
    protected const float DEFAULT_FADE_OUT_TIME = 1f;
    protected const float DEFAULT_HINT_WAITING_TIME = 0f;

    #endregion

    #region Memeber Variable

    [SerializeField]
    protected string m_MaskLayer = DEFAULT_MASK_LAYER;

    /// <summary>
    /// Pause after a fade-out before the next fade-in; zero by default.
    /// </summary>
    [SerializeField]
    protected float m_HintWaitingTime;

    [SerializeField]
    protected float m_FadeInDuration = DEFAULT_FADE_IN_TIME;

    [SerializeField]
    protected float m_FadeOutDuration = DEFAULT_FADE_OUT_TIME;

    [SerializeField]
    protected float m_StartAlpha;

    [SerializeField]
    protected float m_EndAlpha = 1f;

    /// <summary>
    /// Durations are fixed when these timers are built in Awake, so later field changes have no
    /// effect on them.
    /// </summary>
    protected Timer m_HintFadeInTimer;
    protected Timer m_HintFadeOutTimer;
    protected Timer m_MaskHintWait;

    #endregion

    #region UnityCallback

    protected virtual void Awake()
    {
        PresetMask();

        m_HintFadeInTimer = new Timer(m_FadeInDuration);
        m_HintFadeOutTimer = new Timer(m_FadeOutDuration);
        m_MaskHintWait = new Timer(m_HintWaitingTime);

        m_MaskHintWait.m_OnDone += WaitingDone;
        m_HintFadeInTimer.m_OnDone += FadeInDone;
        m_HintFadeOutTimer.m_OnDone += FadeOutDone;

        m_HintFadeInTimer.m_OnUpdate += FadeInHint;
        m_HintFadeOutTimer.m_OnUpdate += FadeOutHint;
        StopHint();
    }

    protected virtual void Update()
    {
        m_MaskHintWait.Update();
        m_HintFadeInTimer.Update();
        m_HintFadeOutTimer.Update();
    }
    
    #endregion

    #region Handle Hint

    public virtual void StartHint()
    {
        // The null checks allow these methods to run before Awake has created the timers.
        if (m_HintFadeInTimer != null)
        {
            m_HintFadeInTimer.Start();
        }
    }

    public virtual void StopHint()
    {
        if(m_HintFadeInTimer != null)
        {
            m_HintFadeInTimer.Stop();
        }

        if (m_HintFadeOutTimer != null)
        {
            m_HintFadeOutTimer.Stop();
        }

        if (m_MaskHintWait != null)
        {
            m_MaskHintWait.Stop();
        }

        UpdateMaskAlpha(0f);
    }

    protected void UpdateMaskAlpha(float alphaValue)
    {
        // Keeps the material's RGB and replaces only the alpha.
        if(this.renderer != null && this.renderer.material != null)
            this.renderer.material.color = new Color(
                this.renderer.material.color.r,
                this.renderer.material.color.g,
                this.renderer.material.color.b,
                alphaValue);
    }

    #endregion

    #region Callback
    protected virtual void PresetMask()
    {
        // If the layer name does not exist, NameToLayer returns -1.
        this.gameObject.layer = LayerMask.NameToLayer(m_MaskLayer);
    }

    protected virtual void FadeInHint()
    {
        // Progress is the elapsed fraction: with a duration of 1 and TimeLeft 0.25 the fraction is
        // 0.75, giving alpha 0.75 for a 0 to 1 fade.
        float tFadeInAlpha = Mathf.Lerp(m_StartAlpha, m_EndAlpha,(1f - m_HintFadeInTimer.TimeLeft / m_FadeInDuration));
        UpdateMaskAlpha(tFadeInAlpha);
    }

    protected virtual void FadeOutHint()
    {
        // Runs the same lerp backwards, from m_EndAlpha down to m_StartAlpha.
        float tFadeOutAlpha = Mathf.Lerp(m_EndAlpha, m_StartAlpha, (1f - m_HintFadeOutTimer.TimeLeft / m_FadeOutDuration));
        UpdateMaskAlpha(tFadeOutAlpha);
    }

    protected virtual void WaitingDone()
    {
        // Stops the wait timer before restarting the fade-in, which closes the loop.
        m_MaskHintWait.Stop();
        m_HintFadeInTimer.Start();
    }

    protected virtual void FadeInDone()
    {
        m_HintFadeOutTimer.Start();
    }

    protected virtual void FadeOutDone()
    {
        m_MaskHintWait.Start();
    }

    #endregion
}
