using UnityEngine;

public class LockedScrollData : InGameScrollData 
{
	public override void FeedComponentList ()
	{
		// The list is rebuilt from the children on each call.
		m_ComponentList.Clear();
		ScrollDataItem[] components = this.GetComponentsInChildren<ScrollDataItem>();
		foreach(ScrollDataItem component in components)
		{
			// Inactive items are destroyed, not just skipped; when there is no manager instance,
			// every item is kept.
			if (!ActiveItemManager.IsInstanceNull && ActiveItemManager.Instance.IsInactive(component.m_ItemId))
			{
				Destroy(component.gameObject);
				continue;
			}

			m_ComponentList.Add(component);
		}

		// Unlocked items come before locked ones, ordered by object name within each group; a null
		// entry compares equal to anything.
		m_ComponentList.Sort(CompareItemsByIsLocked);
	}

	private static int CompareItemsByIsLocked(ScrollDataItem scrollDataItem1, ScrollDataItem scrollDataItem2)
	{
		int compareValue = 0;
		if(scrollDataItem1 != null && scrollDataItem2 != null)
		{
			bool isItem1Unlocked = GenericFunctions.IsItemUnlocked(scrollDataItem1.m_ItemId);
			bool isItem2Unlocked = GenericFunctions.IsItemUnlocked(scrollDataItem2.m_ItemId);
			if((isItem1Unlocked && isItem2Unlocked) || (!isItem1Unlocked && !isItem2Unlocked))
			{
				// If they are both in the same state, compare the item names
				compareValue = scrollDataItem1.name.CompareTo(scrollDataItem2.name);
			}
			else if(isItem1Unlocked && !isItem2Unlocked)
			{
				// Item1 is unlocked while the item2 is locked
				compareValue = -1;
			}
			else if(!isItem1Unlocked && isItem2Unlocked)
			{
				// Item2 is unlocked while the item1 is locked
				compareValue = 1;
			}
		}
		return compareValue;
	}
}
