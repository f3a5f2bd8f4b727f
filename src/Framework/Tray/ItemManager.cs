/// <summary>
/// Hears the scroll lists below it: the gestures on their items and their scrolling, each handed to
/// a hook that the managers override.
/// </summary>
public class ItemManager : SubjectObserver
{
    /// <summary>
    /// Registers once, at Awake, with every scroll controller below it, inactive ones included;
    /// controllers added later are not heard. Subclasses that override this must call the base.
    /// </summary>
    protected virtual void Awake()
    {
        foreach (ScrollItemController scrollItemController in GetComponentsInChildren<ScrollItemController>(true))
            scrollItemController.RegisterObserver(this);

        foreach (ScrollTouchController scrollTouchController in GetComponentsInChildren<ScrollTouchController>(true))
            scrollTouchController.RegisterObserver(this);
    }

    public override void OnNotify(ISubject subject, object args)
    {
        // The base handling runs first, before any hook.
        base.OnNotify(subject, args);

        // Item gestures arrive as ScrollItemController.ItemEvent objects and scroll changes as a
        // boxed eScrollEvent; any other args reach only the base.
        ScrollItemController.ItemEvent itemEvent = args as ScrollItemController.ItemEvent;

        if (itemEvent != null)
        {
            switch (itemEvent.m_Event)
            {
                case ItemContainer.eItemEvent.TOUCH_BEGIN:
                    OnItemTouchBegin(itemEvent.m_Container);
                    break;
                case ItemContainer.eItemEvent.TAP:
                    OnItemTouchTap(itemEvent.m_Container);
                    break;
                case ItemContainer.eItemEvent.DRAG:
                    OnItemTouchDrag(itemEvent.m_Container);
                    break;
                case ItemContainer.eItemEvent.DROP:
                    OnItemTouchDrop(itemEvent.m_Container);
                    break;
            }
        }
        else if (args is ScrollItemController.eScrollEvent)
        {
            // SCROLL_STARTED, ITEM_SNAPPED and ITEM_SELECTED read the selected item from the
            // sender as a ScrollItemController. SCROLL_MOVED instead hands on the sender as a
            // ScrollTouchController, which is null when the sender is not one.
            ScrollItemController scrollItemController = subject as ScrollItemController;

            switch ((ScrollItemController.eScrollEvent)args)
            {
                case ScrollItemController.eScrollEvent.SCROLL_STARTED:
                    OnScrollStarted(scrollItemController.GetSelectedComponent());
                    break;
                case ScrollItemController.eScrollEvent.SCROLL_MOVED:
                    OnScrollTouchMove(subject as ScrollTouchController);
                    break;
                case ScrollItemController.eScrollEvent.ITEM_SNAPPED:
                    OnItemSnap(scrollItemController.GetSelectedComponent());
                    break;
                case ScrollItemController.eScrollEvent.ITEM_SELECTED:
                    OnScrollSelectItem(scrollItemController.GetSelectedComponent());
                    break;
            }
        }
    }

    /// <summary>
    /// All hooks are empty, so a manager overrides only the events it cares about.
    /// </summary>
    protected virtual void OnItemTouchBegin(ItemContainer itemContainer)
    {
    }

    protected virtual void OnItemTouchTap(ItemContainer itemContainer)
    {
    }

    protected virtual void OnItemTouchDrag(ItemContainer itemContainer)
    {
    }

    protected virtual void OnItemTouchDrop(ItemContainer itemContainer)
    {
    }

    protected virtual void OnScrollStarted(ScrollDataItem dataItem)
    {
    }

    protected virtual void OnScrollTouchMove(ScrollTouchController scrollTouchController)
    {
    }

    protected virtual void OnItemSnap(ScrollDataItem dataItem)
    {
    }

    protected virtual void OnScrollSelectItem(ScrollDataItem dataItem)
    {
    }
}

/// <summary>What a tray tells the step it serves.</summary>
public interface ITrayListener
{
    /// <summary>
    /// The trayId lets one listener serve several trays and tell which one sent the gesture.
    /// </summary>
    void OnItemTouchTap(string trayId, ItemContainer itemContainer);
    void OnItemTouchDrag(string trayId, ItemContainer itemContainer);
    void OnItemTouchDrop(string trayId, ItemContainer itemContainer);
    void OnColorSelected(UnityEngine.Color color);
}

/// <summary>What a colour wheel tells those who listen to it.</summary>
public interface IWheelListener
{
    void OnWheelItemSelected(WheelDataItem dataItem);
}
