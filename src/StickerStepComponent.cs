/*
 * Holds the stickers placed on a component as parallel lists of objects and ids. Each addition and
 * removal is reported to the current step when that step is a StickerStep. Copy rebuilds the lists
 * by cloning each source sticker through SetItem, so each clone is also reported as an addition.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickerStepComponent : StepComponent
{
	/// <summary>
	/// Index i of m_Items and m_ItemIds describes the same sticker; the two lists grow and shrink
	/// together.
	/// </summary>
	protected List<GameObject> m_Items = new List<GameObject>();
	protected List<string> m_ItemIds = new List<string>();
	
	public List<GameObject> Items
	{
		get 
		{
			return m_Items;
		}
	}
	
	public List<string> ItemIds
	{
		get
		{
			return m_ItemIds;
		}
	}
	
	public BoxCollider2D StickerCollider
	{
		get
		{
			// Looked up on every access rather than cached.
			return GetComponent<BoxCollider2D>();
		}
	}
	
	public virtual void SetItem(string id, GameObject item)
	{
		if(item != null)
		{
			// The item keeps its world position; only its local rotation and scale are reset.
			item.transform.parent = transform;
			item.transform.localEulerAngles = Vector3.zero;
			item.transform.localScale = Vector3.one;
			m_Items.Add(item);
			m_ItemIds.Add(id);
		}
		
		// Reached even with a null item, so the id is still reported to the step.
		OnItemSelected(id);
	}
	
	public virtual void RemoveItem(string id, GameObject item)
	{
		// Items and ids are kept as parallel lists; the id at the item's index goes with it, so an
		// id that appears several times keeps its other copies in place.
		if(m_Items.Contains(item))
		{
			m_ItemIds.RemoveAt(m_Items.IndexOf(item));
			m_Items.Remove(item);
			GameObject.DestroyImmediate(item);
			
			OnItemRemoved(id);
		}
	}
	
	public override void Copy (StepComponent copyFrom, bool activateComponent = true)
	{
		base.Copy (copyFrom, activateComponent);

		// copyFrom must be a StickerStepComponent; otherwise the cast yields null and the loop
		// throws.
		StickerStepComponent sourceComponent = copyFrom as StickerStepComponent;
		for(int i = 0; i < sourceComponent.Items.Count; i++)
		{
			GameObject itemCopy = GameObject.Instantiate(sourceComponent.Items[i]) as GameObject;
			
			if(itemCopy != null)
			{
				SetItem(sourceComponent.ItemIds[i], itemCopy);
			}
		}
	}
	
	protected virtual void OnItemSelected(string itemId)
	{
		Step curStep = StepManager.Instance.GetCurrentStep();
		if(curStep != null && curStep is StickerStep)
		{
			((StickerStep)curStep).AddItem(itemId,1f);
		}
	}

	protected virtual void OnItemRemoved(string itemId)
	{
		Step curStep = StepManager.Instance.GetCurrentStep();
		if(curStep != null && curStep is StickerStep)
		{
			((StickerStep)curStep).RemoveItem(itemId,1f);
		}
	}
}
