/// <summary>
/// DressSelectionComponent class.
/// </summary>
public class DressSelectionComponent : SelectionStepComponent
{
    #region CONSTS:
    /// <summary>
    /// BottomSelectionStepComponent checks these same two ids, so legs swap the same way whichever
    /// of the two components is selected.
    /// </summary>
    public const string ALTERNATIVE_LEGS_DRESS1 = "Dress_Mermaid_01";
	public const string ALTERNATIVE_LEGS_DRESS2 = "Dress_Mermaid_02";
    #endregion

    #region MEMBERS:
	public BottomSelectionStepComponent m_BottomComponent = null;
    #endregion

    #region METHODS:
    public override void OnColorChanged(UnityEngine.Color color)
    {
        base.OnColorChanged(color);
        GameFlow flow = StepManager.Instance.GameFlow;
        // Add-or-update keeps exactly one DressColor entry, which BottomWheelController reads to
        // snap its wheel.
        if (flow.FlowCustomizations.ContainsKey("DressColor"))
        {
            flow.FlowCustomizations["DressColor"] = color;
        }
        else
        {
            flow.FlowCustomizations.Add("DressColor", color);
        }
    }

    public void ActivateBottomDress(bool activate)
    {
        // Does nothing unless the selected item carries a DressItem.
        if(m_Item != null && m_Item.GetComponent<DressItem>() != null)
        {
            m_Item.GetComponent<DressItem>().ActivateBottom(activate);
        }
    }
    protected override void OnItemSelected()
    {
        base.OnItemSelected();
        RalvovikCharacter ralvovikCharacter = GetComponentInParent<RalvovikCharacter>();
        if (ralvovikCharacter != null)
        {
            // Only this suit switches the bust to POSE1; every other dress restores the bust, and
            // the skin is restored in both cases.
            if (m_ItemId == "SuperheroSuit02")
            {
                ralvovikCharacter.SetBustType(RalvovikCharacter.eBustType.POSE1);
                ralvovikCharacter.RestoreSkin();
            }
            else
            {
                ralvovikCharacter.RestoreBust();
                ralvovikCharacter.RestoreSkin();
            }
        }

        // Swapping legs when the user drops a mermaid dress which have two tails as legs.
        if (m_BottomComponent != null)
        {
			// Any other item id passes false, which brings back the default legs.
			m_BottomComponent.SwapBottoms(m_ItemId == ALTERNATIVE_LEGS_DRESS1 || m_ItemId == ALTERNATIVE_LEGS_DRESS2);
        }
    }
    #endregion
}
