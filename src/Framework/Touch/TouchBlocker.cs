/// <summary>
/// Swallows the touches that hit its collider, so that nothing behind it takes them while the
/// collider is enabled.
/// </summary>
public class TouchBlocker : BaseTouchable, ITouchable
{
    private TouchableComponent m_TouchComponent;

    protected void Start()
    {
        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface1);
    }

    protected override void OnDestroy()
    {
        if (m_TouchComponent != null)
            m_TouchComponent.UnregisterTouchComponent();
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
    }

    public void OnTouchEnded(TouchEvent evt)
    {
    }
}
