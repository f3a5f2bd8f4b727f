using UnityEngine;

/// <summary>One item of a scroll list: its id and the object shown for it.</summary>
public class ScrollDataItem : MonoBehaviour
{
    public string m_ItemId = string.Empty;
    public GameObject m_ToBeDisplayed;
}

/// <summary>An item that may be dragged out of its list.</summary>
public class DraggableScrollDataItem : ScrollDataItem
{
    public bool m_IsDraggable = true;
}
