/*
 * Hides the UIButtons inside the scroll item containers while the character list is being dragged
 * or scrolled. When the list snaps to an item, it shows the button of the selected container
 * again.
 */
using UnityEngine;

/// <summary>
/// This class inherits from the ItemManger class and overrides methods to handle
/// visual changes specific to the CharacterSelection and the character styles.
/// </summary>
public class CharacterSelectionItemManager : ItemManager
{
	[SerializeField]
	private ScrollItemController m_ScrollItemController;

	protected override void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
		// The base handler still runs first, so the normal drag handling is kept before the
		// buttons are hidden.
		base.OnScrollTouchMove(scrollTouchController);
		DisableAllItemContainers();
	}

	protected override void OnScrollStarted(ScrollDataItem dataItem)
	{
		DisableAllItemContainers();
	}

	protected override void OnItemSnap(ScrollDataItem dataItem)
	{
		EnableCurrentItemContainer();
	}

	private void DisableAllItemContainers()
	{
		foreach (ScrollDataItem item in m_ScrollItemController.ScrollData.m_ComponentList)
		{
			// The item with ID "BudgeAnnouncement" is skipped, so its buttons keep whatever state
			// they had.
			if (item.m_ItemId != "BudgeAnnouncement")
			{
				// Passing true also returns inactive buttons, so every button is reached even when
				// some are already hidden.
				var buttons = item.m_ToBeDisplayed.GetComponentsInChildren<UIButton>(true);
				foreach (var button in buttons)
				{
					button.SetActive(false);
				} 
			}
		}
	}

	private void EnableCurrentItemContainer()
	{
		// SelectedIndex is used as an index into the container list, and only the first UIButton
		// in that container is shown again.
		var scrollItem = this.m_ScrollItemController.ScrollItemContainers[this.m_ScrollItemController.SelectedIndex];
		var button = scrollItem.GetComponentInChildren<UIButton>(true);
		if (button != null)
		{
			button.SetActive(true);
		}
	}
}
