using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the items of its ScrollData in a list of ItemContainers, the selected one at its centre;
/// scrolls with the finger and snaps to an item. Its observers (the item managers) hear the
/// containers' gestures as ItemEvents and the scroll as eScrollEvents.
/// </summary>
public class ScrollItemController : SubjectObserver
{
    public enum eScrollEvent
    {
        SCROLL_STARTED,
        SCROLL_MOVED,
        ITEM_SNAPPED,
        ITEM_SELECTED
    }

    public class ItemEvent
    {
        public ItemContainer m_Container;
        public ItemContainer.eItemEvent m_Event;
    }

    [SerializeField] protected ScrollData m_ScrollData;
    [SerializeField] protected DraggableItemContainerManager m_ItemContainersManager;
    public float m_ItemSpacing = 150f;
    public bool m_IsVertical = true;
    public float m_SnapSpeed = 1500f;

    private readonly List<GameObject> m_ScrollItemContainers = new List<GameObject>();
    private float m_Offset;
    private int m_SelectedIndex;
    private int m_TargetIndex = -1;
    private bool m_IsScrolling;

    public ScrollData ScrollData
    {
        get { return m_ScrollData; }
    }

    public List<GameObject> ScrollItemContainers
    {
        get { return m_ScrollItemContainers; }
    }

    public int SelectedIndex
    {
        get { return m_SelectedIndex; }
    }

    /// <summary>The camera the list is touched through.</summary>
    public Camera TouchCamera
    {
        get { return CameraManager.Instance.GUICamera; }
    }

    protected override void Start()
    {
        base.Start();

        if (m_ScrollItemContainers.Count == 0)
            ReloadItems();
    }

    protected virtual void Update()
    {
        if (m_TargetIndex < 0)
            return;

        m_Offset = Mathf.MoveTowards(m_Offset, m_TargetIndex * m_ItemSpacing, m_SnapSpeed * Time.deltaTime);
        PlaceContainers();

        if (m_Offset == m_TargetIndex * m_ItemSpacing)
        {
            m_SelectedIndex = m_TargetIndex;
            m_TargetIndex = -1;
            m_IsScrolling = false;
            NotifyObservers(eScrollEvent.ITEM_SNAPPED);
            NotifyObservers(eScrollEvent.ITEM_SELECTED);
        }
    }

    /// <summary>Reads the items again from the ScrollData and shows them from the first.</summary>
    public void ReloadItems()
    {
        if (m_ScrollData == null)
            return;

        m_ScrollData.FeedComponentList();
        InitContainers();
    }

    /// <summary>Shows the ScrollData's items as they are ordered now.</summary>
    public void RefreshContainers()
    {
        InitContainers(m_SelectedIndex);
    }

    protected virtual void InitContainers(int startItemIndex = 0, bool isSnapping = false)
    {
        foreach (GameObject old in m_ScrollItemContainers)
        {
            ItemContainer oldContainer = old.GetComponent<ItemContainer>();

            if (oldContainer.ScrollDataItem != null && oldContainer.Item != null)
                oldContainer.Item.transform.parent = oldContainer.ScrollDataItem.transform;

            DestroyImmediate(old);
        }

        m_ScrollItemContainers.Clear();

        foreach (ScrollDataItem item in m_ScrollData.m_ComponentList)
        {
            GameObject containerObject = new GameObject("ItemContainer_" + item.m_ItemId);
            containerObject.transform.parent = transform;
            containerObject.transform.localPosition = Vector3.zero;
            containerObject.AddComponent<BoxCollider>().size = new Vector3(m_ItemSpacing, m_ItemSpacing, 1f);

            DraggableItemContainer container = containerObject.AddComponent<DraggableItemContainer>();
            container.m_ItemId = item.m_ItemId;
            container.ScrollDataItem = item;
            container.ScrollController = this;
            container.ItemContainersManager = m_ItemContainersManager;

            if (item.m_ToBeDisplayed != null)
            {
                item.m_ToBeDisplayed.transform.parent = containerObject.transform;
                item.m_ToBeDisplayed.transform.localPosition = Vector3.zero;
            }

            m_ScrollItemContainers.Add(containerObject);
        }

        m_SelectedIndex = Mathf.Clamp(startItemIndex, 0, Mathf.Max(0, m_ScrollItemContainers.Count - 1));

        if (isSnapping)
        {
            SnapToItem(m_SelectedIndex);
        }
        else
        {
            m_Offset = m_SelectedIndex * m_ItemSpacing;
            PlaceContainers();
        }
    }

