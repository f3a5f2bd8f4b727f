using UnityEngine;

/// <summary>A touch as the touch layer hands it on: its finger and where it is on the screen, in pixels.</summary>
public class TouchEvent
{
    public TouchEvent(int fingerId, Vector2 position, Vector2 deltaPosition)
    {
        this.fingerId = fingerId;
        this.position = position;
        this.deltaPosition = deltaPosition;
    }

    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
}

/// <summary>
/// What the touch layer calls. A touch begins only on a collider of the object or below it;
/// returning true from OnTouchBegan claims it, and the moves and the end (or cancel) of that touch
/// follow.
/// </summary>
public interface ITouchable
{
    bool OnTouchBegan(TouchEvent evt);
    void OnTouchMoved(TouchEvent evt);
    void OnTouchEnded(TouchEvent evt);
}

/// <summary>A MonoBehaviour that takes touches on its collider.</summary>
public class BaseTouchable : MonoBehaviour
{
    protected virtual void OnDestroy()
    {
    }
}
