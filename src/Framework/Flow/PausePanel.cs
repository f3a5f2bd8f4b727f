using Fabrik.Core;
using UnityEngine;

/// <summary>
/// The pause popup's panel, sliding as its UIPanel. Open slides it in and reports BUTTON_CLICKED
/// once it is there; its previous, home and resume buttons each report BUTTON_PRESSED, with the
/// pressed one known, and close the panel; the panel reports CLOSED once it has slid out.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class PausePanel : Subject, IObserver
{
    public enum ePanelEvent
    {
        CLOSED,
        BUTTON_PRESSED,
        BUTTON_CLICKED
    }

    public UIButton m_PreviousButton;
    public UIButton m_HomeButton;
    public UIButton m_ResumeButton;

    private UIPanel m_Panel;
    private bool m_IsOpen;

    public bool IsPreviousButtonPressed { get; private set; }

    public bool IsHomeButtonPressed { get; private set; }

    protected void Awake()
    {
        m_Panel = GetComponent<UIPanel>();
        m_Panel.PanelAnimationComplete = isHidden => NotifyObservers(isHidden ? ePanelEvent.CLOSED : ePanelEvent.BUTTON_CLICKED);
    }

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
        m_Panel.Show();
    }

    /// <summary>Slides out, unless it is already closed.</summary>
    public void Close()
    {
        if (!m_IsOpen)
            return;

        m_IsOpen = false;
        m_Panel.Hide();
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
}
