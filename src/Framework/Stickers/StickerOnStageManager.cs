using System.Collections.Generic;
using Fabrik.Core;
using UnityEngine;

/// <summary>
/// The stage the stickers are put on: each one is a copy of the sticker shown in the tray, the
/// newest first. Past m_MaxNbSticker the oldest leaves the stage, and the step component that holds
/// it lets it go. A sticker on the stage follows the finger that drags it; let go inside one of the
/// StickerGameManager's deletion areas, it leaves the stage the same way.
/// </summary>
public class StickerOnStageManager : MonoBehaviour, IObserver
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
        copy.AddComponent<TouchableObject>().RegisterObserver(this);
        m_StickersOnStage.Insert(0, copy);

        while (m_StickersOnStage.Count > m_MaxNbSticker)
            RemoveSticker(m_StickersOnStage[m_StickersOnStage.Count - 1]);

        return copy;
    }

    /// <summary>A sticker's touch: a move takes it to the finger, an end inside a deletion area removes it.</summary>
    public void OnNotify(ISubject subject, object args)
    {
        GameObject sticker = ((TouchableObject)subject).gameObject;
        Vector3 position = ((TouchableObject)subject).LastTouchWorldPosition;

        if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TouchMoved)
            sticker.transform.position = new Vector3(position.x, position.y, sticker.transform.position.z);
        else if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TouchEnded
            && StickerGameManager.Instance.m_DeletionAreaColliders.Exists(area => area != null && area.bounds.Contains(new Vector3(position.x, position.y, area.bounds.center.z))))
            RemoveSticker(sticker);
    }

    /// <summary>The sticker leaves the stage: the step component that holds it lets it go.</summary>
    private void RemoveSticker(GameObject sticker)
    {
        m_StickersOnStage.Remove(sticker);
        StickerStepComponent owner = sticker.GetComponentInParent<StickerStepComponent>();

        if (owner != null)
            owner.RemoveItem(owner.ItemIds[owner.Items.IndexOf(sticker)], sticker);
        else
            Destroy(sticker);
    }
}
