/*
 * Lets a selection component control the wings on its selected item: opening, closing and
 * readiness checks all go through a WingsItem found lazily on that item.
 */
using UnityEngine;

public class WingsSelectionStepComponent : SelectionStepComponent
{
	protected WingsItem m_WingsItem;
	
	public WingsItem WingsItem
	{
		get
		{
			// When the item has no WingsItem, the lookup repeats on every access.
			if(m_WingsItem == null)
			{
				m_WingsItem = m_Item.GetComponent<WingsItem>();
			}
			return m_WingsItem;
		}
		set
		{
			m_WingsItem = value;
		}
	}
	
	public void OpenWings()
	{
		// m_Item is tested first because the getter calls m_Item.GetComponent.
		if(m_Item != null &&
		   WingsItem != null)
		{
			WingsItem.gameObject.SetActive(true);
			WingsItem.OpenWings();
		}
	}
	
	public void CloseWings()
	{
		if(m_Item != null &&
		   WingsItem != null)
		{
			WingsItem.CloseWings();
		}
	}
	public bool IsReadyToChangeWings()
	{
		if(m_Item != null &&
		   WingsItem != null)
		{
			return WingsItem.m_ReadyToSwitchWings;
		}
		// With no item or no wings, there is nothing to wait for.
		return true;
	}
	public override void Copy (StepComponent copyFrom, bool activateComponent)
	{
		base.Copy (copyFrom, activateComponent);
		if(m_Item != null)
		{
			m_Item.SetActive(false);
		}
	}	
}
