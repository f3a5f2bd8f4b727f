using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gallery's pages: cells made from m_CellPrefab side by side, m_CellSpacing apart, whose items
/// show the photos newest first; the items left over in the last cell are hidden.
/// </summary>
public class GalleryScrollData : MonoBehaviour
{
    public GalleryScrollDataCell m_CellPrefab;
    public float m_CellSpacing = 768f;

    private readonly List<GalleryScrollDataCell> m_Cells = new List<GalleryScrollDataCell>();

    public List<GalleryScrollDataCell> Cells
    {
        get { return m_Cells; }
    }

    /// <summary>Shows the photos (newest last in the list), in as many cells as they need, one at least.</summary>
    public void Fill(List<GalleryItemData> items)
    {
        int perCell = m_CellPrefab.CellItems.Length;
        int count = Mathf.Max(1, (items.Count + perCell - 1) / perCell);

        while (m_Cells.Count < count)
        {
            GalleryScrollDataCell cell = Instantiate(m_CellPrefab);
            cell.transform.parent = transform;
            cell.transform.localPosition = new Vector3(m_Cells.Count * m_CellSpacing, 0f, 0f);
            m_Cells.Add(cell);
        }

        while (m_Cells.Count > count)
        {
            Destroy(m_Cells[count].gameObject);
            m_Cells.RemoveAt(count);
        }

        for (int i = 0; i < count * perCell; i++)
            m_Cells[i / perCell].CellItems[i % perCell].SetGalleryItem(i < items.Count ? items[items.Count - 1 - i] : null);

        ScrollTo(transform.localPosition.x);
    }

    /// <summary>Moves the cells sideways to x, between showing the first cell and showing the last.</summary>
    public void ScrollTo(float x)
    {
        Vector3 position = transform.localPosition;
        position.x = Mathf.Clamp(x, -(m_Cells.Count - 1) * m_CellSpacing, 0f);
        transform.localPosition = position;
    }

    /// <summary>The shown item whose collider holds the world point (seen along z), null if none.</summary>
    public GalleryScrollDataCellItem ItemAt(Vector3 point)
    {
        foreach (GalleryScrollDataCell cell in m_Cells)
        {
            foreach (GalleryScrollDataCellItem item in cell.CellItems)
            {
                Bounds bounds = item.collider.bounds;
                point.z = bounds.center.z;

                if (item.gameObject.activeInHierarchy && bounds.Contains(point))
                    return item;
            }
        }

        return null;
    }
}

/// <summary>One page of the gallery: its photo items, hidden ones too, in hierarchy order.</summary>
public class GalleryScrollDataCell : MonoBehaviour
{
    public GalleryScrollDataCellItem[] CellItems
    {
        get { return GetComponentsInChildren<GalleryScrollDataCellItem>(true); }
    }
}

/// <summary>
/// A photo slot: it shows a gallery item's picture (the full-resolution one when
/// m_UseFullResolution) and its signature; without an item it is hidden.
/// </summary>
public class GalleryScrollDataCellItem : MonoBehaviour
{
    public Renderer m_PhotoRenderer;
    public Renderer m_SignatureRenderer;
    public bool m_UseFullResolution;

    public GalleryItemData GalleryItem { get; private set; }

    public void SetGalleryItem(GalleryItemData item)
    {
        GalleryItem = item;
        gameObject.SetActive(item != null);

        if (item == null)
            return;

        m_PhotoRenderer.material.mainTexture = m_UseFullResolution ? item.FullResolution : item.Image;
        m_SignatureRenderer.material.mainTexture = item.Signature;
        m_SignatureRenderer.enabled = item.Signature != null;
    }
}
