using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Manages all the data and processes related to trays.
/// </summary>
public class TrayController : ItemManager, IWheelListener
{
	/// <summary>
	/// Only two states are tracked; the slide animation in between counts as whatever state was
	/// last set, so Open/Close calls made mid-animation see the target state already.
	/// </summary>
	public enum eState
	{
		OPENED,
		CLOSED
	}
	
	#region Constants
	/// <summary>
	/// Default time that will pass between the beginning of one pulse to the next.
	/// </summary>
	protected const float DEFAULT_TIME_BETWEEN_PULSE = 3.0f;
	#endregion

	#region Public Members
	/// <summary>
	/// Reference to the tray panel.
	/// </summary>
	public UIPanel m_UIPanel = null;
	
	/// <summary>
	/// Where the tab buttons will be instantiated.
	/// </summary>
	public Transform m_TabAnchor = null;
	
	/// <summary>
	/// Transform that will block touch input.
	/// </summary>
	public TouchBlocker m_TouchBlocker = null;
    
    /// <summary>
    /// Sound played when the tray is opened.
    /// </summary>
    public AudioClip m_OpenTraySFX = null;
    
    /// <summary>
    /// Sound played when the tray is closed.
    /// </summary>
    public AudioClip m_CloseTraySFX = null;
    
    /// <summary>
    /// Sound played when an item is dropped.
    /// </summary>
    public AudioClip m_DropSFX = null;
    #endregion

	#region Protected Members
	/// <summary>
	/// Tab controller.
	/// </summary>
	protected TabButtonGroup m_TabController = null;
	
	/// <summary>
	/// Controller of item scrolling.
	/// </summary>
	[SerializeField]
	protected TrayDataController m_TrayDataController = null;
	   
	/// <summary>
	/// Index of the currently selected tab.
	/// </summary>
	protected int m_SelectedTabIndex = 0;
	
	/// <summary>
	/// Current state of the tray.
	/// </summary>
	protected eState m_CurrentState = eState.CLOSED;
	
	/// <summary>
	/// Time that has passed since the start of the current pulse.
	/// </summary>
	protected float m_PulseTimer = 0.0f;
	
	/// <summary>
	/// Time that will pass between the beginning of one pulse to the next.
	/// </summary>
	protected float m_TimeBetweenPulse = DEFAULT_TIME_BETWEEN_PULSE;
	
	/// <summary>
	/// String that indicates the last item started pulsing.
	/// </summary>
	protected string m_LastPulsingItemId = string.Empty;
	
	/// <summary>
	/// The default item thats selected when the tray is opened
	/// </summary>
    protected string m_DefaultSelectionId = string.Empty;

	/// <summary>
	/// Indicates if pulsing is active.
	/// </summary>
	protected bool m_ShouldPulse = false;
	
	/// <summary>
	/// Listener that will receive tray-related calls
	/// </summary>
	protected ITrayListener m_TrayListener = null;

	/// <summary>
	/// Should it scroll on tray opened?
	/// </summary>
	[SerializeField]
	protected bool m_AutoScrollOnTrayOpened = false;
	#endregion
	
	#region Events
	/// <summary>
	/// Event raised when the tray closes.
	/// </summary>
	public event Action m_OnTrayCloseEvent = null;
	
	/// <summary>
	/// Event raised when the tray opens.
	/// </summary>
	public event Action m_OnTrayOpenEvent = null;
	#endregion
	
	#region Properties
	/// <summary>
	/// Gets the controller of item scrolling.
	/// </summary>
	/// <value>The controller of item scrolling.</value>
	public TrayDataController TrayDataController
	{
		get
		{
			return m_TrayDataController;
		}
	}
	
	/// <summary>
	/// Gets the tray state.
	/// </summary>
	/// <value>The tray state.</value>
	public eState TrayState
	{
		get
		{
			return m_CurrentState;
		}
	}
	
	/// <summary>
	/// Gets or sets the tray listener.
	/// </summary>
	/// <value>The tray listener.</value>
	public ITrayListener TrayListener
	{
		set
		{
			m_TrayListener = value;
		}
	}
	
	/// <summary>
	/// Gets the tab buttons.
	/// </summary>
	/// <value>The tab buttons.</value>
	public TabButtonGroup TabButtons
	{
		get
		{
			return m_TabController;
		}
	}

	/// <summary>
	/// Gets or sets the tray identifier, which is basically just it's name.
	/// </summary>
	/// <value>The tray identifier.</value>
	public string TrayID { get; set; }
	#endregion