    public ScrollDataItem GetSelectedComponent()
    {
        if (m_SelectedIndex >= m_ScrollItemContainers.Count)
            return null;

        return m_ScrollItemContainers[m_SelectedIndex].GetComponent<ItemContainer>().ScrollDataItem;
    }

    /// <summary>The position of the item in the list; -1 if it is not there.</summary>
    public int GetItemIndexByItemId(string itemId)
    {
        return m_ScrollItemContainers.FindIndex(c => c.GetComponent<ItemContainer>().m_ItemId == itemId);
    }

    /// <summary>Scrolls to the item; once it is at the centre, observers hear it snapped and selected.</summary>
    public void SnapToItem(int index)
    {
        if (index >= 0 && index < m_ScrollItemContainers.Count)
            m_TargetIndex = index;
    }

    public void SnapToItem(string itemId)
    {
        SnapToItem(GetItemIndexByItemId(itemId));
    }

    public void SnapToNearestItem()
    {
        SnapToItem(Mathf.Clamp(Mathf.RoundToInt(m_Offset / m_ItemSpacing), 0, m_ScrollItemContainers.Count - 1));
    }

    /// <summary>Moves the list by the finger's move along it, in world units.</summary>
    public void ScrollBy(float distance)
    {
        if (!m_IsScrolling)
        {
            m_IsScrolling = true;
            NotifyObservers(eScrollEvent.SCROLL_STARTED);
        }

        m_TargetIndex = -1;
        m_Offset = Mathf.Clamp(m_Offset + distance, -m_ItemSpacing / 2f, (m_ScrollItemContainers.Count - 0.5f) * m_ItemSpacing);
        PlaceContainers();
    }

    /// <summary>Moves the list by a finger's move on the screen.</summary>
    public void ScrollBy(TouchEvent evt)
    {
        ScrollBy(AlongList(TouchCamera.ScreenToWorldPoint(evt.position) - TouchCamera.ScreenToWorldPoint(evt.position - evt.deltaPosition)));
    }

    /// <summary>How far a move goes along the list, positive when it scrolls to later items.</summary>
    public float AlongList(Vector3 move)
    {
        return m_IsVertical ? move.y : -move.x;
    }

    /// <summary>Puts the new container in the list in place of the old one.</summary>
    public void UpdateItemContainersList(ref GameObject newContainer, ref GameObject oldContainer)
    {
        int index = m_ScrollItemContainers.IndexOf(oldContainer);

        if (index >= 0)
            m_ScrollItemContainers[index] = newContainer;
    }

    public void OnItemEvent(ItemContainer container, ItemContainer.eItemEvent itemEvent)
    {
        NotifyObservers(new ItemEvent { m_Container = container, m_Event = itemEvent });
    }

    private void PlaceContainers()
    {
        for (int i = 0; i < m_ScrollItemContainers.Count; i++)
        {
            float along = i * m_ItemSpacing - m_Offset;
            Vector3 position = m_IsVertical ? new Vector3(0f, -along, 0f) : new Vector3(along, 0f, 0f);
            m_ScrollItemContainers[i].transform.localPosition = new Vector3(position.x, position.y, m_ScrollItemContainers[i].transform.localPosition.z);
        }
    }
}
