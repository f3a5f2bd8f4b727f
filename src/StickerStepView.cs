/*
 * Places stickers chosen from the selection tray, either by tap or by a drop onto the component's
 * 2D collider. Each new id is recorded on the step, and a sticker-added event is sent.
 */
using UnityEngine;

public class StickerStepView : StepView<StickerStep,StickerStepComponent>
{
	public const int MAX_STICKERS = 25;
	public const string STICKER_ADDED_EVENT = "StickerAddedEvent";
	public StickerOnStageManager m_OnStageManager;
	
	protected override void Start ()
	{
		base.Start();
		m_OnStageManager.m_MaxNbSticker = MAX_STICKERS;
	}
	
	protected override void OnViewOpened ()
	{
		base.OnViewOpened ();
		
		OpenTrays();
		// The selection tray's scroll area is registered with the game manager as a deletion area.
		StickerGameManager.Instance.m_DeletionAreaColliders.Add(m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.m_ScrollTouchController.GetComponent<BoxCollider>());
	}

	protected override void OnItemSelected (string trayName, ItemContainer itemContainer)
	{
		if(m_OnStageManager != null)
		{
			
			m_OnStageManager.AddStickerFromTap(itemContainer);
			// The id is paired with the first entry of StickersOnStage, read right after the
			// manager adds the sticker.
			m_StepComponents[0].SetItem(itemContainer.m_ItemId,m_OnStageManager.StickersOnStage[0]);
			
			OnStickerAdded(itemContainer.m_ItemId);
		}

	}
	
	protected override void OnItemDragged (string trayName, ItemContainer itemContainer)
	{
	
	}
	
	protected override void OnItemDropped (string trayName, ItemContainer itemContainer)
	{
		// A drop counts only when the touch point lies inside the first component's BoxCollider2D;
		// any other drop adds nothing.
		if(m_OnStageManager != null && m_StepComponents[0].StickerCollider.OverlapPoint(itemContainer.CurrentTouchedPosition))
		{
			m_OnStageManager.AddStickerDragged(itemContainer);
			m_StepComponents[0].SetItem(itemContainer.m_ItemId,m_OnStageManager.StickersOnStage[0]);

			OnStickerAdded(itemContainer.m_ItemId);
		}
	}
	
	protected virtual void OnStickerAdded(string itemId)
	{
		// The step records each id once, however many copies of that sticker are placed.
		if(!m_Step.AddedItems.ContainsKey(itemId))
		{
			m_Step.AddItem(itemId,1f);
		}
		
		SendEvent(STICKER_ADDED_EVENT);
	}
}