	/// <summary>
	/// Reads the initial state from the panel so the first OpenTray or CloseTray call is not
	/// skipped by its early-out.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		// Disable this feature when unsupported
		if (Utils.GetAndroidAPILevel() < 11)
		{
			// Auto-scroll stays off below Android API level 11 even if tray data asks for it,
			// because InitTray only turns it on from level 11.
			m_AutoScrollOnTrayOpened = false;
		}

		if (m_UIPanel != null)
		{
			m_CurrentState = (m_UIPanel.m_HideOnStart ? eState.CLOSED : eState.OPENED);
			
			// The panel holds a single callback, so this replaces any earlier one; OnDestroy
			// clears it so the panel never calls back into a destroyed tray.
			m_UIPanel.PanelAnimationComplete = OnPanelAnimationCompleted;
		}
	}
	
	protected override void  OnDestroy ()
	{
		base.OnDestroy ();
		
		m_OnTrayCloseEvent = null;
		m_OnTrayOpenEvent = null;
		
		m_TabController = null;

		m_TrayDataController = null;
		
		m_TabAnchor = null;

		if (m_UIPanel != null)
		{
			m_UIPanel.PanelAnimationComplete = null;
			m_UIPanel = null;
		}

		m_TouchBlocker = null;
	}
	
	/// <summary>
	/// Procedure to update timer for pulsing items.
	/// </summary>
	protected virtual void Update ()
	{
		// Don't update when game's paused
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		
		if (m_ShouldPulse)
		{
			m_PulseTimer += UnityEngine.Time.deltaTime;
			if (m_PulseTimer >= m_TimeBetweenPulse)
			{
				// Subtracting keeps the leftover time instead of resetting to zero, so pulses stay
				// on a steady cadence: with a 3.0 interval and a frame landing at 3.1, the next
				// pulse comes 2.9 seconds later.
				m_PulseTimer -= m_TimeBetweenPulse;

				// StartConstantPulse with an empty id keeps the timer running but never pulses.
				if (!string.IsNullOrEmpty(m_LastPulsingItemId))
				{
					PulseItem(m_LastPulsingItemId);
				}
			}
		}
	}
	
	#region Wheel Selection
	
	/// <summary>
	/// Raises the wheel item selected event.
	/// </summary>
	/// <param name="dataItem">Data item.</param>
	public virtual void OnWheelItemSelected(WheelDataItem dataItem)
	{
		if (dataItem is ColorWheelDataItem)
		{
			// Recolours every item; the false flag is passed through as is.
			m_TrayDataController.ChangeItemColors((dataItem as ColorWheelDataItem).ItemColor, false);
		}
	}
	#endregion
	
	#region Tray Managing
	/// <summary>
	/// Initializes the tray.
	/// </summary>
	/// <param name="trayData">Tray definition.</param>
	public virtual void InitTray(TrayData trayData)
	{
		if (m_TrayDataController != null)
		{
			// Tab buttons load before the scroll data so the first tab exists when the scroll data
			// is set.
			LoadTabButtonGroup();
			
			m_TrayDataController.InitTrayData(trayData.ScrollDatas);

			// Assumes m_UIPanel is assigned here, although it is only null-checked elsewhere.
			if (m_UIPanel.m_HideOnStart)
			{
				m_UIPanel.Hide();
			}

			TrayID = trayData.TrayName;

            m_DefaultSelectionId = trayData.TrayDefaultSelection;

			// The XML can turn auto-scroll on but never off, and cannot override the API-level
			// switch-off in Awake.
			if (!m_AutoScrollOnTrayOpened && Utils.GetAndroidAPILevel() >= 11)
				m_AutoScrollOnTrayOpened = trayData.AutoScrollOnOpened;
		}
	}
	
	/// <summary>
	/// Toggles the tray from opened to closed and vice versa
	/// </summary>
	public virtual void ToggleTray()
	{
		if (m_CurrentState == eState.OPENED)
		{
			CloseTray();
		}
		else if (m_CurrentState == eState.CLOSED)
		{
			OpenTray();
		}
	}
	
	/// <summary>
	/// Closes the tray.
	/// </summary>
	public virtual void CloseTray()
	{
		if (m_CurrentState != eState.CLOSED)
		{
			// When the panel is already hidden no animation runs, so the close event is raised
			// here directly instead of from OnPanelAnimationCompleted.
			if (m_UIPanel != null && !m_UIPanel.IsHidden)
			{
				m_UIPanel.Hide();
                if (m_CloseTraySFX != null)
                {
				    AudioManager.Instance.PlaySFX(m_CloseTraySFX);
                }
			}
			else if (m_OnTrayCloseEvent != null)
			{
				m_OnTrayCloseEvent();
			}
			
			// Set at once rather than when the animation ends, so a second call during the slide
			// is ignored.
			m_CurrentState = eState.CLOSED;
			
			if (m_TouchBlocker != null)
			{
				// Turning the blocker's collider on while closed keeps touches from reaching what
				// lies beneath the tray.
				m_TouchBlocker.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Opens the tray.
	/// </summary>
	public virtual void OpenTray()
	{
		if (m_CurrentState != eState.OPENED)
		{
			// Sound and repositioning happen only when the panel actually slides open; if it is
			// already visible, only the open event fires.
			if (m_UIPanel != null && m_UIPanel.IsHidden)
			{
				m_UIPanel.Show();
                if (m_OpenTraySFX != null)
                {
				    AudioManager.Instance.PlaySFX(m_OpenTraySFX);
                }
				// Runs at the start of the opening animation, so the reward or default item is
				// already in view as the tray slides in.
				RepositionScrollerItems();
			}
			else if (m_OnTrayOpenEvent != null)
			{
				m_OnTrayOpenEvent();
			}
			
			m_CurrentState = eState.OPENED;
			
			if (m_TouchBlocker != null)
			{
				m_TouchBlocker.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Selects the item by identifier.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public virtual void SelectItemById(string itemId)
	{
		// An id that is not found yields whatever index the scroller returns for it; the tap below
		// then fires once for each container that matches.
		int index = m_TrayDataController.m_ScrollItemController.GetItemIndexByItemId(itemId);
		m_TrayDataController.m_ScrollItemController.SnapToItem(index);
		
		foreach (GameObject go in m_TrayDataController.m_ScrollItemController.ScrollItemContainers)
		{
			ItemContainer item = go.GetComponent<ItemContainer>();
			if (item.m_ItemId == itemId)
			{
				// Goes through the normal tap path, so a locked item opens the store just as a
				// player tap would.
				OnItemTouchTap(item);
			}
		}
	}
	#endregion
	
	#region Item Highlight
	/// <summary>
	/// Called when an item has been successfully selected.
	/// </summary>
	/// <param name="itemID">Identifier of the item selected.</param>
	public virtual void OnItemSuccessfullySelected(string itemID)
	{
		/// We need to do this here because selecting a gameplay item shortly after selecting another
		/// item of another group might cause an object to remain highlighted
		HighlightItem(itemID);
		m_TrayDataController.OnItemSelected(itemID);
	}

	/// <summary>
	/// Sets the top item in all the item containers.
	/// </summary>
	/// <param name="itemID">Identifier of the item to put on top.</param>
	public virtual void SetTopItem(string itemID)
	{
		if (m_TrayDataController != null)
		{
			// Passing true stops the pulse before the top item changes, so a pulse does not carry
			// over onto the new item.
			m_TrayDataController.StopPulsingItems(true);
			m_TrayDataController.SetTopItem(itemID);
		}
	}

	/// <summary>
	/// Pulses an item in a scroller.
	/// </summary>
	public virtual void PulseRandomItem()
	{
		if (m_TrayDataController != null)
		{
			m_TrayDataController.PulseRandomItem();
		}
	}

	/// <summary>
	/// Pulses an item in a scroller.
	/// </summary>
	/// <param name="itemID">Identifier of the item to pulse.</param>
	public virtual void PulseItem(string itemID)
	{
		if (m_TrayDataController != null)
		{
			m_TrayDataController.PulseItem(itemID);
		}
	}
	
	/// <summary>
	/// Stops the pulsating of items.
	/// </summary>
	public virtual void StopPulsingItems()
	{
		if (m_TrayDataController != null)
		{
			m_TrayDataController.StopPulsingItems(false);
		}
		// Ends the timed repeat in Update as well as the current pulse; OnTrayClosed only clears
		// the flag.
		m_ShouldPulse = false;
	}
	
	/// <summary>
	/// Highlights all items of the same tab as the one selected.
	/// </summary>
	/// <param name="itemID">Identifier of the item to highlight.</param>
	public virtual void HighlightItem(string itemID)
	{
		if (m_TrayDataController != null)
		{
			m_TrayDataController.HighlightItem(itemID);
		}
	}
	
	/// <summary>
	/// Activates the constant pulse.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public virtual void StartConstantPulse(string itemId)
	{
		m_LastPulsingItemId = itemId;
		// Restarting the timer puts the next repeat one full interval after this immediate pulse.
		m_PulseTimer = 0;
		m_ShouldPulse = true;
		
		PulseItem(itemId);
	}
	#endregion
	
	#region IObserver methods
	public override void OnNotify (ISubject subject, object args)
	{
		base.OnNotify (subject, args);
		
		if (subject is ToggleButtonGroup)
		{
			// The args cast assumes every ToggleButtonGroup notification carries an int tab index.
			OnTabSelected((int)args);
		}
	}
	#endregion
	
	#region Item handling
	protected override void OnItemTouchTap (ItemContainer itemContainer)
	{
		base.OnItemTouchTap (itemContainer);

		// Locked items never reach the listener; tapping one sends the player to the store.
		if (GenericFunctions.IsItemUnlocked(itemContainer.m_ItemId))
		{
			if (m_TrayListener != null)
			{
				// Redundant in some situations, needed when the TrayController is owned by GameplayModeController,
				// happens also when item drag ends
				m_TrayDataController.HighlightItem(itemContainer.m_ItemId);
				m_TrayListener.OnItemTouchTap(TrayID, itemContainer);
			}
		}
		else
		{
			GoToStore(itemContainer);
		}
	}
	
	protected override void OnItemTouchDrag (ItemContainer itemContainer)
	{
		base.OnItemTouchDrag (itemContainer);
		
		if (GenericFunctions.IsItemUnlocked(itemContainer.m_ItemId))
		{
			if (m_TrayDataController != null)
			{
				// The false flag is passed through as is while the item is dragged out of the
				// scroller.
				m_TrayDataController.RefreshAssetClipping(itemContainer.gameObject, false);
			}
			
			if (m_TrayListener != null)
			{
				m_TrayListener.OnItemTouchDrag(TrayID, itemContainer);
			}
		}
		else
		{
			GoToStore(itemContainer);
		}
	}
	
	protected override void OnItemTouchDrop (ItemContainer itemContainer)
	{
		base.OnItemTouchDrop (itemContainer);
		
		// Drops of locked items are ignored quietly, since the drag already went to the store.
		if (m_TrayListener != null && GenericFunctions.IsItemUnlocked(itemContainer.m_ItemId))
		{
			// Uses m_DropSFX without a null check, unlike the open and close sounds.
			AudioManager.Instance.PlaySFX(m_DropSFX);

			// In some situations we need to add this highlight because it could have been removed when drag is canceled
			m_TrayDataController.HighlightItem(itemContainer.m_ItemId);

			m_TrayListener.OnItemTouchDrop(TrayID, itemContainer);
		}
	}
	
	/// <summary>
	/// Opens the store with this item active and ready to unlock.
	/// </summary>
	/// <param name="itemContainer">Item container.</param>
	protected virtual void GoToStore(ItemContainer itemContainer)
	{
		// Sequence is weird because this way we get HD animation and quest requirements
		if (FlowManager.Instance.CurrentView is SelectionStepView)
		{
			// The step view is registered before the store opens so it can react if the purchase
			// succeeds.
			var stepView = FlowManager.Instance.CurrentView as SelectionStepView;
			stepView.AddHandleOnPurchaseSucceeded(itemContainer);
		}
		
		FlowManager.Instance.TriggerStore(itemContainer.m_ItemId);
	}
	#endregion

	#region Instantiate Contents

	/// <summary>
	/// Selects the tab by index.
	/// </summary>
	/// <param name="tabIndex">Index of the tab.</param>
	protected void SelectTab(int tabIndex)
	{
		if (m_TabController != null)
		{
			m_TabController.SetActiveButton(tabIndex);
		}
		
		// Assumes m_TrayDataController is set, though the tab controller is null-checked.
		m_TrayDataController.SetScrollData(tabIndex);
		
		// Choosing a tab also opens the tray if it was closed.
		OpenTray();
		
		m_SelectedTabIndex = tabIndex;
	}
	#endregion
	
	#region Panel Animation Events

	/// <summary>
	/// Called when the panel animation is completed.
	/// </summary>
	protected virtual void OnPanelAnimationCompleted(bool isHidden)
	{
		// The panel's hidden flag, not the earlier requested state, decides the final state.
		m_CurrentState = (isHidden ? eState.CLOSED : eState.OPENED);
		
		switch (m_CurrentState)
		{
		case eState.OPENED:
			OnTrayOpened();
			break;
			
		case eState.CLOSED:
			OnTrayClosed();
			break;
		}
	}
	
	/// <summary>
	/// Called when the tray has opened.
	/// </summary>
	protected virtual void OnTrayOpened()
	{
		if (m_OnTrayOpenEvent != null)
		{
			m_OnTrayOpenEvent();
		}

		if (m_AutoScrollOnTrayOpened)
		{
			// Runs only after the slide finishes, not when opening starts.
			m_TrayDataController.AutoScroll360();
		}
	}

	/// <summary>
	/// Called when the tray has closed.
	/// </summary>
	protected virtual void OnTrayClosed()
	{
		if (m_OnTrayCloseEvent != null)
		{
			m_OnTrayCloseEvent();
		}
		
		// Closing stops the repeat timer but leaves the last pulsing id, so a later
		// StartConstantPulse is needed to resume.
		m_ShouldPulse = false;
	}
	#endregion
	
	#region Tab managing methods

	/// <summary>
	/// Unloads the tabs.
	/// </summary>
	protected virtual void UnloadTabs()
	{
		if (m_TabController != null)
		{
			Destroy(m_TabController.gameObject);
			m_TabController = null;
		}
		
		// Reset to 0 so that selecting tab 0 after a reload is treated as no change by
		// OnTabSelected.
		m_SelectedTabIndex = 0;
	}

	/// <summary>
	/// Loads the tab button group.
	/// </summary>
	protected virtual void LoadTabButtonGroup()
	{
		
	}

	/// <summary>
	/// Called when a tab is selected.
	/// </summary>
	/// <param name="tabIndex">Tab index.</param>
	protected virtual void OnTabSelected(int tabIndex)
	{
		// Selecting the tab that is already current does nothing, including not reopening the
		// tray.
		if (m_SelectedTabIndex != tabIndex)
		{
			SelectTab(tabIndex);
		}
	}

	/// <summary>
	/// Resposition the scrolling items on tray open.
	/// </summary>
	protected virtual void RepositionScrollerItems()
	{
		// Is the reward available?
		int index = GetRewardIndex();
		if (index != -1)
		{
			// A pending reward wins over the default selection for scrolling.
			m_TrayDataController.m_ScrollItemController.SnapToItem(index);
		}
		
		// No rewards. Try the default selection
		if(m_DefaultSelectionId != string.Empty)
		{
			// With a reward found, the default item is still tapped and highlighted, but the
			// scroll stays on the reward.
			if (index == -1)
			{
				m_TrayDataController.m_ScrollItemController.SnapToItem(m_DefaultSelectionId);
			}
			
			foreach (GameObject go in m_TrayDataController.m_ScrollItemController.ScrollItemContainers)
			{
				ItemContainer item = go.GetComponent<ItemContainer>();
				if (item.m_ItemId == m_DefaultSelectionId)
				{
					OnItemTouchTap(item);
				}
			}
		}
		else if (index == -1) // No rewards, no default selection. Go to the index 0. 
		{
			// No reward and no default selection: scroll to the first item.
			m_TrayDataController.m_ScrollItemController.SnapToItem(0);
		}
	}
	
	/// <summary>
	/// Returns the index of the first unearned reward that belongs to the current achievement, or
	/// -1 if there is none, including when no achievement is active.
	/// </summary>
	protected virtual int GetRewardIndex()
	{
		List<ScrollDataItem> itemList = m_TrayDataController.m_ScrollItemController.ScrollData.m_ComponentList;
		
		Achievement achv = StepManager.Instance.GameFlow.CurrentAchievement;
		
		for( int i = 0; i < itemList.Count; i++)
		{
			bool isReward = AchievementManager.Instance.IsReward(itemList[i].m_ItemId);
			
			if (isReward)
			{
				if (!AchievementManager.Instance.IsRewardEarned(itemList[i].m_ItemId))
				{
					bool isRewardOfAch = (achv != null) && AchievementManager.Instance.IsRewardOfAchievement(itemList[i].m_ItemId, achv.Name);
					if (isRewardOfAch)
						return i;
				}
			}
		}
		
		return -1;
	}

	#endregion
}
