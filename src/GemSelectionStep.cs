/*
 * Gem selection step; it passes its XML element unchanged to SelectionStep.
 */
using System.Security;

/// <summary>
/// GemSelectionStep class.
/// </summary>
public class GemSelectionStep : SelectionStep
{
	#region METHODS:
	public GemSelectionStep(SecurityElement child) : base(child)
	{	
	}
    #endregion
}
