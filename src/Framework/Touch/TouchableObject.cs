using UnityEngine;

/// <summary>
/// An object that reports the touches on its collider to its observers, as a
/// TouchableComponent.TouchableComponentState, keeping where the touch last was in the world.
/// </summary>
public class TouchableObject : Subject, ITouchable
{
    public Camera m_Camera;
    public TouchHandler.Priority m_Priority = TouchHandler.Priority.Interface6;

    private TouchableComponent m_TouchComponent;

    public Vector3 LastTouchWorldPosition { get; private set; }

    protected virtual void Start()
    {
        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(m_Priority);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_TouchComponent != null)
            m_TouchComponent.UnregisterTouchComponent();
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        Report(evt);
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        Report(evt);
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        Report(evt);
    }

    private void Report(TouchEvent evt)
    {
        Camera camera = m_Camera != null ? m_Camera : CameraManager.Instance.MainCamera;
        LastTouchWorldPosition = camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
        NotifyObservers(m_TouchComponent.m_TouchComponentState);
    }
}
