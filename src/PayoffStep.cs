/*
 * Payoff step that returns false both for showing more apps and for the pause panel.
 */
using System.Security;

public class PayoffStep : Step
{
	public PayoffStep(SecurityElement child) 
		: base(child)
	{}

	public override bool CanShowMoreApps
	{
		get
		{
			return false;
		}
	}

	public override bool ShowPausePanel()
	{
		return false;
	}
}
