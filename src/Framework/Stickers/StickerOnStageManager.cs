using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage the stickers are put on: each one is a copy of the sticker shown in the tray, the
/// newest first. Past m_MaxNbSticker the oldest leaves the stage, and the step component that holds
/// it lets it go.
/// </summary>
public class StickerOnStageManager : MonoBehaviour
{
    public int m_MaxNbSticker;

    private readonly List<GameObject> m_StickersOnStage = new List<GameObject>();

    /// <summary>The stickers on the stage, the newest at 0.</summary>
    public IList<GameObject> StickersOnStage
    {
        get { return m_StickersOnStage; }
    }

    /// <summary>A tapped tray sticker: a copy goes to the middle of the stage.</summary>
    public void AddStickerFromTap(ItemContainer itemContainer)
    {
        AddSticker(itemContainer.Item, transform.position);
    }

    /// <summary>A sticker dragged out of the tray: a copy stays where the finger left it.</summary>
    public void AddStickerDragged(ItemContainer itemContainer)
    {
        AddSticker(itemContainer.Item, itemContainer.CurrentTouchedPosition);
    }

    /// <summary>Puts a copy of the sticker on the stage at the world point (x, y).</summary>
    public GameObject AddSticker(GameObject sticker, Vector3 position)
    {
        GameObject copy = (GameObject)Instantiate(sticker);
        copy.transform.parent = transform;
        copy.transform.position = new Vector3(position.x, position.y, transform.position.z);
        m_StickersOnStage.Insert(0, copy);

        while (m_StickersOnStage.Count > m_MaxNbSticker)
        {
            GameObject oldest = m_StickersOnStage[m_StickersOnStage.Count - 1];
            m_StickersOnStage.RemoveAt(m_StickersOnStage.Count - 1);
            StickerStepComponent owner = oldest.GetComponentInParent<StickerStepComponent>();

            if (owner != null)
                owner.RemoveItem(owner.ItemIds[owner.Items.IndexOf(oldest)], oldest);
            else
                Destroy(oldest);
        }

        return copy;
    }
}
