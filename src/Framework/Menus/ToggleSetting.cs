/// <summary>
/// A parents' setting on a toggle button: each time the button fires the setting flips, and the
/// button shows whether it is on.
/// </summary>
public class ToggleSetting : Observer
{
    private UIToggleButton m_Button;

    protected override void Start()
    {
        m_Button = GetComponent<UIToggleButton>();
        m_Button.RegisterObserver(this);
        UpdateButton();
    }

    public override void OnNotify(ISubject subject, object args)
    {
        if (m_Button.IsFired(subject, args))
            ToggleStatus();
    }

    protected virtual void ToggleStatus()
    {
    }

    protected virtual bool IsEnabled()
    {
        return false;
    }

    protected void UpdateButton()
    {
        m_Button.m_IsToggled = IsEnabled();
    }
}
