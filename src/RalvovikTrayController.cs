/*
 * A tap on a reward container first runs the reward's click handling and does the normal tap only
 * when that calls back; other taps go straight through.
 */
using UnityEngine;

public class RalvovikTrayController : TrayController 
{
	public delegate void OnRewardOpen();

	ItemContainer m_LastSelectedItemContainer;

	public void OnRewardAnimationComplete()
	{
		base.OnItemTouchTap(m_LastSelectedItemContainer);
	}

	protected override void OnItemTouchTap (ItemContainer itemContainer)
	{
		// Stored first so the callback taps the most recently clicked container.
		m_LastSelectedItemContainer = itemContainer;
		if(itemContainer != null && itemContainer.GetComponentInChildren<GameRewardItem>() != null)
		{
			itemContainer.GetComponentInChildren<GameRewardItem>().OnItemClicked(OnRewardAnimationComplete);
		}
		else
		{
			base.OnItemTouchTap (itemContainer);
		}
	}
}
