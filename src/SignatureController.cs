/*
 * Runs the panel where the player signs the newest gallery item. OpenSignaturePanel slides the
 * coloring canvas in and shows the confirm button once the slide ends. While painting, canvas
 * events move a pen cursor that follows the touch. Pressing confirm renders the canvas through the
 * photo camera into a texture stored on the gallery item, then slides the canvas out and the large
 * signature into place. When the canvas slide ends, the canvas is hidden and the caller's callback
 * runs. The action run at the end of a canvas slide lives in one shared field, which each open or
 * close sets before starting its move.
 */
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// SignatureController class:
/// It allow the kid to personalize the Gallery Item putting a child signature on it.
/// </summary>
public class SignatureController : SubjectObserver
{
    #region Signature MEMBERS:
    /// <summary>
    /// Seconds each slide takes, for both the canvas and the large signature.
    /// </summary>
    private const float SIGNATURE_CANVAS_MOVE_TIME = 1f;
    public const string TOOL_PREFAB_PATH = "SigningTools/Pen";
    /// <summary>
    /// 640 by 200 gives the 3.2 aspect set on the photo camera in SaveSignature.
    /// </summary>
    private const int RENDER_TEXTURE_WIDTH = 640;
    private const int RENDER_TEXTURE_HEIGHT = 200;
    private const float COLORING_BRUSH_SIZE = 0.5f;
    private const float GLITTERING_BRUSH_SIZE = 0.25f;

    private readonly Vector3 COLOR_CANVAS_ACTIVE_POSITION = new Vector3(0f, -40f, -23f);
    private readonly Vector3 COLOR_CANVAS_INACTIVE_POSITION = new Vector3(0f, -900f, -23f);
    private readonly Vector3 SIGNATURE_ACTIVE_POSITION = new Vector3(0f, -325f, -23f);

    public Camera m_PhotoCamera = null;
    [SerializeField]
    private UIButton m_ConfirmButton = null;

    /// <summary>
    /// Loaded on the first paint start and reused afterwards; it is parented under this object.
    /// </summary>
    protected ColorableSelection m_SigningToolCursor = null;
    [SerializeField]
    private ColoringCanvas m_ColoringCanvas = null;
    /// <summary>
    /// The canvas slide and the large-signature slide have separate handles, so each can be stopped
    /// before a new slide of its own kind starts.
    /// </summary>
    private StoppableCoroutine m_CanvasSigning = null;
    private StoppableCoroutine m_SignatureMover = null;
    /// <summary>
    /// The caller's callback, invoked by DisableSigningCanvas once the canvas has slid away.
    /// </summary>
    private OnSignatureCompleted m_SignatureCompleted = null;
    /// <summary>
    /// Set to EnableSigningCanvas on open and to DisableSigningCanvas on close; Reposition calls it
    /// only when a canvas slide completes.
    /// </summary>
    private OnSignatureCoroutineDone m_SignatureCoroutineDone = null;
    private GalleryItemData m_LastGalleryItem = null;
    public GameObject m_SignatureBig = null;
    #endregion

    #region Signature METHODS:
    protected override void Start()
    {
        base.Start();
        if (m_ConfirmButton != null)
        {
            m_ConfirmButton.RegisterObserver(this);
            // The confirm button stays hidden until the canvas has finished sliding in.
            m_ConfirmButton.gameObject.SetActive(false);
        }
        if (m_ColoringCanvas != null)
        {
            m_ColoringCanvas.RegisterObserver(this);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_ConfirmButton != null)
        {
            m_ConfirmButton.UnregisterObserver(this);
        }
        if (m_ColoringCanvas != null)
        {
            m_ColoringCanvas.UnregisterObserver(this);
        }

        if (m_CanvasSigning != null)
        {
            m_CanvasSigning.Stop();
            m_CanvasSigning = null;
        }
        if (m_SignatureMover != null)
        {
            m_SignatureMover.Stop();
            m_SignatureMover = null;
        }
    }

