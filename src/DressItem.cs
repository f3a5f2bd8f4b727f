/*
 * Extends ColorableSelection with a list of extra objects that ActivateBottom shows or hides all
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Fabrik.Core;

public class DressItem : ColorableSelection
{
	public List<GameObject> m_DressBottomItems = new List<GameObject>();

	public virtual void ActivateBottom(bool active)
	{
		m_DressBottomItems.ForEach( bottomItem => { bottomItem.SetActive(active); });
	}
}
