using Fabrik.Core;
using UnityEngine;

/// <summary>
/// The pause popup's panel. Open slides it in and reports BUTTON_CLICKED once it is there; its
/// previous, home and resume buttons each report BUTTON_PRESSED, with the pressed one known, and
/// close the panel; the panel reports CLOSED once it has slid out.
/// </summary>
public class PausePanel : Subject, IObserver
{
    public enum ePanelEvent
    {
        CLOSED,
        BUTTON_PRESSED,
        BUTTON_CLICKED
    }

    private const float SLIDE_DURATION = 0.3f;

    public UIButton m_PreviousButton;
    public UIButton m_HomeButton;
    public UIButton m_ResumeButton;
    public Vector3 m_OpenedPosition = Vector3.zero;
    public Vector3 m_ClosedPosition = new Vector3(0f, 1000f, 0f);

    private InterpolationAnimation m_Animation;
    private bool m_IsOpen;

    public bool IsPreviousButtonPressed { get; private set; }

    public bool IsHomeButtonPressed { get; private set; }

    protected void Start()
    {
        foreach (UIButton button in new[] { m_PreviousButton, m_HomeButton, m_ResumeButton })
        {
            if (button != null)
                button.RegisterObserver(this);
        }
    }

    public void Open()
    {
        IsPreviousButtonPressed = false;
        IsHomeButtonPressed = false;
        m_IsOpen = true;
        Slide(m_OpenedPosition, ePanelEvent.BUTTON_CLICKED);
    }

    /// <summary>Slides out, unless it is already closed.</summary>
    public void Close()
    {
        if (!m_IsOpen)
            return;

        m_IsOpen = false;
        Slide(m_ClosedPosition, ePanelEvent.CLOSED);
    }

    public void OnNotify(ISubject subject, object args)
    {
        if (!m_IsOpen || !((ButtonComponent)subject).IsFired(subject, args))
            return;

        IsPreviousButtonPressed = subject == (ISubject)m_PreviousButton;
        IsHomeButtonPressed = subject == (ISubject)m_HomeButton;
        NotifyObservers(ePanelEvent.BUTTON_PRESSED);
        Close();
    }

    private void Slide(Vector3 position, ePanelEvent arrival)
    {
        if (m_Animation != null)
            m_Animation.StopAnimation();

        m_Animation = InterpolationAnimation.InterpolateObject(gameObject, position, transform.localEulerAngles, transform.localScale, SLIDE_DURATION, InterpolationAnimation.EaseInOutType.Quad, panel => NotifyObservers(arrival));
        m_Animation._IsLocal = true;
        m_Animation.StartAnimation();
    }
}
