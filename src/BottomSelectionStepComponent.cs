/*
 * Shows either a default or an alternative leg object and pushes a leg outline color to every
 * BottomColorableItem beneath it, inactive ones included. When an item is selected, it refreshes
 * those outline colors and lets the base selection run. For the "Legs" item it takes its leg
 * objects from a child shoe component. It then tells the linked dress whether to show its bottom
 * part and swaps legs if that dress is one of the two mermaid dresses.
 */
using UnityEngine;

/// <summary>
/// BottomSelectionStepComponent class.
/// </summary>
public class BottomSelectionStepComponent : SelectionStepComponent
{
	#region MEMBERS:
    protected const string LEGS_TYPE_KEY = "Legs";

    [SerializeField]
    protected GameObject m_DefaultLeg = null;
    [SerializeField]
    protected GameObject m_AlternativeLeg = null;

	[SerializeField]
    public DressSelectionComponent m_DressComponent = null;

    protected Color m_LegOutlineColor = Color.white;
    #endregion

    #region METHODS:
    public Color LegOutlineColor
    {
        set
        {
            m_LegOutlineColor = value;
            // The new color is applied at once, so any later SetColor on those items uses it.
            SetOutlineColor();
        }
    }

    public void SwapBottoms(bool SwapLegs)
    {
        // Swapping the legs.
        if ((m_DefaultLeg != null) && (m_AlternativeLeg != null))
        {
            // Passing true shows only the alternative leg; if either object is missing, nothing
            // changes.
            m_DefaultLeg.SetActive(!SwapLegs);
            m_AlternativeLeg.SetActive(SwapLegs);
        }
    }

    protected override void OnItemSelected()
    {
		SetOutlineColor();
		
        base.OnItemSelected();
        if (m_ItemId == LEGS_TYPE_KEY)
        {
            ReassignLegTypes();
        }
        if (m_DressComponent != null)
        {
            m_DressComponent.ActivateBottomDress(m_ItemId == LEGS_TYPE_KEY);
			
            SwapBottoms(m_DressComponent.ItemId == DressSelectionComponent.ALTERNATIVE_LEGS_DRESS1 || m_DressComponent.ItemId == DressSelectionComponent.ALTERNATIVE_LEGS_DRESS2);
        }
    }

    protected virtual void SetOutlineColor()
    {
        BottomColorableItem[] colorables = GetComponentsInChildren<BottomColorableItem>(true);
        if (colorables != null && colorables.Length > 0)
        {
            foreach (BottomColorableItem colorable in colorables)
            {
                colorable.OutlineColor = m_LegOutlineColor;
            }
        }
    }

    protected void ReassignLegTypes()
    {
        ShoeSelectionStepComponent shoes = GetComponentInChildren<ShoeSelectionStepComponent>();                
        if(shoes != null)
        {
            m_DefaultLeg = shoes.DefaultLegs;
            m_AlternativeLeg = shoes.AlternativeLegs;
        }
    }
	#endregion
}
