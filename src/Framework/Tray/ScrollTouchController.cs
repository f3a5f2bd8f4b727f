using UnityEngine;

/// <summary>The list's touch area: a finger moving on it scrolls the list, and the list snaps when it lifts.</summary>
public class ScrollTouchController : Subject, ITouchable
{
    [SerializeField] protected ScrollItemController m_ScrollItemController;

    private TouchableComponent m_TouchComponent;

    protected void OnEnable()
    {
        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface5);
    }

    protected void OnDisable()
    {
        m_TouchComponent.UnregisterTouchComponent();
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        return m_ScrollItemController != null;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        m_ScrollItemController.ScrollBy(evt);
        NotifyObservers(ScrollItemController.eScrollEvent.SCROLL_MOVED);
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        m_ScrollItemController.SnapToNearestItem();
    }
}
