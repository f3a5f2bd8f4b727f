/*
 * Runs the rate-this-app popup, matching released buttons to eButtonIds by their m_UIButtonID.
 * With the age gate on, Rate and Email Us first go to a verification flow, and the matching
 * success handler runs when focus returns with a success result; with it off, they run at once.
 * Rating sets a flag so the view closes when the application resumes. The email path sends
 * feedback or shows a native error popup and then closes, and Never Rate informs
 * RateThisAppManager and closes.
 */
using System.Collections.Generic;
using TelraTia.Application;
using TelraTia.Extensions;
using TelraTia.Telemetry;
using UnityEngine;

public class RateThisAppView : View
{
    public const string FLURRY_RALTENO_EMAIL_US_MESSAGE = "RATE_APP_POPUP_EMAIL_US_BUTTON";
	public const string RATE_APP_EVENT = "Rate this App";
	public const string EMAIL_EVENT = "Email Us";
	public const string NEVER_RATE_EVENT = "Never Rate";
	
    private enum eButtonIds
    {
        RATE,
        EMAIL_US,
        NEVER_RATE,
        CLOSE
    };

    private bool m_IsRating;
	
	private void OnApplicationPause(bool isPausing)
	{
        // Only a resume after a rate action closes the view; the flag is cleared first so later
        // pauses do nothing.
        if (isPausing == false && m_IsRating == true)
		{
            m_IsRating = false;
            CloseView();
		}
	}
	public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
		RalvovikTelemetry.RateThisApprateapppopup_Served();
    }

    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus(parameters);

        if (GameConstants.AGE_GATE_ENABLED == true)
        {
            if (parameters.ValueEquals("FROM", "RATE_VERIFICATION") && parameters.ValueEquals("ACTION", "SUCCESS"))
            {
                if (parameters.ContainsKey("PARAMETER"))
                {
                    // PARAMETER carries the eButtonIds value this view passed to
                    // GO_TO_RATE_VERIFICATION, so it selects which action was verified.
                    var parameter = (eButtonIds)parameters["PARAMETER"];
                    if (parameter == eButtonIds.RATE)
                    {
                        RateBtnSuccess();
                    }
                    else if (parameter == eButtonIds.EMAIL_US)
                    {
                        EmailUsBtnSuccess();
                    }
                }
            }
        }
    }

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		if (aSubject is UIButton && ((UIButton.eState)aArgs == UIButton.eState.RELEASED))
		{
			// Ids are compared as ints: RATE is 0, EMAIL_US 1 and NEVER_RATE 2, while CLOSE (3) or
			// any other id falls through with no action.
			switch(((UIButton) aSubject).m_UIButtonID)
            {
                case (int) eButtonIds.RATE:
                    RateBtnClicked();
                    break;

                case (int) eButtonIds.EMAIL_US:
                    EmailUsBtnClicked();
					break;

                case (int) eButtonIds.NEVER_RATE:
					NeverRateBtnClicked();
					break;
			}
		}
		
		// This check is separate from the one above, so any released ActionUIButton logs a cancel
		// event.
		if (aSubject is ActionUIButton && ((UIButton.eState)aArgs == UIButton.eState.RELEASED))
		{
			RalvovikTelemetry.RateThisApprateapppopup_Cancel();
		}
	}
	
	protected virtual void RateBtnClicked()
	{
        if(GameConstants.AGE_GATE_ENABLED)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("PARAMETER", eButtonIds.RATE);
            FlowManager.Instance.TriggerAction("GO_TO_RATE_VERIFICATION", parameters);
        }
        else
        {
            RateBtnSuccess();
        }
    }

    protected virtual void RateBtnSuccess()
    {
        // Set before handing off to RateThisAppManager, so the resume check in OnApplicationPause
        // can close the popup.
        m_IsRating = true;
        RateThisAppManager.Instance.RateBtnClickedOnCustomWindow();
        RalvovikTelemetry.RateThisApprateapppopup_Rate();
	}
	protected virtual void EmailUsBtnClicked()
	{
		RalvovikTelemetry.RateThisApprateapppopup_Email_Tap();
        if(GameConstants.AGE_GATE_ENABLED)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("PARAMETER", eButtonIds.EMAIL_US);
            FlowManager.Instance.TriggerAction("GO_TO_RATE_VERIFICATION", parameters);
        }
        else
        {
            EmailUsBtnSuccess();
        }
	}

	protected virtual void EmailUsBtnSuccess () 
	{
		RalvovikTelemetry.RateThisApprateapppopup_Email_Numbercodeserved();
		if(SharingManager.Instance.CanSendEmail())
		{
			EmailData emailData = new EmailData();
			emailData.Receivers = "support@studio.example";
			emailData.Subject = "Feedback - Ralvovik Magic Wardrobe";
			SharingManager.Instance.SendEmail(emailData);
			RalvovikTelemetry.RateThisApprateapppopup_Email_Sent();
		}
		else
            Utils.ShowNativePopup(LocalizationManager.Instance.GetLocalizedString("EMAIL_ERROR_TITLE"), LocalizationManager.Instance.GetLocalizedString("EMAIL_ERROR_MSG"), LocalizationManager.Instance.GetLocalizedString("CANCEL_BUTTON_MSG"), null, null);
		
		// The view closes whether the email was sent or the error popup was shown.
		CloseView();
	}

	protected virtual void NeverRateBtnClicked()
	{
		RateThisAppManager.Instance.NeverRateBtnClickedOnCustomWindow();
		
        RalvovikTelemetry.RateThisApprateapppopup_Cancel();
		CloseView();
	}

    protected void CloseView()
    {
        FlowManager.Instance.TriggerAction("CLOSE");
    }


}
