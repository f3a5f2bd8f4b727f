/*
 * Bottom selection step; it passes its XML element unchanged to SelectionStep.
 */
using System.Security;

/// <summary>
/// BottomSelectionStep class.
/// </summary>
public class BottomSelectionStep : SelectionStep
{
	#region METHODS:
    public BottomSelectionStep(SecurityElement child) : base(child)
	{
	}
    #endregion
}
