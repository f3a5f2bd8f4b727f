/*
 * After each canvas texture update, also shows the canvas texture on the hint renderer when both
 * exist.
 */
using UnityEngine;

public class LipsColoringCanvas : ColoringCanvas
{
    [SerializeField]
    protected Renderer m_HintRenderer;

    protected override void UpdateCanvasTexture()
    {
        base.UpdateCanvasTexture();

        if(m_CanvasTexture != null && m_HintRenderer != null)
        {
            m_HintRenderer.material.mainTexture = m_CanvasTexture;
        }
    }
}