    public delegate void OnSignatureCompleted();
    delegate void OnSignatureCoroutineDone();
    public void OpenSignaturePanel(OnSignatureCompleted onSignatureCompleted = null)
    {
        // Requires at least one gallery item; the last item in the list is the one being signed.
        m_LastGalleryItem = GalleryItemManager.Instance.GalleryItems[GalleryItemManager.Instance.GalleryItems.Count - 1];

        VOController.Instance.PlayVO(new VOController.sVOInfo("InGame/RalvovikFF_InGame_SignName", false, true, true));

        m_ConfirmButton.gameObject.SetActive(false);

        m_ColoringCanvas.gameObject.SetActive(true);
        m_SignatureCompleted = onSignatureCompleted;
        // Set before the slide starts, so the slide's end shows the confirm button.
        m_SignatureCoroutineDone = EnableSigningCanvas;
        // A slide already in progress is stopped so two coroutines never move the canvas at once;
        // the new slide starts from wherever the canvas currently is.
        if (m_CanvasSigning != null)
        {
            m_CanvasSigning.Stop();
        }
        m_CanvasSigning = MonoBehaviourExtensions.StartStoppableCoroutine(this,
            Reposition(m_ColoringCanvas.transform, m_ColoringCanvas.transform.localPosition, COLOR_CANVAS_ACTIVE_POSITION, SIGNATURE_CANVAS_MOVE_TIME));
    }
    public void SelectColor(ColoringStepScrollDataItem colorData)
    {
        m_ColoringCanvas.OnPastilleChanged(colorData);
        // BrushType is read after the pastille is forwarded, so the scale follows the brush the
        // canvas holds after the change; other brush types keep their current scale.
        switch (m_ColoringCanvas.BrushType)
        {
            case ColoringCanvas.eBrushType.LINE:
                m_ColoringCanvas.BrushScale = COLORING_BRUSH_SIZE;
                break;

            case ColoringCanvas.eBrushType.GLITTER:
                m_ColoringCanvas.BrushScale = GLITTERING_BRUSH_SIZE;
                break;
        }
    }
    protected Vector3 CalculateToolPositionOnScreen(Vector3 touchPosition)
    {
        // Only x and y are used; callers keep the cursor's own z.
        return new Vector3(touchPosition.x, touchPosition.y, 0f);
    }
    protected void ActivateTool()
    {
        if (m_SigningToolCursor != null)
        {
            m_SigningToolCursor.gameObject.SetActive(true);
        }
        else
        {
            // On first use, the pen prefab is loaded and reparented under this object with unit
            // scale, centered in x and y while keeping the prefab's own local z.
            m_SigningToolCursor = GameAssetLoader.LoadAssetItem<ColorableSelection>(TOOL_PREFAB_PATH);
            float initialZPosition = m_SigningToolCursor.transform.localPosition.z;
            m_SigningToolCursor.transform.parent = transform;
            m_SigningToolCursor.transform.localScale = Vector3.one;
            m_SigningToolCursor.transform.localPosition = new Vector3(0f, 0f, initialZPosition);
        }
    }
    private void SaveSignature()
    {
        if (m_LastGalleryItem != null && m_PhotoCamera != null)
        {
            Renderer itemRenderer = m_ColoringCanvas.GetComponentInChildren<Renderer>();
            if (itemRenderer != null)
            {
                // The canvas renderer moves to the Render layer only for the capture and is
                // restored right after.
                int itemLayerBackup = itemRenderer.gameObject.layer;
                itemRenderer.gameObject.layer = LayerMask.NameToLayer("Render");
                m_PhotoCamera.clearFlags = CameraClearFlags.SolidColor;
                // Clearing to fully transparent black leaves zero alpha outside the strokes in the
                // ARGB32 texture.
                m_PhotoCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
                // In orthographic mode, size 100 gives a view 200 units tall, and aspect 3.2 makes
                // it 640 wide, matching the 640 by 200 texture.
                m_PhotoCamera.aspect = 3.2f;
                m_PhotoCamera.orthographicSize = 100f;
                m_PhotoCamera.nearClipPlane = float.MinValue;
                m_PhotoCamera.farClipPlane = float.MaxValue;
                // The camera is centered on the canvas in x and y and pulled back to z -100.
                Vector3 cameraPosition = itemRenderer.transform.position;
                cameraPosition.z = -100f;
                m_PhotoCamera.transform.position = cameraPosition;
                Texture2D signatureTexture = ImageManager.RenderToTexture(m_PhotoCamera, RENDER_TEXTURE_WIDTH, RENDER_TEXTURE_HEIGHT, TextureFormat.ARGB32, RenderTextureFormat.Default);
                itemRenderer.gameObject.layer = itemLayerBackup;
                // Nothing is saved when the render yields no texture.
                if (signatureTexture != null)
                {
                    m_LastGalleryItem.SaveSignature(signatureTexture);
                }
            }
        }
    }
    private void CloseSignaturePanel()
    {
        if (m_ConfirmButton != null)
        {
            m_ConfirmButton.gameObject.SetActive(false);
        }
        // Set before the slide, so its end hides the canvas and runs the caller's callback instead
        // of showing the confirm button.
        m_SignatureCoroutineDone = DisableSigningCanvas;
        if (m_CanvasSigning != null)
        {
            m_CanvasSigning.Stop();
        }
        m_CanvasSigning = MonoBehaviourExtensions.StartStoppableCoroutine(this,
            Reposition(m_ColoringCanvas.transform, m_ColoringCanvas.transform.localPosition, COLOR_CANVAS_INACTIVE_POSITION, SIGNATURE_CANVAS_MOVE_TIME));
    }

