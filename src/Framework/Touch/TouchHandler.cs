using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One registration with the touch layer: its priority (Interface1 is served first), whether the
/// touches it claims stop there, whether it takes more than one touch at a time, and the touches
/// it holds.
/// </summary>
public class TouchHandler
{
    public enum Priority
    {
        Interface1,
        Interface2,
        Interface3,
        Interface4,
        Interface5,
        Interface6
    }

    public bool m_swallowsTouches = true;
    public bool m_HandleMultipleTouch;

    private readonly TouchableComponent m_Component;
    private readonly Priority m_Priority;
    private readonly List<int> m_ClaimedTouches = new List<int>();
    private readonly Dictionary<int, Vector2> m_LastPositions = new Dictionary<int, Vector2>();

    public TouchHandler(TouchableComponent component, Priority priority)
    {
        m_Component = component;
        m_Priority = priority;
    }

    public Priority TouchPriority
    {
        get { return m_Priority; }
    }

    /// <summary>The object whose collider a touch must hit to begin here; null if the touchable is no component.</summary>
    public Transform Target
    {
        get
        {
            Component component = m_Component.Touchable as Component;
            return component != null ? component.transform : null;
        }
    }

    public bool IsClaiming(int fingerId)
    {
        return m_ClaimedTouches.Contains(fingerId);
    }

    /// <summary>True when the touchable claims the touch.</summary>
    public bool Begin(Touch touch)
    {
        if (!m_HandleMultipleTouch && m_ClaimedTouches.Count > 0)
            return false;

        m_Component.m_TouchComponentState = TouchableComponent.TouchableComponentState.TouchBegan;

        if (!m_Component.Touchable.OnTouchBegan(new TouchEvent(touch.fingerId, touch.position, Vector2.zero)))
            return false;

        m_ClaimedTouches.Add(touch.fingerId);
        m_LastPositions[touch.fingerId] = touch.position;
        return true;
    }

    public void Move(Touch touch)
    {
        Vector2 delta = touch.position - m_LastPositions[touch.fingerId];
        m_LastPositions[touch.fingerId] = touch.position;
        m_Component.m_TouchComponentState = TouchableComponent.TouchableComponentState.TouchMoved;
        m_Component.Touchable.OnTouchMoved(new TouchEvent(touch.fingerId, touch.position, delta));
    }

    public void End(Touch touch, bool cancelled)
    {
        m_ClaimedTouches.Remove(touch.fingerId);
        m_LastPositions.Remove(touch.fingerId);
        m_Component.m_TouchComponentState = cancelled ? TouchableComponent.TouchableComponentState.TouchCancelled : TouchableComponent.TouchableComponentState.TouchEnded;
        m_Component.Touchable.OnTouchEnded(new TouchEvent(touch.fingerId, touch.position, Vector2.zero));
    }

    /// <summary>Ends every touch it holds as cancelled.</summary>
    public void CancelAllTouches()
    {
        foreach (int fingerId in m_ClaimedTouches.ToArray())
            End(new Touch { fingerId = fingerId, position = m_LastPositions[fingerId] }, true);
    }
}
