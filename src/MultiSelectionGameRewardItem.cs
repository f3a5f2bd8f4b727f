using System.Collections.Generic;
using UnityEngine;


public class MultiSelectionGameRewardItem : GameRewardItem {

	private ScrollData m_ScrollData;
	private List<StepComponent> m_StepComponents;

	/// <summary>
	/// An item already held by a selection component of the current step keeps its unclicked state.
	/// </summary>
	public override void OnItemUnclicked() {
		if (!IsItemInPlace()) {
			base.OnItemUnclicked();
		}
	}

	public override void OnItemClicked(RalvovikTrayController.OnRewardOpen animationDelegate = null) {
		// An idle active box opens directly here, keeping the delegate for the open animation.
		if (m_RewardBoxState == eRewardBoxStates.IDLE_ACTIVE) {
			m_DelegateFunction = animationDelegate;
			OnOpenEvent();
		} else {
			base.OnItemClicked(animationDelegate);
		}
	}

	/// <summary>
	/// This function lets the reward item disable the gift icon, updating the item icon
	/// first if it has not been set yet.
	/// </summary>
	public override void DisableGiftIcon() {
		// Sets the icon first so the gift icon is never disabled with no item icon to show.
		if(m_ItemIcon == null) {
			UpdateItemIcon();
		}
		base.DisableGiftIcon();
	}

	protected override void OnClosed() {
		base.OnClosed();
		// Scroll data is looked up lazily; if no ScrollItemController exists, draggability is left
		// unchanged.
		FindScrollData();
		SetAsDraggable(false);
	}

	protected override void OnOpened() {
		base.OnOpened();
		FindScrollData();
		SetAsDraggable(m_SetAsDraggableAfterFirstClick);
	}

	private void FindScrollData() {
		if(m_ScrollData == null) {
			ScrollItemController scrollItemController = FindObjectOfType<ScrollItemController>();
			if(scrollItemController != null) {
				m_ScrollData = scrollItemController.ScrollData;
			}
		}
	}

	private void SetAsDraggable(bool draggable) {
		if(m_ScrollData != null) {
			// Every scroll entry with this item id is updated; non-draggable entries are skipped.
			foreach(ScrollDataItem dataItem in m_ScrollData.m_ComponentList) {
				if(dataItem.m_ItemId == m_ItemID) {
					if(dataItem is DraggableScrollDataItem) {
						(dataItem as DraggableScrollDataItem).m_IsDraggable = draggable;
					}
				}
			}
		}
	}

	/// <summary>
	/// This function goes through the selection step components of the current step and
	/// returns true if one of them already holds this reward item, else false
	/// </summary>
	private bool IsItemInPlace() {
		FindStepComponents();
		if(m_StepComponents != null && m_StepComponents.Count > 0) {
			foreach(StepComponent component in m_StepComponents) {
				if(component is SelectionStepComponent) {
					if(((SelectionStepComponent) component).ItemId == m_ItemID) {
						return true;
					}
				}
			}
		}
		return false;
	}

	private void FindStepComponents() {
		// Rebuilt on each call so it matches the current step rather than an earlier one.
		m_StepComponents = new List<StepComponent>();
		StepComponent[] components = StepManager.Instance.GetActivePersistentObject().gameObject.GetComponentsInChildren<StepComponent>(true);
		if(components != null) {
			foreach(StepComponent component in components) {
				// Only components whose ID equals the current step's component type count.
				if(component.ID == StepManager.Instance.GetCurrentStep().ComponentType) {
					m_StepComponents.Add(component);
				}
			}
		}
	}
}
