/*
 * Connects touch input to a PivotController. WheelTouchController calls OnTouchStart, OnTouchMoved
 * and OnTouchEnd, which turn finger movement around the pivot center into rotations and a final
 * snap. This controller also observes the pivot and passes each item selection to the registered
 * IWheelListener objects. InitTray must run first, so that the pivot has items and this controller
 * is registered as its observer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles scrolling and managing the data items of the wheel. 
/// </summary>
public class WheelController : SubjectObserver
{
    /// <summary>
    /// In degrees; a whole gesture smaller than this snaps back to the nearest item instead of
    /// stepping.
    /// </summary>
    public const float ANGLE_SNAP_THRESHOLD = 5.0f;

    #region Public variables
    public PivotController m_PivotController;
    public UIPanel m_UIPanel;
    #endregion

    #region Protected variables

    #region Touch events
    protected Vector3 m_StartingTouchPosition = Vector3.zero;
    #endregion
    
    protected int m_StartingIndex = 0;
    protected List<IWheelListener> m_WheelListeners = new List<IWheelListener>();
    #endregion

    #region Public properties

    public string TrayID
    {
        get;
        set;
    }

    #endregion
    #region Public methods

    public virtual void InitTray(CircularTrayData trayData)
    {
        if (m_PivotController != null)
        {
            m_PivotController.InitItems(trayData);
            m_PivotController.RegisterObserver(this);
        }

        if (m_UIPanel.m_HideOnStart)
            m_UIPanel.Hide();
        
        TrayID = trayData.TrayName;
    }

    public virtual void OpenTray()
    {
        if (m_UIPanel != null && m_UIPanel.IsHidden)
        {
            m_UIPanel.Show();
        }
    }

    public virtual void CloseTray()
    {
        if (m_UIPanel != null && !m_UIPanel.IsHidden)
        {
            m_UIPanel.Hide();
        }
    }

    #region Listeners regions
    public virtual void AddWheelListener(IWheelListener wheelListener)
    {
        m_WheelListeners.Add(wheelListener);
    }
    #endregion Listeners regions

    #endregion
    #region Touch events
    public virtual bool OnTouchStart(WheelTouchController touchController)
    {
        // Stopping a running scroll lets the finger take over. The start index and the start
        // touch, stored relative to the pivot center, are compared in OnTouchEnd.
        m_PivotController.StopScrolling();
        m_StartingIndex = m_PivotController.GetCurrentIndex();

        m_StartingTouchPosition = new Vector3(touchController.CurrentTouchPosition.x - m_PivotController.transform.position.x, touchController.CurrentTouchPosition.y - m_PivotController.transform.position.y, 0);

        return true;
    }

    public virtual void OnTouchMoved(WheelTouchController touchController)
    {
        Vector3 currentPosition = touchController.CurrentTouchPosition;
        Vector3 lastPosition = touchController.LastTouchPosition;

        Vector3 lastAngleVector = new Vector3(lastPosition.x - m_PivotController.transform.position.x, lastPosition.y - m_PivotController.transform.position.y, 0);
        Vector3 currentAngleVector = new Vector3(currentPosition.x - m_PivotController.transform.position.x, currentPosition.y - m_PivotController.transform.position.y, 0);

        // Signed angles off the x axis, counter-clockwise as the pivot's; the move is taken
        // between -180 and 180 degrees so that crossing the left side does not read as a full turn.
        float lastAngle = Mathf.Atan2(lastAngleVector.y, lastAngleVector.x) * Mathf.Rad2Deg;
        float currentAngle = Mathf.Atan2(currentAngleVector.y, currentAngleVector.x) * Mathf.Rad2Deg;


        // For example, a last angle of 170 and a current angle of -170 give -340; Repeat(-160,
        // 360) is 200, and minus 180 leaves a 20 degree counterclockwise move.
        float angleToMove = Mathf.Repeat(currentAngle - lastAngle + 180f, 360f) - 180f;
        m_PivotController.RotateBy(angleToMove * Mathf.Deg2Rad);

    }

    /// <summary>
    /// Measures only the net angle between the first and last touch, not the path. Its sign is
    /// start minus end, so a counterclockwise drag is negative.
    /// </summary>
    public virtual void OnTouchEnd(WheelTouchController touchController)
    {
        Vector3 currentAngleVector = new Vector3(touchController.CurrentTouchPosition.x - m_PivotController.transform.position.x, touchController.CurrentTouchPosition.y - m_PivotController.transform.position.y, 0);

        float endAngle = Mathf.Atan2(currentAngleVector.y, currentAngleVector.x) * Mathf.Rad2Deg;
        float startAngle = Mathf.Atan2(m_StartingTouchPosition.y, m_StartingTouchPosition.x) * Mathf.Rad2Deg;


        float angleToMove = Mathf.Repeat(startAngle - endAngle + 180f, 360f) - 180f;

        // If the drag has already brought another item nearest, or moved under 5 degrees, the
        // wheel snaps to the nearest item. Otherwise a short deliberate flick steps one item: 10
        // degrees counterclockwise on a 60 degree spacing gives -10 and SnapToPrevious.
        if (Mathf.Abs(angleToMove) < ANGLE_SNAP_THRESHOLD || m_StartingIndex != m_PivotController.GetCurrentIndex())
        {
            m_PivotController.SnapToClosest();
        }
        else
        {
            if (angleToMove < 0)
            {
                m_PivotController.SnapToPrevious();
            }
            else
            {
                m_PivotController.SnapToNext();
            }
        }
    }
    #endregion Touch events

    /// <summary>
    /// Only OnItemSelected is forwarded, together with the data item then nearest the start
    /// position.
    /// </summary>
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        if (subject is PivotController &&
                args is PivotController.eWheenEvents)
        {
            switch ((PivotController.eWheenEvents)args)
            {
                case PivotController.eWheenEvents.OnItemSelected:

                    if (m_WheelListeners != null)
                        m_WheelListeners.ForEach(wheelListener => {
                            wheelListener.OnWheelItemSelected(m_PivotController.GetCurrentDataItem());
                            });
                    break;
                default:
                    break;
            }
        }
    }

}
