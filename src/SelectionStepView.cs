using System;
using System.Collections.Generic;
using UnityEngine;

// Step view for SelectionStep
public class SelectionStepView : SelectionStepView<SelectionStep, SelectionStepComponent> {
}

// Step view for SelectionStep
public class SelectionStepView<T, U> : StepView<T, U> where T : SelectionStep where U : SelectionStepComponent {

    public const string ITEM_OUT_OF_ZONE_EVENT = "ItemOutOfZone";
    public const string ITEM_SELECTED_EVENT = "ItemSelected";
    public const string REWARD_ITEM_IN_TRAY_EVENT = "RewardItemInTray";
    public const string SELECTION_VFX_PREFAB_PATH = "Prefabs/Magic/MagicTwirl";
    /// <summary>
    /// Seconds between starting the selection effect and applying the item; it matches the timer
    /// length.
    /// </summary>
    public const float SELECTION_VFX_DELAY = 0.8f;
    /// <summary>
    /// Converts world-space item size into effect scale, e.g. an item 200 units wide gives an x
    /// scale of 2.
    /// </summary>
    public const float VFX_SCALE_FACTOR = 0.01f;
    public const float VFX_DEPTH = -100f;

    /// <summary>
    /// Round-robin index used when every anchor is already full.
    /// </summary>
    protected int m_CurrentAnchorId = 0;				/// current item container id (note : this is mainly for legacy games involving custom anchors)

    protected ItemContainer m_BuyingItem;				/// Item on its way to be bought
    protected ItemContainer m_SelectedItemContainer;	/// Reference to current Selected Item
    protected SelectionStepComponent m_SelectedStepComponent;

    protected GameObject m_VFX;							/// The visualization of the effect to be played
    protected Animation m_VFXAnimation;					/// VFX animation for the selection effect
    protected Timer m_SelectionTimer = new Timer(SELECTION_VFX_DELAY);	/// Timer for the selection effect

    /// Awake
    protected override void Awake () {
        base.Awake();
        // The subscription is removed in OnDestroy.
        m_SelectionTimer.m_OnDone += OnSelectionTimerDone;
    }

    /// Update
    protected override void Update () {
        base.Update ();
        m_SelectionTimer.Update();
    }

    /// On Destroy
    protected override void OnDestroy () {
        base.OnDestroy();
        if(m_SelectionTimer != null) {
            m_SelectionTimer.m_OnDone -= OnSelectionTimerDone;
            m_SelectionTimer.Stop();
            m_SelectionTimer = null;
        }
        if(m_SelectedItemContainer != null) {
            GameObject.DestroyImmediate(m_SelectedItemContainer.gameObject);
        }
        m_SelectedStepComponent = null;
        m_VFX = null;
        if(InAppStore.IsInstanceNull == false) {
            InAppStore.Instance.m_PurchaseSucceeded -= HandleOnPurchaseSucceeded;
        }
    }

	/// Add the Purchase Suceeded Handler
    public void AddHandleOnPurchaseSucceeded(ItemContainer itemContainer) {
        m_BuyingItem = itemContainer;
        // Subscribed once however often the store opens; the handler unsubscribes itself after the
        // first purchase success it receives, and the view unsubscribes it when destroyed.
        InAppStore.Instance.m_PurchaseSucceeded -= HandleOnPurchaseSucceeded;
        InAppStore.Instance.m_PurchaseSucceeded += HandleOnPurchaseSucceeded;
    }

    /// When View was opened.
    protected override void OnViewOpened() {
        base.OnViewOpened();
        OpenTrays ();
        // Registration runs after the trays open and before the components are activated.
        RegisterStartingItems();
        ActivateStepComponents(true);

		SendRewardItemEvent();
    }

    protected override void Reset() {
        base.Reset();

        // Anchors are emptied on reset only when the step asks for it; the round-robin always
        // restarts at zero.
        if(m_Step.RemoveItemsOnReset) {
            foreach (SelectionStepComponent stepComponentItem in m_StepComponents) {
                stepComponentItem.RemoveItem();
            }
        }

        m_CurrentAnchorId = 0;
    }

