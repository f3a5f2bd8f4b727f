using System.Collections.Generic;
using UnityEngine;

/// <summary>The items of a scroll list: the ScrollDataItems under it, and which one is highlighted.</summary>
public class ScrollData : MonoBehaviour
{
    public List<ScrollDataItem> m_ComponentList = new List<ScrollDataItem>();

    public virtual void FeedComponentList()
    {
        m_ComponentList.Clear();
        m_ComponentList.AddRange(GetComponentsInChildren<ScrollDataItem>());
    }

    /// <summary>Highlights the item with this id and takes the highlight off the others.</summary>
    public void HighlightItem(string itemId)
    {
        foreach (ScrollDataItem item in m_ComponentList)
        {
            if (item.m_ItemId == itemId)
                HighlightData(item);
            else
                UnhighlightData(item);
        }
    }

    protected virtual void HighlightData(ScrollDataItem dataItem)
    {
    }

    protected virtual void UnhighlightData(ScrollDataItem dataItem)
    {
    }
}
