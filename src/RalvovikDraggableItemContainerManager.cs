using UnityEngine;

public class RalvovikDraggableItemContainerManager : DraggableItemContainerManager 
{
	/// <summary>
	/// The copy stays in the tray at the original spot, while the original container becomes the
	/// one being dragged.
	/// </summary>
	public override void Clone(GameObject objToClone) 
	{
		if(objToClone != null) 
		{
			GameObject clonedObj = Instantiate(objToClone) as GameObject;
			if(clonedObj != null) 
			{
				// Instantiate appends "(Clone)" to the name, so the original name is restored.
				clonedObj.name = objToClone.name;
				clonedObj.transform.parent = this.transform;
				
				// Do some extra work to detect the objects to be dragged
				ItemContainer itemContainerToClone = objToClone.GetComponent<ItemContainer>();
				if(itemContainerToClone.ScrollDataItem != null)
				{
					ItemContainer clonedItemContainer = clonedObj.GetComponent<ItemContainer>();
					// Revert the item to display so that the items are in the correct container
					GameObject clonedChild = clonedItemContainer.transform.GetChild(0).gameObject;
					GameObject childToClone = itemContainerToClone.transform.GetChild(0).gameObject;
					clonedChild.transform.parent = itemContainerToClone.transform;
					clonedChild.transform.localPosition = Vector3.zero;
					childToClone.transform.parent = clonedItemContainer.transform;
					childToClone.transform.localPosition = Vector3.zero;
					// Assign the item detected as delete item to the cloned one
					clonedItemContainer.DetectButtons = itemContainerToClone.DetectButtons;
					clonedItemContainer.ScrollController = itemContainerToClone.ScrollController; // For nice hilight
					if(clonedItemContainer is DraggableItemContainer && itemContainerToClone is DraggableItemContainer) {
						(clonedItemContainer as DraggableItemContainer).ItemContainersManager = (itemContainerToClone as DraggableItemContainer).ItemContainersManager;
					}
				}
				clonedObj.transform.localPosition = objToClone.transform.localPosition;
				// The dragged container is offset in z from the tray copy so the two do not share
				// a depth.
				objToClone.transform.localPosition = new Vector3(objToClone.transform.localPosition.x, objToClone.transform.localPosition.y, objToClone.transform.localPosition.z - DRAGGABLE_ITEM_CONTAINER_ZOFFSET);
				if(m_ScrollController != null) 
				{
					m_ScrollController.UpdateItemContainersList(ref clonedObj, ref objToClone);
				}

				// The copy left in the tray shows its reward as opened, and the dragged one drops
				// its gift icon.
				if(clonedObj.GetComponentInChildren<GameRewardItem>() != null)
				{
					clonedObj.GetComponentInChildren<GameRewardItem>().SetAsOpened();
				}

				m_CurrentDraggableItemContainer = objToClone;
				
				// Hide gift icon of item that is not being dragged
				if(m_CurrentDraggableItemContainer.GetComponentInChildren<GameRewardItem>() != null)
				{
					m_CurrentDraggableItemContainer.GetComponentInChildren<GameRewardItem>().DisableGiftIcon();
				}
			}
		}
	}
}
