/*
 * Adds telemetry to the announcement: focus gain reports it served, opening the age gate reports a
 * tap, and regaining focus with parameters reports the gate result.
 */
using UnityEngine;
using System.Collections.Generic;

public class BudgeAnnoucementTelemetry : BudgeAnnouncement
{
	public override void OnFocusGain ()
	{
		base.OnFocusGain ();
		
		RalvovikTelemetry.CrossPromotionannouncement_Served("Organic");
		RalvovikTelemetry.CrossPromotionannouncement_Code_Served("Organic");
	}
	
	public override void GainFocus (System.Collections.Generic.Dictionary<string, object> parameters)
	{
		// Success needs the opening flag set and an ACTION value equal to m_GateSuccessAction; any
		// other case, including a missing key, reports Fail.
		if (m_OpeningBudgeAnnouncement && parameters.ContainsKey("ACTION") && parameters["ACTION"].ToString() == m_GateSuccessAction) 
		{
			RalvovikTelemetry.CrossPromotionannouncement_Code_Result("Success");
		} 
		else 
		{
			RalvovikTelemetry.CrossPromotionannouncement_Code_Result("Fail");
		}
		
		base.GainFocus (parameters);		
	}
	
	protected override void OpenAgeGate()
	{
		base.OpenAgeGate();
		
		RalvovikTelemetry.CrossPromotionannouncement_Tapped("Organic");
	}	
}
