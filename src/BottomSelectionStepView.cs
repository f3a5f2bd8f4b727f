/*
 * Colors the bottom step's components. Those whose item id contains "MermaidTail" take their color
 * from the color wheels, and every other component takes the skin color cached when the view
 * opens.
 */
using UnityEngine;

/// <summary>
/// BottomSelectionStepView class.
/// </summary>
public class BottomSelectionStepView : SelectionStepView<BottomSelectionStep, BottomSelectionStepComponent>
{
	#region CONSTS:
    public const string UNLOCK_TAILS_POPUP_EVENT = "UnlockTailsPopup";
    #endregion

    #region MEMBERS:
    public const string SHOES_GIFTBOX_VO_PATH = "InGame/RalvovikFF_InGame_ShoesSurprise";
    public const string TAIL_GIFTBOX_VO_PATH = "InGame/RalvovikFF_InGame_TailSurprise";
	
    #region SelectionStepView MEMBERS:
    protected Color m_SkinColor;
    #endregion
    #endregion

    #region SelectionStepView METHODS:
    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        // Assumes at least one step component; the first one's selected color serves as the skin
        // color for all non-tail components.
        m_SkinColor = m_StepComponents[0].SelectedColor;
    }

    protected override void OnItemSelected(string trayName, ItemContainer itemContainer)
    {
        base.OnItemSelected(trayName, itemContainer);
        foreach (SelectionStepComponent comp in m_StepComponents)
        {
            if(comp.ItemId.Contains("MermaidTail"))
            {
                foreach (WheelController wheelController in m_WheelControllers.Values)
                {
                    // Each wheel's current item must be a color item for this cast; with several
                    // wheels, the tail ends up with the last wheel's color.
                    ColorWheelDataItem colorDataItem = (ColorWheelDataItem)wheelController.m_PivotController.GetCurrentDataItem();
                    comp.OnColorChanged(colorDataItem.ItemColor);
                }
            }
            else
            {
                comp.OnColorChanged(m_SkinColor);
            }
        }
    }

    public override void OnWheelItemSelected(WheelDataItem dataItem)
    {
        // Non-color wheel items are ignored and only tail components react, so the other
        // components keep the cached skin color.
        if (dataItem is ColorWheelDataItem)
        {
            foreach (SelectionStepComponent comp in m_StepComponents)
            {
                if (comp.ItemId.Contains("MermaidTail"))
                {
                    comp.OnColorChanged((dataItem as ColorWheelDataItem).ItemColor);
                }
            }
        }
    }
	#endregion
}
