/*
 * Shows a popup of choice buttons. On load it enables the child button named by each
 * MultipleChoice passed under "MultipleChoices" and copies that choice's action onto the button.
 * It then refreshes the lock overlays, and does so again on every focus gain. Releasing an
 * unlocked button closes the popup through FlowManager with the button's name and action, and
 * releasing a locked one opens the store for its Id.
 */
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class MultipleChoicePopup : View
{
	private const string MULTIPLE_CHOICES_KEY = "MultipleChoices";
	
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		
		m_MultipleChoiceButtons = GetComponentsInChildren<MultipleChoiceUIButton>(true);

		m_MultipleChoices = parameters.GetOrNull<List<MultipleChoice>>(MULTIPLE_CHOICES_KEY);
		if (m_MultipleChoices.Count < 2)
		{
			Debug.LogError("Multiple Choice Popup requires at least 2 choices !");
			StartClosingSequence();
		}
		ActivateButtons();
		
		RefreshButtons();
	}
	
	protected override void OnFocusGain()
	{
		base.OnFocusGain();
		
		RefreshButtons();
	}
	
	/// <summary>
	/// Activates the buttons corresponding to the authored names.
	/// </summary>
	private void ActivateButtons ()
	{
		for(int nI = 0; nI < m_MultipleChoices.Count; ++nI)
		{
			MultipleChoice choice = m_MultipleChoices[nI];
			// Each choice Id must name a direct child of this transform; buttons that no choice
			// names keep their authored active state.
			Transform optionTransform = transform.Find(choice.Id);
			optionTransform.gameObject.SetActive(true);
			MultipleChoiceUIButton multipleChoiceUIButton = optionTransform.GetComponent<MultipleChoiceUIButton>();
			multipleChoiceUIButton.Action = choice.Action;
		}
	}
	
	private void RefreshButtons()
	{
		for (int nI = 0; nI < m_MultipleChoiceButtons.Length; ++nI)
		{
			MultipleChoiceUIButton multipleChoiceUIButton = m_MultipleChoiceButtons[nI];
			
			if (multipleChoiceUIButton.CustomLock != null)
			{
				// The lock overlay is shown while the button's item is not unlocked, so an unlock
				// made while the popup is out of focus shows up when focus returns.
				bool isItemUnlocked = !GenericFunctions.IsItemUnlocked(multipleChoiceUIButton.Id);
				multipleChoiceUIButton.CustomLock.SetActive(isItemUnlocked);
			}
		}
	}
	
	public override void OnNotify( ISubject subject, object args )  
	{
		base.OnNotify(subject, args);
		
		MultipleChoiceUIButton multipleChoiceUIButton = subject as MultipleChoiceUIButton;
		if(multipleChoiceUIButton != null)
		{
			if( (UIButton.eState)args == UIButton.eState.RELEASED )
			{
				if( GenericFunctions.IsItemUnlocked(multipleChoiceUIButton.Id) )
				{
					Dictionary<string, object> parameters = new Dictionary<string, object>();
					// The chosen id sent back is the button's GameObject name, which equals the
					// choice Id used to find it, not the button's serialized Id.
					parameters.Add("MultipleChoiceChosenId", multipleChoiceUIButton.name );
					parameters.Add("MultipleChoiceAction", multipleChoiceUIButton.Action );
					FlowManager.Instance.TriggerAction("CLOSE", parameters );
				}
                else
                {
                    FlowManager.Instance.TriggerStore("MultipleChoicePopup", multipleChoiceUIButton.Id);
                }
			}
		}
	}
	
	private MultipleChoiceUIButton[] m_MultipleChoiceButtons;
	private List<MultipleChoice> m_MultipleChoices; 
}
