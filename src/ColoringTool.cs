/*
 * Colours the tool with the selected data item's colour.
 */
using UnityEngine;

public class ColoringTool : ColorableSelection 
{
    public virtual void SetToolProperties(ColoringStepScrollDataItem dataItem)
    {
        SetColor(dataItem.Color);
    }
}
