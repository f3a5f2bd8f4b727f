/*
 * Builds the list with the locked-item ordering, then handles reward items. Unearned rewards not
 * tied to the current achievement are removed and destroyed. Those tied to it are shown as a gift
 * present and moved to the front. The reward prefab name, its folder and whether rewards can be
 * dragged are set per instance, and coloring step items lose dragging when unhighlighted.
 */
using UnityEngine;
using System.Collections.Generic;

public class RalvovikScrollData : LockedScrollData
{
	protected const string			DEFAULT_REWARD_PATH_PREFIX	= "GameItems/Reward";
	protected const string			DEFAULT_REWARD_PREFAB_NAME  = "GameRewardItem";

	[SerializeField] protected bool	m_AreRewardDraggable				= false;
	[SerializeField] protected string m_RewardPathPrefix				= DEFAULT_REWARD_PATH_PREFIX;
	[SerializeField] protected string m_RewardPrefabName				= DEFAULT_REWARD_PREFAB_NAME;

	public override void FeedComponentList ()
	{
		base.FeedComponentList();
		RemoveUnearnedItems();
	}

	protected virtual void RemoveUnearnedItems()
	{
		List<ScrollDataItem> itemsToBeRemoved = new List<ScrollDataItem>();
		// May be null, in which case every unearned reward is removed.
		Achievement earnedAchievement = StepManager.Instance.GameFlow.CurrentAchievement;

		ScrollDataItem firstItem = null;
		// Only work with reward items
		foreach(ScrollDataItem dataItem in m_ComponentList)
		{
			bool isItemReward = AchievementManager.Instance.IsReward(dataItem.m_ItemId);
			// Earned rewards and non-reward items are left untouched.
			if(isItemReward && !AchievementManager.Instance.IsRewardEarned(dataItem.m_ItemId))
			{
				//add to the list to-be-removed if it doesn't belong to the earned achievement
				bool isRewardForEarnedAchievement = earnedAchievement != null && AchievementManager.Instance.IsRewardOfAchievement(dataItem.m_ItemId, earnedAchievement.Name);
				if(isRewardForEarnedAchievement)
				{
					SetItemAsReward(dataItem);
					// If several items qualify, the last one in list order is the one moved to the
					// front.
					firstItem = dataItem;
				}
				else
				{
					itemsToBeRemoved.Add(dataItem);
				}
			}
		}

		// Removal waits until after the loop because a List cannot be changed while it is being
		// enumerated.
		foreach(ScrollDataItem itemToBeRemoved in itemsToBeRemoved)
		{
			m_ComponentList.Remove(itemToBeRemoved);
			DestroyImmediate(itemToBeRemoved.gameObject);
		}

		RepositionItems(firstItem);
	}
	
	protected virtual void SetItemAsReward(ScrollDataItem dataItem)
	{
		GameRewardItem goPresent = GameAssetLoader.LoadAssetItem<GameRewardItem>(m_RewardPrefabName, m_RewardPathPrefix);
		if(goPresent != null)
		{
			Vector3 maximumSize = Vector3.zero;

			// Find best dimension and collider size
			if(dataItem.m_ToBeDisplayed != null)
			foreach(Renderer rend in dataItem.m_ToBeDisplayed.GetComponentsInChildren<Renderer>(true))
			{
				// Takes the largest width and the largest height separately, inactive renderers
				// included, so the box may combine the width of one renderer with the height of
				// another.
				if(maximumSize.x < rend.bounds.size.x)
				{
					maximumSize.x = rend.bounds.size.x;
				}
				if(maximumSize.y < rend.bounds.size.y)
				{
					maximumSize.y = rend.bounds.size.y;
				}
			}

			// Create the gift in place of the item in the list
			if(dataItem.m_ToBeDisplayed != null)
			{
				// The item's own display object is destroyed and the present takes its place.
				DestroyImmediate(dataItem.m_ToBeDisplayed);
			}
			goPresent.transform.parent = dataItem.transform;
			dataItem.m_ToBeDisplayed = goPresent.gameObject;

			// Set the collider size
			BoxCollider collider = null;
			if(dataItem.m_ToBeDisplayed.GetComponent<BoxCollider>() != null)
			{
				collider = dataItem.m_ToBeDisplayed.GetComponent<BoxCollider>();
			}
			else
			{
				collider = dataItem.m_ToBeDisplayed.AddComponent<BoxCollider>();
			}
			// Height is raised to at least 150 and depth stays 0. For example, a 40 by 90 item
			// gets a 40 by 150 box.
			maximumSize.y = maximumSize.y < 150 ? 150 : maximumSize.y;
			collider.size = maximumSize;

			// Keep the tag for it to be unlocked later
			goPresent.ItemID = dataItem.m_ItemId;

			// If its a draggable item, set the draggable behaviour
			if(dataItem is DraggableScrollDataItem)
			{
				(dataItem as DraggableScrollDataItem).m_IsDraggable = m_AreRewardDraggable;
			}
		}
	}

	protected virtual void RepositionItems(ScrollDataItem firstItem)
	{
		if(firstItem != null)
		{
			m_ComponentList.Remove(firstItem);
			m_ComponentList.Insert(0, firstItem);
		}
	}

	protected override void UnhighlightData(ScrollDataItem dataItem)
	{
		base.UnhighlightData (dataItem);
		
		if(dataItem is ColoringStepScrollDataItem)
		{
			(dataItem as DraggableScrollDataItem).m_IsDraggable = false;
		}
	}
}
