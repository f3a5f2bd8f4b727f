/*
 * Adds a bead sprite to the base tool colouring. Glitter items show sprite 0 with a white
 * highlight; other items show sprite 1, highlighted with their colour passed through
 * Lighten(0.3f). The highlight is set only when the bead's material has a _HighlightColor
 * property.
 */
using UnityEngine;

public class WandColoringTool : ColoringTool 
{
    [SerializeField]
    protected BudgeSprite m_Bead;

    public void SetToolBead(ColoringStepScrollDataItem dataItem)
    {
        if (m_Bead != null)
        {
            if (dataItem.BrushType == ColoringCanvas.eBrushType.GLITTER)
            {
                m_Bead.SpriteId = 0;

                SetHighlight(Color.white);
            }
            else
            {
                m_Bead.SpriteId = 1;

                SetHighlight(dataItem.Color.Lighten(0.3f));
            }
        }
    }

    public override void SetToolProperties(ColoringStepScrollDataItem dataItem)
    {
        base.SetToolProperties(dataItem);

        SetToolBead(dataItem);
    }

    private void SetHighlight(Color color)
    {
        if (m_Bead != null && m_Bead.renderer != null && m_Bead.renderer.material != null && m_Bead.renderer.material.HasProperty("_HighlightColor"))
        {
            m_Bead.renderer.material.SetColor("_HighlightColor", color);
        }
    }
}
