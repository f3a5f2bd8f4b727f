/// <summary>
/// Swallows the touches that hit its collider while it is enabled. It is served first
/// (Interface1): only first-priority handlers nearer the camera take a touch before it.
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
