/*
 * Bead tray for the active necklace character. Tapping an unlocked bead adds a new copy of it to
 * the necklace, while dragging hooks the dragged bead itself to the necklace once per gesture. A
 * drop resets the per-gesture flag and destroys the dropped container one frame later.
 */
using UnityEngine;
using TelraTia.Extensions;
using System.Collections;

public class BeadTrayController : TrayController
{
	public AudioClip		m_SwipeSFX;

	protected bool m_TouchStarted;
	/// <summary>
	/// Set by the first drag event that finds a character, so later drag events in the same gesture
	/// skip registration; cleared on drop.
	/// </summary>
	bool m_RegisteredBeadOnce;

	protected override void OnItemTouchBegin (ItemContainer itemContainer)
	{
		base.OnItemTouchBegin(itemContainer);

		DraggableScrollDataItem scrollData = itemContainer.ScrollDataItem as DraggableScrollDataItem;
		if(scrollData != null)
		{
			// Locked items are made undraggable here at touch begin, before any drag event
			// arrives.
			scrollData.m_IsDraggable = GenericFunctions.IsItemUnlocked(itemContainer.m_ItemId);
		}
	}

	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		base.OnItemTouchTap(itemContainer);
		if(GenericFunctions.IsItemUnlocked(itemContainer.m_ItemId))
		{
			NecklaceCharacterBase character = (NecklaceCharacterBase) StepManager.Instance.GetActivePersistentObject();
			if(character != null)
			{
				GameObject originalBead = itemContainer.Item;
				// The tray's bead is cloned so the tray keeps its own instance while the copy goes
				// onto the necklace.
				GameObject newBead = Instantiate(originalBead) as GameObject;
				
				Bead beadComponent = newBead.GetComponent<Bead>();
				beadComponent.RegisterObserver(character.m_NecklaceController);
				beadComponent.IsEnabled = true;
				character.m_NecklaceController.AddBead(beadComponent);
			}
		}
	}

	protected override void OnItemTouchDrag(ItemContainer itemContainer)
	{
		base.OnItemTouchDrag(itemContainer);
		if(!m_RegisteredBeadOnce)
		{
			NecklaceCharacterBase character = (NecklaceCharacterBase) StepManager.Instance.GetActivePersistentObject();
			if(character != null)
			{
				Bead beadComponent = itemContainer.Item.GetComponent<Bead>();
				beadComponent.RegisterObserver(character.m_NecklaceController);
				beadComponent.IsEnabled = true;
				m_RegisteredBeadOnce = true;
			}
		}
	}

	protected override void OnItemTouchDrop(ItemContainer itemContainer)
	{
		base.OnItemTouchDrop(itemContainer);
		m_RegisteredBeadOnce = false;
		
		this.StartStoppableCoroutine(DestroyAfterInputReceived(itemContainer.gameObject), true);
	}

	IEnumerator DestroyAfterInputReceived(GameObject objectToDestroy)
	{
		// Waiting one frame lets the current input finish being handled before the container is
		// destroyed.
		yield return null;
		Destroy(objectToDestroy);
	}
}
