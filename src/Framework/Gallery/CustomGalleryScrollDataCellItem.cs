using UnityEngine;

/// <summary>
/// The game's gallery photo: a frame, the picture, the signature in its frame, and a watermark that
/// shows only while the photo is captured for sharing; m_BigRoot's collider gives its size.
/// </summary>
public class CustomGalleryScrollDataCellItem : GalleryScrollDataCellItem
{
    public GameObject m_BigRoot;
    public GameObject m_FrameBig;
    public GameObject m_PhotoBig;
    public GameObject m_SignatureFrameBig;
    public GameObject m_SignatureBig;
    public GameObject m_WaterMark;

    /// <summary>How opaque every shown part is, from 0 to 1.</summary>
    public float Alpha
    {
        set
        {
            foreach (Renderer part in GetComponentsInChildren<Renderer>())
            {
                Color color = part.material.color;
                color.a = value;
                part.material.color = color;
            }
        }
    }
}
