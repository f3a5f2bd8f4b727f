/*
 * Receives touch callbacks for the wheel's collider, converts screen positions to world points
 * with the assigned camera, and forwards touch begin, move and end to WheelController.
 * WheelController then reads LastTouchPosition and CurrentTouchPosition back from this object.
 * This component registers with the touch system in Start and unregisters in OnDestroy. After the
 * move that leaves the collider, later moves no longer reach the wheel until the touch ends.
 */
using UnityEngine;

public class WheelTouchController : BaseTouchable, ITouchable
{
    public enum TouchStates
    {
        TouchStart = 0,
        TouchMove,
        TouchEnd,
        TouchFail,
    }

    /// <summary>
    /// TouchFail also means no move has been seen yet; both it and TouchScroll let moves through,
    /// while TouchOutside blocks them.
    /// </summary>
    public enum TouchSubStates
    {
        TouchFail = 0,
        TouchScroll,
        TouchOutside,
    }

    #region Public variables
    public WheelController m_WheelController;

    public Camera m_AssignedCamera;

    public bool m_HandleMutipleTouch = false;

    #region Dragging
    public bool m_DraggingOutsideCancels = true;

    public Vector2 m_DragDeltaTolerance = new Vector2(10.0f, 10.0f);
    #endregion
    #endregion

    #region Protected variables
    protected Vector3 m_OffSet = Vector3.zero;
    protected Vector3 m_ScreenPoint = Vector3.zero;
    protected Vector3 m_LastTouchedPosition = Vector3.zero;
    protected Vector3 m_CurrentTouchPosition = Vector3.zero;

    protected TouchableComponent m_TouchComponent = null;
    protected TouchStates m_TouchState = TouchStates.TouchStart;
    protected TouchSubStates m_TouchSubState = TouchSubStates.TouchFail;

    [SerializeField]
    protected bool m_SwallowTouches = false;

    protected Vector3 m_DragPositionOffset = Vector3.zero;
    #endregion

    #region Public Properties
    public Vector3 DragPositionOffSet
    {
        get { return m_DragPositionOffset; }
    }

    public Vector3 LastTouchPosition
    {
        get { return m_LastTouchedPosition; }
    }

    public Vector3 CurrentTouchPosition
    {
        get { return m_CurrentTouchPosition; }
    }

    public TouchStates TouchState
    {
        get { return m_TouchState; }
    }

    public TouchSubStates TouchSubState
    {
        get { return m_TouchSubState; }
    }

    #endregion
    #region MonoBehaviour methods

    protected virtual void Start()
    {
        if (m_AssignedCamera == null)
        {
            // Without an assigned camera, the GUI camera is used for all screen conversions.
            m_AssignedCamera = CameraManager.Instance.GUICamera;
        }

        RegisterTouchComponent();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        UnregisterTouchComponent();

        m_WheelController = null;
        m_AssignedCamera = null;
    }
    #endregion


    #region Touch Methods
    /// <summary>
    /// callback when touches begin.
    /// </summary>
    public bool OnTouchBegan(TouchEvent evt)
    {
        m_TouchState = TouchStates.TouchStart;

        m_LastTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));

        m_DragPositionOffset = transform.position;
        m_ScreenPoint = m_AssignedCamera.WorldToScreenPoint(transform.position);
        // Offset from the touch point, taken at this object's screen depth, to this object's
        // position; it is added to later touch points to give DragPositionOffSet.
        m_OffSet = transform.position - m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z));
        // Starting the current position equal to the last one makes the first move's delta run
        // from the touch-down point.
        m_CurrentTouchPosition = m_LastTouchedPosition;


        // WheelController's answer decides whether the touch is claimed.
        return m_WheelController.OnTouchStart(this);
    }

    /// <summary>
    /// callback when touches move.
    /// </summary>
    public void OnTouchMoved(TouchEvent evt)
    {
        Vector3 curScreenPoint = new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z);
        m_CurrentTouchPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
        Vector3 curPosition = m_AssignedCamera.ScreenToWorldPoint(curScreenPoint) + m_OffSet;
        m_DragPositionOffset = curPosition;

        bool touchContainsItem = false;
        if (m_TouchSubState == TouchSubStates.TouchFail || m_TouchSubState == TouchSubStates.TouchScroll)
        {
            // The corners of the collider's bounds are projected to screen space, and the raw
            // touch position is tested against that rectangle.
            Vector3 max = m_AssignedCamera.WorldToScreenPoint(collider.bounds.max);
            Vector3 min = m_AssignedCamera.WorldToScreenPoint(collider.bounds.min);
            touchContainsItem = (evt.position.x >= min.x && evt.position.x <= max.x) ? true : false;
            touchContainsItem = touchContainsItem && (evt.position.y >= min.y && evt.position.y <= max.y);

            // are we dragging within our bounding volume?
            // else allow the touchhandler to pass over this touch to another touchable
            if (touchContainsItem)
            {
                m_TouchState = TouchStates.TouchMove;
                m_TouchSubState = TouchSubStates.TouchScroll;
                m_WheelController.OnTouchMoved(this);
            }
            else
            {
                // The move that leaves is still forwarded, but TouchOutside fails the check above,
                // so further moves are ignored until OnTouchEnded resets it.
                m_TouchSubState = TouchSubStates.TouchOutside;
                m_WheelController.OnTouchMoved(this);
            }
        }

        // Updated even when moves are ignored, so each forwarded move spans only the motion since
        // the previous move event.
        m_LastTouchedPosition = m_CurrentTouchPosition;
    }

    /// <summary>
    /// callback when touches end.
    /// </summary>
    public void OnTouchEnded(TouchEvent evt)
    {
        // touch finshed. what was it?
        m_TouchState = TouchStates.TouchEnd;
        // TouchEnd is visible during this call; afterwards both states reset to TouchFail for the
        // next touch.
        m_WheelController.OnTouchEnd(this);
        m_TouchState = TouchStates.TouchFail;
        m_TouchSubState = TouchSubStates.TouchFail;
    }

    public void CancelTouches()
    {
        if (m_TouchComponent != null)
        {
            m_TouchComponent.getTouchHandler().CancelAllTouches();
        }
    }

    #region Handler Register/Unregister
    /// <summary>
    /// Registers to the Touch Manager.
    /// </summary>
    protected virtual void RegisterTouchComponent()
    {
        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface6);

        // Copied at registration only, so changing the fields later does not reach the handler.
        m_TouchComponent.getTouchHandler().m_swallowsTouches = m_SwallowTouches;
        m_TouchComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMutipleTouch;
    }

    /// <summary>
    /// Unregisters the touch component.
    /// </summary>
    protected virtual void UnregisterTouchComponent()
    {
        if (m_TouchComponent != null)
        {
            m_TouchComponent.UnregisterTouchComponent();
            // Clearing the reference makes a second call do nothing.
            m_TouchComponent = null;
        }
    }

    #endregion Manager Register/Unregister

    #endregion // Touch Methods
}
