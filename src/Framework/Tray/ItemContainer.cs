using UnityEngine;

/// <summary>
/// Holds one item of a scroll list (its display is the container's first child) and reads the
/// gestures on it: a touch lifted where it began is a tap; a move across the list drags a
/// draggable item out of it (the list keeps a copy), and the drag ends in a drop (the touchables
/// on the item shown hear the drag too); a move along the list scrolls it. Its scroll controller
/// tells the item managers.
/// </summary>
public class ItemContainer : MonoBehaviour, ITouchable
{
    public enum eItemEvent
    {
        TOUCH_BEGIN,
        TAP,
        DRAG,
        DROP
    }

    private enum eGesture
    {
        NONE,
        DRAG,
        SCROLL
    }

    /// <summary>Screen pixels the finger must move before a touch is a drag or a scroll.</summary>
    private const float GESTURE_THRESHOLD = 10f;

    public string m_ItemId = string.Empty;
    [SerializeField] private ScrollDataItem m_ScrollDataItem;
    [SerializeField] private ScrollItemController m_ScrollController;
    [SerializeField] private bool m_DetectButtons = true;

    private TouchableComponent m_TouchComponent;
    private eGesture m_Gesture;
    private Vector2 m_TouchStart;

    public ScrollDataItem ScrollDataItem
    {
        get { return m_ScrollDataItem; }
        set { m_ScrollDataItem = value; }
    }

    public ScrollItemController ScrollController
    {
        get { return m_ScrollController; }
        set { m_ScrollController = value; }
    }

    /// <summary>Whether the buttons shown in the item take their touches before the item does.</summary>
    public bool DetectButtons
    {
        get { return m_DetectButtons; }
        set
        {
            m_DetectButtons = value;

            if (m_TouchComponent != null)
                m_TouchComponent.RegisterTouchComponent(Priority);
        }
    }

    /// <summary>Buttons are served at Interface3: the item comes after them, or before them when it does not let them.</summary>
    private TouchHandler.Priority Priority
    {
        get { return m_DetectButtons ? TouchHandler.Priority.Interface4 : TouchHandler.Priority.Interface2; }
    }

    /// <summary>The shown object of the item.</summary>
    public GameObject Item
    {
        get { return transform.childCount > 0 ? transform.GetChild(0).gameObject : null; }
    }

    /// <summary>Where the finger is in the world during a drag.</summary>
    public Vector3 CurrentTouchedPosition { get; private set; }

    protected void OnEnable()
    {
        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(Priority);
    }

    protected void OnDisable()
    {
        m_TouchComponent.UnregisterTouchComponent();
        m_TouchComponent = null;
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        m_Gesture = eGesture.NONE;
        m_TouchStart = evt.position;
        Report(eItemEvent.TOUCH_BEGIN);
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        if (m_Gesture == eGesture.NONE && Vector2.Distance(evt.position, m_TouchStart) > GESTURE_THRESHOLD)
            m_Gesture = IsDraggedOut(evt.position) ? eGesture.DRAG : eGesture.SCROLL;

        if (m_Gesture == eGesture.DRAG)
        {
            DraggableItemContainer draggable = this as DraggableItemContainer;

            if (draggable != null && draggable.ItemContainersManager != null && draggable.ItemContainersManager.m_CurrentDraggableItemContainer != gameObject)
                draggable.ItemContainersManager.Clone(gameObject);

            Vector3 world = m_ScrollController.TouchCamera.ScreenToWorldPoint(evt.position);
            CurrentTouchedPosition = new Vector3(world.x, world.y, transform.position.z);
            transform.position = CurrentTouchedPosition;
            Report(eItemEvent.DRAG);
            PassToItem(evt, false);
        }
        else if (m_Gesture == eGesture.SCROLL)
        {
            m_ScrollController.ScrollBy(evt);
        }
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        if (m_Gesture == eGesture.NONE && m_TouchComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded)
        {
            Report(eItemEvent.TAP);
        }
        else if (m_Gesture == eGesture.DRAG)
        {
            Report(eItemEvent.DROP);
            PassToItem(evt, true);

            // The list kept a copy of the item; the dragged one is done with.
            Destroy(gameObject);
        }
        else if (m_Gesture == eGesture.SCROLL)
        {
            m_ScrollController.SnapToNearestItem();
        }
    }

    /// <summary>A draggable item moved more across the list than along it.</summary>
    private bool IsDraggedOut(Vector2 position)
    {
        DraggableScrollDataItem draggable = m_ScrollDataItem as DraggableScrollDataItem;

        if (draggable == null || !draggable.m_IsDraggable)
            return false;

        Vector2 move = position - m_TouchStart;
        float along = Mathf.Abs(m_ScrollController.AlongList(move));
        return Mathf.Sqrt(Mathf.Max(0f, move.sqrMagnitude - along * along)) > along;
    }

    /// <summary>The dragged item takes the finger along: the touchables on the object shown hear the drag's moves and its end.</summary>
    private void PassToItem(TouchEvent evt, bool ended)
    {
        if (Item == null)
            return;

        foreach (ITouchable touchable in Item.GetComponents<ITouchable>())
        {
            if (ended)
                touchable.OnTouchEnded(evt);
            else
                touchable.OnTouchMoved(evt);
        }
    }

    private void Report(eItemEvent itemEvent)
    {
        if (m_ScrollController != null)
            m_ScrollController.OnItemEvent(this, itemEvent);
    }
}

/// <summary>An item container whose drags its manager prepares, leaving a copy in the list.</summary>
public class DraggableItemContainer : ItemContainer
{
    [SerializeField] private DraggableItemContainerManager m_ItemContainersManager;

    public DraggableItemContainerManager ItemContainersManager
    {
        get { return m_ItemContainersManager; }
        set { m_ItemContainersManager = value; }
    }
}
