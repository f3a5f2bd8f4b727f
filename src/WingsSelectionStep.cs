/*
 * Selection step that never allows showing more apps; loading is left to SelectionStep.
 */
using System.Security;

public class WingsSelectionStep : SelectionStep {
    
    public WingsSelectionStep(SecurityElement child) : base(child) {}

    public override bool CanShowMoreApps {
        get {
            return false;
        }
    }
}
