using UnityEngine;

/// Fully interchangeable Step Component for horse legs (for Unicorn Game)
public class ShoeSelectionStepComponent : SelectionStepComponent {

	[SerializeField] protected GameObject m_DefaultLegs;	/// Legs to disable when there are shoes on the horse
	[SerializeField] protected GameObject m_AlternativeLegs;	/// Legs to enable when there are shoes on the horse

	public GameObject DefaultLegs {
		get {
			return m_DefaultLegs;
		}
	}

	public GameObject AlternativeLegs {
		get {
			return m_AlternativeLegs;
		}
	}

	/// <summary>
	/// Overriding to set the shoes position after copying
	/// </summary>
    public override void Copy(StepComponent copyFrom, bool activateComponent) {
        base.Copy(copyFrom, activateComponent);
        // Shoe positions are updated again after a copy, since the copied item's feet must match
        // the current legs.
        SetShoesPosition();
    }


    protected override void OnItemSelected() {
        base.OnItemSelected();
        SetShoesPosition();
    }

    protected virtual void SetShoesPosition() {
		// Collects every ShoeItem under this component, including the newly placed item.
		ShoeItem[] shoeItems = this.gameObject.GetComponentsInChildren<ShoeItem>();
		if(shoeItems != null) {
			foreach(ShoeItem shoeItem in shoeItems) {
				if(shoeItem != null) {
					// Feet follow whichever legs are active: "Alternative_Legs" when the
					// alternative legs are shown, otherwise "Default_Legs".
					shoeItem.SetFeetPosition(m_AlternativeLegs.activeSelf ? "Alternative_Legs" : "Default_Legs");
				}
			}
		}
    }
}
