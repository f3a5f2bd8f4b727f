/*
 * Coloring step that never allows showing more apps.
 */
using System.Security;

public class WingsColoringStep : ColoringStep
{
	public WingsColoringStep(SecurityElement child) : base(child) {}     	

	public override bool CanShowMoreApps
	{
		get
		{		
			return false;
		}
	}
}
