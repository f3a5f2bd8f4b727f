/*
 * Sets a touch canvas's brush from the selected pastille: glitter items blend, every other brush
 * type erases, and the item's texture and scale are applied. Turning the eraser on switches to the
 * eraser texture at scale 1, and turning it off applies the last pastille again.
 */
using UnityEngine;

public class GlitterCanvas : TouchableCanvas 
{
    public Texture2D m_EraserTexture;
    protected ColoringStepScrollDataItem m_LastSelectedItem;

    public virtual void OnPastilleChanged(ColoringStepScrollDataItem colorData)
    {
        if (colorData.BrushType == ColoringCanvas.eBrushType.GLITTER)
        {
            m_BrushMode = Canvas.eBrushMode.BLEND;
        }
        else
        {
            m_BrushMode = Canvas.eBrushMode.ERASE;
        }

        BrushTexture = colorData.BrushTexture;
        BrushScale = colorData.BrushScale;

        m_LastSelectedItem = colorData;
    }

    public virtual void EnableEraser(bool enable)
    {
        m_BrushMode = enable ? Canvas.eBrushMode.ERASE : Canvas.eBrushMode.BLEND;

        if (enable)
        {
            BrushTexture = m_EraserTexture;
            BrushScale = 1.0f;
        }
        else
        {
            OnPastilleChanged(m_LastSelectedItem);
        }
    }
}
