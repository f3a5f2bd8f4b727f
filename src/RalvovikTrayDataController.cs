/*
 * Recolors the items as the base does, then also recolors each item whose displayed object is a
 * reward present.
 */
using UnityEngine;				

public class RalvovikTrayDataController : TrayDataController
{
	public override void ChangeItemColors (Color color, bool affectAlpha = false)
	{
		base.ChangeItemColors (color, affectAlpha);
		
		foreach(ScrollDataItem component in m_ScrollData.m_ComponentList)
		{
			if(component.m_ToBeDisplayed != null && component.m_ToBeDisplayed.GetComponent<GameRewardItem>() != null)
			{
				component.m_ToBeDisplayed.GetComponent<GameRewardItem>().SetColor(color);
			}
		}
	}
}
