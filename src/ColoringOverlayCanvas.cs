/*
 * After the base canvas has started, binds the painted canvas's _MainTex into the overlay
 * renderer's material as _MaskTex, when an overlay material exists.
 */
using UnityEngine;

public class ColoringOverlayCanvas : ColoringCanvas
{
    [SerializeField]
    public Renderer m_Overlay;

    public Renderer OverlayRenderer
    {
        get {
            return m_Overlay;
        }
    }

    protected override void Start()
    {
        base.Start();

        if (m_Overlay != null && m_Overlay.material != null)
        {
            m_Overlay.material.SetTexture("_MaskTex", m_Renderer.material.GetTexture("_MainTex"));
        }
    }
}