    /// <summary>
    /// Eases a transform's local x/y from one point to another over duration seconds, keeping z
    /// fixed at from.z during the move, then snaps to the exact target and, for the signing canvas,
    /// runs the current completion callback.
    /// </summary>
    private System.Collections.IEnumerator Reposition(Transform transformToReposition, Vector3 from, Vector3 to, float duration)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            // Elapsed time advances before the ratio is taken, so even the first frame moves; with
            // a duration of 1 and a 0.02 s frame, the first ratio uses elapsed 0.02.
            elapsed += Time.deltaTime;
            float ratio = InterpolationAnimation.GetInterpolationRatio(0f, duration, elapsed, InterpolationAnimation.EaseInOutType.Quad);
            Vector3 newPosition = Vector3.Lerp(from, to, ratio);
            newPosition.z = from.z;
            transformToReposition.localPosition = newPosition;
            yield return null;
        }

        // The snap lands exactly on the target, including its z, whatever the last eased step was.
        transformToReposition.localPosition = to;
        // The large-signature slide runs through this same coroutine, but only the canvas
        // transform passes this check, so it never fires the callback.
        if (m_SignatureCoroutineDone != null && transformToReposition == m_ColoringCanvas.transform)
        {
            m_SignatureCoroutineDone();
        }
    }

    private void DisableSigningCanvas()
    {
        m_ColoringCanvas.gameObject.SetActive(false);
        // The callback may be null when OpenSignaturePanel was called without one.
        if (m_SignatureCompleted != null)
        {
            m_SignatureCompleted();
        }
    }
    private void OnConfirmButtonClick()
    {
        // Saving happens before the close slide starts, so the capture sees the canvas at its
        // signing position.
        SaveSignature();
        CloseSignaturePanel();

        if (m_SignatureMover != null)
        {
            m_SignatureMover.Stop();
        }
        // The large signature slides in while the canvas leaves; its separate handle keeps the
        // canvas slide running.
        m_SignatureMover = MonoBehaviourExtensions.StartStoppableCoroutine(this,
            Reposition(m_SignatureBig.transform, m_SignatureBig.transform.localPosition, SIGNATURE_ACTIVE_POSITION, SIGNATURE_CANVAS_MOVE_TIME));
    }
    private void EnableSigningCanvas()
    {
        m_ConfirmButton.gameObject.SetActive(true);
    }
    #endregion

    #region SubjectObserver METHODS:
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        if (subject == m_ColoringCanvas)
        {
            // ColoringCanvas Events:
            //
            if ((ColoringCanvas.eColoringCanvasEvents)args == ColoringCanvas.eColoringCanvasEvents.PAINT_START)
            {
                ActivateTool();
                // The cursor goes to the touch's x and y and keeps its own z.
                Vector3 toolPositionOnScreen = CalculateToolPositionOnScreen(((ColoringCanvas)subject).TouchPosition);
                m_SigningToolCursor.transform.position = new Vector3(toolPositionOnScreen.x, toolPositionOnScreen.y, m_SigningToolCursor.transform.position.z);
            }
            if ((ColoringCanvas.eColoringCanvasEvents)args == ColoringCanvas.eColoringCanvasEvents.PAINT_MOVE)
            {
                // A move before any paint start is ignored, because the cursor does not exist yet.
                if (m_SigningToolCursor != null)
                {
                    Vector3 toolPositionOnScreen = CalculateToolPositionOnScreen(((ColoringCanvas)subject).TouchPosition);
                    m_SigningToolCursor.transform.position = new Vector3(toolPositionOnScreen.x, toolPositionOnScreen.y, m_SigningToolCursor.transform.position.z);
                }
            }
            if ((ColoringCanvas.eColoringCanvasEvents)args == ColoringCanvas.eColoringCanvasEvents.PAINT_END)
            {
                if (m_SigningToolCursor != null)
                {
                    // The cursor is hidden, not destroyed, so the next paint start reactivates it.
                    m_SigningToolCursor.gameObject.SetActive(false);
                }
            }
        }
        if (subject == m_ConfirmButton)
        {
            // Confirm Button Events:
            //
            if ((UIButton.eButtonEvents)args == UIButton.eButtonEvents.ON_PRESSED)
            {
                // Only the pressed event of the confirm button triggers saving and closing.
                OnConfirmButtonClick();
            }
        }
    }
    #endregion
}