    /// Place the item to the correct StepComponent
    protected virtual void PlaceItem(ScrollDataItem scrollDataItem, GameObject item, SelectionStepComponent selectionStepComponent) {
        if(selectionStepComponent != null) {
            if(item != null) {
                selectionStepComponent.SetItem(scrollDataItem.m_ItemId, item);
            }
            else {
                // A null item with id "Clear" empties the anchor; any other null item leaves the
                // anchor as it is.
                if(scrollDataItem.m_ItemId == "Clear") {
                    selectionStepComponent.RemoveItem();
                }
            }
            OnItemSetToAnchor(scrollDataItem.m_ItemId, FindIndexOfComponent(selectionStepComponent));
        }
    }

    /// On Item Set to Anchor
    protected virtual void OnItemSetToAnchor(string itemID, int index) {
        // The next button appears once every non-null component holds an item.
        if(AreAnchorsFull()) {
            ShowNextButton();
        }

        if (itemID == "Clear") {
            (m_Step.StepParameters[m_Step.ComponentType] as List<string>)[index] = String.Empty;
        } else {
            if (m_Step.StepParameters.ContainsKey (m_Step.ComponentType)) {
                (m_Step.StepParameters [m_Step.ComponentType] as List<string>) [index] = itemID;
            } else {
                // With no list yet, this adds a one-element list, which covers only index 0.
                m_Step.StepParameters.Add (m_Step.ComponentType, new List<string> (){ itemID });
            }
        }
        m_Step.LastSelectedItem = itemID;
    }

    /// Find an available StepComponent
    protected virtual SelectionStepComponent FindAvailableComponent() {
        for(int i = 0; i < m_StepComponents.Count; i++) {
            if(m_StepComponents[i] != null) {
                U component = m_StepComponents[i];
                if(component.IsAvailable) {
                    // The first free component, in list order, is filled first.
                    return m_StepComponents[i];
                }
            }
        }

        // if there is no available component, we should return one in the front
        if(m_CurrentAnchorId >= m_StepComponents.Count) {
            m_CurrentAnchorId = 0;
        }

        return m_StepComponents[m_CurrentAnchorId++];
    }

    /// Check if there is no more available components
    protected virtual bool AreAnchorsFull() {
        for(int i = 0; i < m_StepComponents.Count; i++) {
            if(m_StepComponents[i] != null) {
                if(m_StepComponents[i].IsAvailable) {
                    return false;
                }
            }
        }

        return true;
    }

    /// Load the item via GameAssetLoader
    protected virtual GameObject LoadItem(string itemName) {
        // Empty ids and "Clear" load nothing and return null.
        if(!String.IsNullOrEmpty(itemName) && itemName != "Clear") {
            object loadedItem = GameAssetLoader.LoadAssetItem(m_Step.ItemType, itemName, m_Step.ItemPrefabPath);
            if(loadedItem is GameObject) {
                return loadedItem as GameObject;
            } else {
                return (loadedItem as Component).gameObject;
            }
        }

        return null;
    }

