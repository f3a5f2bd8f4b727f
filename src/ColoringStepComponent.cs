/*
 * Links a step component to its coloring canvas and optional mask hint. It registers as a canvas
 * observer on Start and unregisters on destroy. It passes enable, disable and pastille colour
 * changes to the canvas, and starts or stops the hint along with the canvas. Copy takes another
 * component's painted main texture and _SrcTex mask, then rebinds an overlay canvas's mask to the
 * new main texture.
 */
using UnityEngine;
using PowerUI;

public class ColoringStepComponent : StepComponent
{
    private const float MASK_HINT_OFFSET = 0.001f;

    [SerializeField]
    protected ColoringCanvas m_ColoringCanvas;
    public ColoringCanvasHint m_MaskHint;

    public ColoringCanvas ColoringCanvas
    {
        get{ return m_ColoringCanvas; }
    }

    protected override void Start()
    {
        base.Start();

        if (m_ColoringCanvas != null)
        {
            m_ColoringCanvas.RegisterObserver(this);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_ColoringCanvas != null)
        {
            m_ColoringCanvas.UnregisterObserver(this);

            // Clearing the reference means the later activate, disable and pastille calls do
            // nothing, since each one checks for null first.
            m_ColoringCanvas = null;
        }
    }

    public virtual void ActivateCanvas()
    {
        if (m_ColoringCanvas != null)
        {
            m_ColoringCanvas.IsEnabled = true;
        }

        if (m_MaskHint != null)
        {
            m_MaskHint.StartHint();
        }
    }

    public virtual void DisableCanvas()
    {
        if (m_ColoringCanvas != null)
        {
            m_ColoringCanvas.IsEnabled = false;
        }

        if (m_MaskHint != null)
        {
            m_MaskHint.StopHint();
        }
    }

    public virtual void OnPastilleChanged(ColoringStepScrollDataItem colorData)
    {
        if (m_ColoringCanvas != null)
        {
            m_ColoringCanvas.OnPastilleChanged(colorData);
        }
    }

    public override void Copy (StepComponent copyFrom, bool activateComponent = true)
    {
        base.Copy(copyFrom, activateComponent);

        ColoringStepComponent copyFromColoring = copyFrom as ColoringStepComponent;

        m_ColoringCanvas.m_Renderer.material.mainTexture = copyFromColoring.ColoringCanvas.m_Renderer.material.mainTexture;
        m_ColoringCanvas.m_Renderer.material.SetTexture("_SrcTex", copyFromColoring.ColoringCanvas.m_Renderer.material.GetTexture("_SrcTex"));

        //Second canvas check
        if (m_ColoringCanvas is ColoringOverlayCanvas)
        {
            ColoringOverlayCanvas overlayCanvas = (ColoringOverlayCanvas)m_ColoringCanvas;

            // ColoringOverlayCanvas binds _MaskTex only in its Start. Without this rebind, the
            // overlay would stay masked by the texture that was replaced above.
            overlayCanvas.m_Overlay.material.SetTexture("_MaskTex", overlayCanvas.m_Renderer.material.GetTexture("_MainTex"));
        }
    }
}
