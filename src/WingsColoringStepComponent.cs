/*
 * Coloring component that finds a WingsItem on itself or its parents on first use, caches it, and
 * forwards SuperposeWings to it when one exists.
 */
using UnityEngine;

public class WingsColoringStepComponent : ColoringStepComponent 
{
	protected WingsItem m_WingsItem;
    
	public WingsColoringStepComponent() : base() {}

	public WingsItem WingsItem
	{
		get
		{
			if (m_WingsItem == null) 
			{
				m_WingsItem = GetComponentInParent<WingsItem>();
			}
			
			return m_WingsItem;
		}
		
		set
		{
			m_WingsItem = value;
		}
	}

	// Sets the wings on top of the back body
	public virtual void SuperposeWings()
	{
		if (WingsItem != null)
		{
			WingsItem.SuperposeWings();
		}
	}
}