    /// Check it is dragging over the Anchor and sets the selection
    protected virtual bool CheckAndSetOverAnchor(ItemContainer itemContainer) {
        for (int i = 0; i < m_StepComponents.Count; i++) {
            if(m_StepComponents[i] != null) {
                if(m_StepComponents[i].DragZone != null) {
                    Vector3 itemPosition = itemContainer.transform.position;
                    // The item is flattened onto the anchor's depth so only x and y decide whether
                    // it is inside the zone.
                    itemPosition.z = m_StepComponents[i].transform.position.z;
                    // The first matching zone in list order wins when zones overlap.
                    if(m_StepComponents[i].DragZone.bounds.Contains(itemPosition)) {
                        OnItemDroppedOverContainer(itemContainer, m_StepComponents[i]);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// On Item dropped over ItemContainer
    protected virtual void OnItemDroppedOverContainer(ItemContainer itemContainer, SelectionStepComponent stepComponent, bool startAnimation = true) {
        if(m_Step.UseSelectionVFX) {
            // The event carries the step's ComponentType, which the listener uses to choose a
            // sound.
            SendEvent(ITEM_SELECTED_EVENT, m_Step.ComponentType);
            OnSelectionWithVFX(itemContainer, stepComponent, startAnimation);
        }
        else {
            ApplySelection (itemContainer, stepComponent);
        }
    }




    #region EventHandlers
    /// When an ItemContainer is being selected (e.g. Clicking on the image)
    protected override void OnItemSelected(string trayName, ItemContainer itemContainer) {
        base.OnItemSelected(trayName, itemContainer);

        // A selection effect is still pending: its copy is destroyed, and the new item is placed
        // without restarting the animation.
        if(m_SelectedItemContainer != null) {
            // cleanup previously selected item container
            GameObject.DestroyImmediate(m_SelectedItemContainer.gameObject);
            m_SelectedItemContainer = null;

            // Allows 1-click on each selection tray
            OnItemDroppedOverContainer(itemContainer, FindAvailableComponent(), false);
        }
        else {
            OnItemDroppedOverContainer(itemContainer, FindAvailableComponent());
        }
    }

    /// When an ItemContainer is dropped
    protected override void OnItemDropped(string trayName, ItemContainer itemContainer) {
        base.OnItemDropped(trayName, itemContainer);

        if(!CheckAndSetOverAnchor(itemContainer)) {
            // A drop outside every zone highlights the last selected item again in the selection
            // tray.
            if(m_TrayControllers.ContainsKey(SELECTION_TRAY_KEY)) {
                m_TrayControllers[SELECTION_TRAY_KEY].HighlightItem(m_Step.LastSelectedItem);
                SendEvent(ITEM_OUT_OF_ZONE_EVENT);
            }
        }
    }
    #endregion




    #region Utility Functions
    /// Register starting items
    protected virtual void RegisterStartingItems() {
        if (m_Step.StepParameters == null) {
            m_Step.StepParameters = new Dictionary<string, object> ();
        }

        if (!m_Step.StepParameters.ContainsKey (m_Step.ComponentType)) {
            m_Step.StepParameters.Add(m_Step.ComponentType, new List<string> ());
        }

        for (int i = 0; i < m_StepComponents.Count; i++) {
            (m_Step.StepParameters [m_Step.ComponentType] as List<string>).Add(m_StepComponents [i].ItemId);	
		} 
    }

    protected virtual int FindIndexOfComponent(SelectionStepComponent stepComponent) {
        for(int i = 0; i < m_StepComponents.Count; i++) {
            if(m_StepComponents[i] == stepComponent) {
                return i;
            }
        }

        // An unknown component maps to slot 0.
        return 0;
    }

    #endregion


    #region E-Commerce
    protected void HandleOnPurchaseSucceeded(string itemId) {
        InAppStore.Instance.m_PurchaseSucceeded -= HandleOnPurchaseSucceeded;
        // Only a purchase of the item being bought triggers selection; any other id just drops the
        // subscription.
        if (m_BuyingItem.m_ItemId == itemId) {
            OnItemSelected(SELECTION_TRAY_KEY, m_BuyingItem);
        }
    }
    #endregion

    protected void SendRewardItemEvent() {
        // Sends the event at most once, for the first tray that holds a reward item.
        foreach(string key in m_TrayControllers.Keys) {
            if(m_TrayControllers[key].TrayDataController.HasRewardItem()) {
                SendEvent(REWARD_ITEM_IN_TRAY_EVENT);
                return;
            }
        }
    }


    protected virtual void ApplySelection(ItemContainer itemContainer, SelectionStepComponent stepComponent) {
        GameObject item = LoadItem(itemContainer.ScrollDataItem.m_ItemId);
        PlaceItem(itemContainer.ScrollDataItem, item, stepComponent);
        RetrieveSelectionTray().OnItemSuccessfullySelected(itemContainer.m_ItemId);
    }

    #region VFX Selection
    protected virtual void OnSelectionWithVFX(ItemContainer itemContainer, SelectionStepComponent stepComponent, bool startAnimation = true) {
        // The clicked container is cloned and parked at z = 100 so it survives until the delayed
        // selection applies it; the copy of a selection still pending is destroyed first.
        if(m_SelectedItemContainer != null) {
            GameObject.DestroyImmediate(m_SelectedItemContainer.gameObject);
        }
        m_SelectedItemContainer = Instantiate(itemContainer) as ItemContainer;
        GameUtils.SetLayerRecursively("Default", m_SelectedItemContainer.transform);
        m_SelectedItemContainer.transform.position = new Vector3(0, 0, 100);
        m_SelectedStepComponent = stepComponent;

        if(m_VFX == null) {
            m_VFX = Instantiate(Resources.Load(SELECTION_VFX_PREFAB_PATH)) as GameObject;
            m_VFX.transform.parent = transform;
        }

        // A throwaway copy of the item is loaded only to measure its bounds, then destroyed; "Clear"
        // and empty ids load none.
        GameObject item = LoadItem(itemContainer.ScrollDataItem.m_ItemId);
        if(item != null) {
            item.transform.parent = stepComponent.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.SetActive(false);
        }

        // determines the width and height of the VFX to be played relative to the item, or to the
        // anchor when neither it nor the new item has one
        GameObject targetObject = m_SelectedStepComponent.Item != null ? m_SelectedStepComponent.Item : (item != null ? item : stepComponent.gameObject);

        // calculate bounds based on renderers of the item
        Vector2 vfxMin = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 vfxMax = new Vector2(float.MinValue, float.MinValue);
        Renderer rendererItem = targetObject.GetComponent<Renderer>();
        List<Renderer> renderers = new List<Renderer>(targetObject.GetComponentsInChildren<Renderer>(true));
        if (rendererItem != null)
        {
            renderers.Add(rendererItem);
        }
        foreach (Renderer renderer in renderers)
        {
            if (renderer.bounds.min.x < vfxMin.x)
            {
                vfxMin.x = renderer.bounds.min.x;
            }

            if (renderer.bounds.max.x > vfxMax.x)
            {
                vfxMax.x = renderer.bounds.max.x;
            }

            if (renderer.bounds.min.y < vfxMin.y)
            {
                vfxMin.y = renderer.bounds.min.y;
            }

            if (renderer.bounds.max.y > vfxMax.y)
            {
                vfxMax.y = renderer.bounds.max.y;
            }
        }

        GameObject.Destroy(item);

        // now scale effect to fit item
        float width = Mathf.Abs(vfxMax.x - vfxMin.x);
        float height = Mathf.Abs(vfxMax.y - vfxMin.y);
        m_VFX.transform.localScale = new Vector3(width * VFX_SCALE_FACTOR, height * VFX_SCALE_FACTOR, m_VFX.transform.localScale.z);
        // Centered horizontally, placed at the bottom edge of the item, and pushed to a fixed
        // depth.
        m_VFX.transform.position = new Vector3((vfxMin.x + vfxMax.x) / 2, vfxMin.y, VFX_DEPTH);

        m_VFXAnimation = m_VFX.GetComponentInChildren<Animation>();

        // Without an Animation, or when startAnimation is false, the timer never starts and the
        // selection is not applied here.
        if(m_VFXAnimation != null && startAnimation) {
            m_VFXAnimation.Play();
            m_SelectionTimer.Start();
        }
    }

    // VFX selection
    protected virtual void OnSelectionTimerDone() {
        ApplySelection (m_SelectedItemContainer, m_SelectedStepComponent);
        if(m_SelectedItemContainer != null) {
            GameObject.DestroyImmediate(m_SelectedItemContainer.gameObject);
        }
    }


    protected override void OnNextStep()
    {
        // A pending selection is applied at once before moving on, so leaving the step does not
        // drop the chosen item.
        if (m_SelectedItemContainer != null)
        {
            m_SelectionTimer.Stop();
            OnSelectionTimerDone();
        }
        base.OnNextStep();    
    }

    #endregion

}
