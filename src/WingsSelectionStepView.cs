/*
 * Records in the step's Mode parameter whether the player is choosing wings, a cape or no wings,
 * taken from both the multiple-choice answer and the tray item picked, and plays the matching
 * voice-over. Each override updates the step before calling its base, so the base handling sees
 * the new Mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class WingsSelectionStepView : SelectionStepView<WingsSelectionStep, WingsSelectionStepComponent>
{
	public const string UNLOCK_WINGS_POPUP_EVENT = "UnlockWingsPopup";
	public const string CHOOSE_WINGS_EVENT = "ChooseWings";
	public const string WINGS_GIFTBOX_VO_PATH = "InGame/RalvovikFF_InGame_WingsSurprise";

	protected ItemContainer m_NextWings;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		// Stops this view's coroutines so that none keep running once it is destroyed.
		StopAllCoroutines();
	}
	
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
	}
	
	protected override void OnFocusGainFromMultipleChoice (string chosenId, MultipleChoice.eActionType action)
	{
		switch(chosenId)
		{
		case "Wings":
			if(action == MultipleChoice.eActionType.SELECT)
			{
				m_Step.StepParameters["Mode"] = "Wings";
				VOController.Instance.PlayVO(new VOController.sVOInfo("InGame/RalvovikFF_InGame_WingsIntro",false,true));
			}
			break;
		case "Cape":
			if(action == MultipleChoice.eActionType.SELECT)
			{
				m_Step.StepParameters["Mode"] = "Cape";
				VOController.Instance.PlayVO(new VOController.sVOInfo("InGame/RalvovikFF_InGame_WingsIntro",false,true));
			}
			break;
		case "NoWings":
			// Unlike Wings and Cape, NoWings sets the mode only on SELECT_AND_ACTIVATE and plays
			// no intro voice-over.
			if(action == MultipleChoice.eActionType.SELECT_AND_ACTIVATE)
			{
				m_Step.StepParameters["Mode"] = "NoWings";
			}
			break;
		}
		
		base.OnFocusGainFromMultipleChoice(chosenId,action);
	}
	
	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		// The gift-box voice-over plays only when the current achievement's name contains Wings.
		if(StepManager.Instance.GameFlow.CurrentAchievement != null && StepManager.Instance.GameFlow.CurrentAchievement.Name.Contains("Wings"))
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo(WINGS_GIFTBOX_VO_PATH,true,false));
		}
	}
	
	protected override void OnItemSelected(string trayName, ItemContainer itemContainer)
	{
		// Any item id containing SuperheroCape switches to Cape mode; every other item means
		// Wings.
		if(itemContainer.m_ItemId.Contains("SuperheroCape"))
		{
			m_Step.StepParameters["Mode"] = "Cape";
		}
		else
		{
			m_Step.StepParameters["Mode"] = "Wings";
		}
		
		m_NextWings = itemContainer;
		
		base.OnItemSelected(trayName,itemContainer);
	}

	protected override void OnItemSetToAnchor(string itemID, int index)
	{
		base.OnItemSetToAnchor (itemID, index);
	}
}
