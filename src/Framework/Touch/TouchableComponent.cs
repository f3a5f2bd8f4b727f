using UnityEngine;

/// <summary>
/// Joins an ITouchable to the touch layer: it registers a handler with a priority, and tells in
/// which state the current touch is when the touchable is called.
/// </summary>
public class TouchableComponent
{
    public enum TouchableComponentState
    {
        TouchBegan,
        TouchMoved,
        TouchEnded,
        TouchCancelled
    }

    public TouchableComponentState m_TouchComponentState = TouchableComponentState.TouchEnded;

    private readonly ITouchable m_Touchable;
    private TouchHandler m_TouchHandler;

    public TouchableComponent(ITouchable touchable)
    {
        m_Touchable = touchable;
    }

    public ITouchable Touchable
    {
        get { return m_Touchable; }
    }

    public void RegisterTouchComponent(TouchHandler.Priority priority)
    {
        UnregisterTouchComponent();
        m_TouchHandler = new TouchHandler(this, priority);
        TouchManager.Instance.AddHandler(m_TouchHandler);
    }

    public void UnregisterTouchComponent()
    {
        if (m_TouchHandler != null && !TouchManager.IsInstanceNull)
            TouchManager.Instance.RemoveHandler(m_TouchHandler);

        m_TouchHandler = null;
    }

    public TouchHandler getTouchHandler()
    {
        return m_TouchHandler;
    }
}
