using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fills a tray's list from the flow's scroll datas: a tile per item, made from the item's own
/// prefab under Prefabs/GameScene/Tray/ScrollDataItem/ if it has one, else from its list's prefab,
/// coloured and with its icon; and highlights, pulses and recolours the tiles.
/// </summary>
public class TrayDataController : MonoBehaviour
{
    public const string SCROLL_ITEM_FOLDER = "Tray/ScrollDataItem/";
    public const string ICON_ATLAS_PATH = "SpriteCollections/Tray/Icons/";
    private const float PULSE_SCALE = 1.25f;
    private const float PULSE_DURATION = 0.5f;

    public ScrollData m_ScrollData;
    public ScrollItemController m_ScrollItemController;
    public ScrollTouchController m_ScrollTouchController;

    private SortedDictionary<string, StepScrollData> m_ScrollDatas = new SortedDictionary<string, StepScrollData>();
    private Coroutine m_Pulse;
    private GameObject m_PulsingItem;
    private string m_SelectedItemId;

    public void InitTrayData(SortedDictionary<string, StepScrollData> scrollDatas)
    {
        m_ScrollDatas = scrollDatas;
        SetScrollData(0);
    }

    /// <summary>Shows the list of the tab at this index.</summary>
    public void SetScrollData(int index)
    {
        StepScrollData scrollData = m_ScrollDatas.Values.ElementAtOrDefault(index);

        if (scrollData == null)
            return;

        StopPulsingItems(true);

        foreach (ScrollDataItem old in m_ScrollData.GetComponentsInChildren<ScrollDataItem>(true))
            DestroyImmediate(old.gameObject);

        BudgeSpriteAtlasData atlas = Resources.Load(ICON_ATLAS_PATH + scrollData.IconAtlasPath, typeof(BudgeSpriteAtlasData)) as BudgeSpriteAtlasData;

        foreach (StepScrollData.sScrollItem scrollItem in scrollData.ScrollItems)
        {
            bool hasOwnPrefab = Resources.Load(Path.Combine(GameAssetLoader.ASSET_ROOT, SCROLL_ITEM_FOLDER, scrollItem.m_ItemId), typeof(GameObject)) != null;
            ScrollDataItem item = GameAssetLoader.LoadAssetItem<ScrollDataItem>(hasOwnPrefab ? scrollItem.m_ItemId : scrollData.ScrollItemPrefab, SCROLL_ITEM_FOLDER);

            if (item == null)
                continue;

            item.name = scrollItem.m_ItemId;
            item.m_ItemId = scrollItem.m_ItemId;
            item.transform.parent = m_ScrollData.transform;

            if (item is ColorScrollDataItem)
                ((ColorScrollDataItem)item).SetColor(new Color(scrollItem.m_R / 255f, scrollItem.m_G / 255f, scrollItem.m_B / 255f));

            if (item.m_ToBeDisplayed != null)
            {
                foreach (BudgeSprite icon in item.m_ToBeDisplayed.GetComponentsInChildren<BudgeSprite>(true))
                    icon.SwitchCollectionAndSprite(atlas, scrollItem.m_ItemId);
            }
        }

        m_ScrollItemController.ReloadItems();
    }

    public void HighlightItem(string itemId)
    {
        m_ScrollData.HighlightItem(itemId);
    }

    /// <summary>The chosen item needs no more hint, as long as it stays the chosen one.</summary>
    public void OnItemSelected(string itemId)
    {
        m_SelectedItemId = itemId;

        if (m_PulsingItem != null && Container(itemId) == m_PulsingItem)
            StopPulsingItems(true);
    }

    /// <summary>Swells the item's tile once, as a hint, unless it is the chosen item.</summary>
    public void PulseItem(string itemId)
    {
        GameObject container = Container(itemId);

        if (container == null || itemId == m_SelectedItemId)
            return;

        StopPulsingItems(true);
        m_PulsingItem = container;
        m_Pulse = StartCoroutine(Pulse(container.transform));
    }

    public void PulseRandomItem()
    {
        List<GameObject> containers = m_ScrollItemController.ScrollItemContainers;

        if (containers.Count > 0)
            PulseItem(containers[Random.Range(0, containers.Count)].GetComponent<ItemContainer>().m_ItemId);
    }

    /// <summary>Ends the pulse under way at once, or lets it finish.</summary>
    public void StopPulsingItems(bool immediately)
    {
        if (!immediately || m_PulsingItem == null)
            return;

        StopCoroutine(m_Pulse);
        m_PulsingItem.transform.localScale = Vector3.one;
        m_PulsingItem = null;
    }

    /// <summary>Puts the item first in the list.</summary>
    public void SetTopItem(string itemId)
    {
        ScrollDataItem item = m_ScrollData.m_ComponentList.Find(i => i.m_ItemId == itemId);

        if (item == null)
            return;

        m_ScrollData.m_ComponentList.Remove(item);
        m_ScrollData.m_ComponentList.Insert(0, item);
        m_ScrollItemController.RefreshContainers();
        m_ScrollItemController.SnapToItem(0);
    }

    /// <summary>Scrolls to the end of the list and back, to show the player all it holds.</summary>
    public void AutoScroll360()
    {
        StartCoroutine(ScrollThrough(m_ScrollItemController.SelectedIndex));
    }

    /// <summary>Clipping the tiles to the tray, or a dragged one not, is the renderer's work: nothing is clipped here.</summary>
    public void RefreshAssetClipping(GameObject item, bool isClipped)
    {
    }

    public bool HasRewardItem()
    {
        return m_ScrollData.m_ComponentList.Any(i => i.m_ToBeDisplayed != null && i.m_ToBeDisplayed.GetComponent<GameRewardItem>() != null);
    }

    public virtual void ChangeItemColors(Color color, bool affectAlpha = false)
    {
        foreach (ScrollDataItem item in m_ScrollData.m_ComponentList)
        {
            if (item is ColorScrollDataItem)
                ((ColorScrollDataItem)item).SetColor(color, affectAlpha);
        }
    }

    private GameObject Container(string itemId)
    {
        int index = m_ScrollItemController.GetItemIndexByItemId(itemId);
        return index >= 0 ? m_ScrollItemController.ScrollItemContainers[index] : null;
    }

    private IEnumerator Pulse(Transform tile)
    {
        for (float time = 0f; time < PULSE_DURATION; time += Time.deltaTime)
        {
            float swell = Mathf.Sin(time / PULSE_DURATION * Mathf.PI);
            tile.localScale = Vector3.one * (1f + (PULSE_SCALE - 1f) * swell);
            yield return null;
        }

        tile.localScale = Vector3.one;
        m_PulsingItem = null;
    }

    private IEnumerator ScrollThrough(int returnIndex)
    {
        m_ScrollItemController.SnapToItem(m_ScrollItemController.ScrollItemContainers.Count - 1);
        yield return new WaitForSeconds(m_ScrollItemController.ScrollItemContainers.Count * m_ScrollItemController.m_ItemSpacing / m_ScrollItemController.m_SnapSpeed);
        m_ScrollItemController.SnapToItem(returnIndex);
    }
}
