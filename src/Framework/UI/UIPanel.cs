using System;
using UnityEngine;

/// <summary>
/// A panel that slides between where it was placed (shown) and an offset from there (hidden). It
/// counts as hidden from the call to Hide on; PanelAnimationComplete hears where the slide ended.
/// </summary>
public class UIPanel : MonoBehaviour
{
    public bool m_HideOnStart;
    public Vector3 m_HiddenOffset = new Vector3(0f, -300f, 0f);
    public float m_SlideDuration = 0.3f;

    public Action<bool> PanelAnimationComplete;

    private Vector3 m_ShownPosition;
    private bool m_IsHidden;
    private InterpolationAnimation m_Animation;

    public bool IsHidden
    {
        get { return m_IsHidden; }
    }

    protected void Awake()
    {
        m_ShownPosition = transform.localPosition;

        // Hidden on start: it waits at its hidden place until it is shown.
        if (m_HideOnStart)
        {
            m_IsHidden = true;
            transform.localPosition = m_ShownPosition + m_HiddenOffset;
        }
    }

    public void Show()
    {
        Slide(false);
    }

    public void Hide()
    {
        Slide(true);
    }

    private void Slide(bool hide)
    {
        m_IsHidden = hide;

        if (m_Animation != null)
            m_Animation.StopAnimation();

        m_Animation = InterpolationAnimation.InterpolateObject(gameObject, hide ? m_ShownPosition + m_HiddenOffset : m_ShownPosition, transform.localEulerAngles, transform.localScale, m_SlideDuration, InterpolationAnimation.EaseInOutType.Quad, OnSlideEnded);
        m_Animation._IsLocal = true;
        m_Animation.StartAnimation();
    }

    private void OnSlideEnded(GameObject panel)
    {
        m_Animation = null;

        if (PanelAnimationComplete != null)
            PanelAnimationComplete(m_IsHidden);
    }
}
