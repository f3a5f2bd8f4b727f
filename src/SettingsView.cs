/*
 * Settings screen that shows the native app version and reacts to button releases sent through
 * OnNotify. Restore purchases shows a localized message box when purchases are restricted, and
 * otherwise starts a restore. Credits and FAQ first silence all audio and voice-over, then open
 * their parent page; rate app prompts the rater at once.
 */
using UnityEngine;

public class SettingsView : View {
	
	public UIButton m_RestorePurchasesButton;
	public UIButton m_FAQButton;
	public UIButton m_CreditsButton;
	public UIButton m_RateAppButton;
	public TextMesh m_VersionText;
	
	#region Private Functions
	protected override void Awake()
	{
		base.Awake();
		// The version label is optional; without it, Awake only runs the base setup.
		if (null != m_VersionText) 
		{
			m_VersionText.text = Utils.GetNativeApplicationVersion();
		}
	}
	
	private void HandleCreditsButtonPressed()
	{
		// Sound is stopped before leaving so nothing keeps playing behind the parent page.
		AudioManager.Instance.StopAllLoopingSFX();
		AudioManager.Instance.StopSFX();
		AudioManager.Instance.StopMusic(false);
		AudioManager.Instance.StopUIMusic(false);
		
		VOController.Instance.StopVO();
		ParentPageView.TriggerCreditsPage("GO_TO_PARENT_PAGE");
	}
	
	private void HandleFAQButtonPressed()
	{
		AudioManager.Instance.StopAllLoopingSFX();
		AudioManager.Instance.StopSFX();
		AudioManager.Instance.StopMusic(false);
		AudioManager.Instance.StopUIMusic(false);
		
		VOController.Instance.StopVO();
		ParentPageView.TriggerFAQPage("GO_TO_PARENT_PAGE");
	}
	#endregion
	
	#region ISubject Implementation
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// Base handling runs first. The branches are exclusive, so one notification starts at most
		// one action, and only the Released state acts.
		if (null != m_RestorePurchasesButton && subject == m_RestorePurchasesButton
			&& args is ButtonComponent.ButtonState && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Released)
		{
			if (InAppStore.Instance.IsPurchaseRestricted())
			{
				FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("STORE_IAP_DISABLED"));
			}
			else 
			{
				InAppStoreController.Instance.RestoreButtonPressed();
			}
		} 
		else if (subject == m_CreditsButton && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Released)
		{
			HandleCreditsButtonPressed();
		}
		else if (subject == m_FAQButton && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Released)
		{
			HandleFAQButtonPressed();
		}
		else if (subject == m_RateAppButton && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Released)
		{
			RateThisAppManager.Instance.PromptAppRaterNow();
		}

	}
	#endregion
}
