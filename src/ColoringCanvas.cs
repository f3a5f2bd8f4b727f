/*
 * Gives a touchable drawing canvas a set of brush types. Choosing a color item copies its color,
 * texture, type and scale onto the brush. Setting the type reloads the matching shader sources,
 * either normal or glitter, and then refreshes the color or the glitter uniforms. Touch handlers
 * record each touch's world position before passing the event to the base canvas.
 */
using UnityEngine;

public class ColoringCanvas : TouchableCanvas
{
    public enum eBrushType
    {
        LINE,
        GLITTER,
        STAMP,
        ERASER
    }

    public const float TOUCH_THRESHOLD = 0.1f;

    protected const float ERASER_DEFAULT_SCALE = 1f;

    /// <summary>
    /// Public fields are serialized, so inspector values can replace these defaults.
    /// </summary>
    public float m_TouchThreshold = TOUCH_THRESHOLD;
    public float m_EraserScale = ERASER_DEFAULT_SCALE;
    public Texture2D m_EraserTexture;
    protected Vector3 m_TouchPosition = Vector3.zero;
    public TextAsset m_NormalVertexShaderSource;
    public TextAsset m_NormalFragmentShaderSource;
    public TextAsset m_GlitterVertexShaderSource;
    public TextAsset m_GlitterFragmentShaderSource;

    protected ColoringCanvas.eBrushType m_BrushType;
    protected float m_DistanceSinceLastRendering;
    /// <summary>
    /// Holds the item from the latest OnPastilleChanged call.
    /// </summary>
    protected ColoringStepScrollDataItem m_LastSelectedItem;

    #region Accessor

    public eBrushType BrushType
    {
        get
        {
            return this.m_BrushType;
        }
        set
        {
            // Every assignment, even of the same value, reloads shaders through UpdateBrushType.
            this.m_BrushType = value;
            UpdateBrushType();
        }
    }

    public Vector3 TouchPosition
    {
        get
        {
            return this.m_TouchPosition;
        }
    }

    #endregion

    #region Notification

    public virtual void OnPastilleChanged(ColoringStepScrollDataItem colorData)
    {
        m_LastSelectedItem = colorData;

        // Color is set before BrushType because the glitter branch of UpdateBrushType reads
        // m_BrushColor to build its uniforms.
        this.BrushColor = colorData.Color;
        this.BrushTexture = colorData.BrushTexture;
        this.BrushType = colorData.BrushType;
        // Only the eraser erases; every other type draws in DETERMINE mode.
        this.m_BrushMode = (BrushType == eBrushType.ERASER) ? Canvas.eBrushMode.ERASE : Canvas.eBrushMode.DETERMINE;

        // Converts the item's scale into canvas units: with m_CanvasSize 1024 and a renderer 2
        // world units wide, the scale is multiplied by 512.
        this.BrushScale = colorData.BrushScale * (m_CanvasSize/this.m_Renderer.bounds.size.x);
    }

    #endregion

    #region Update

    protected virtual void UpdateBrushType()
    {
        // STAMP has no case, so choosing it leaves the current shaders and color unchanged.
        switch (this.m_BrushType)
        {
            case ColoringCanvas.eBrushType.LINE:
            case ColoringCanvas.eBrushType.ERASER:
            {
                UpdateShader(m_NormalVertexShaderSource, m_NormalFragmentShaderSource);
                
                if(this.m_BrushType == ColoringCanvas.eBrushType.ERASER)
                    this.m_BrushColor = Color.white;

                base.UpdateBrushColor();
            }
            break;

            case ColoringCanvas.eBrushType.GLITTER:
            {
                UpdateShader(m_GlitterVertexShaderSource, m_GlitterFragmentShaderSource);

                // The glitter shader gets white highlights, the brush color as its base, and a
                // darker outline made with Darken(0.3f).
                SetGlitterBrush(Color.white, m_BrushColor, m_BrushColor.Darken(0.3f));
            }
            break;
        }
    }

    protected virtual void UpdateShader(TextAsset vertexShaderSource, TextAsset fragmentShaderSource)
    {
        m_VertexShaderSource = vertexShaderSource;
        m_FragmentShaderSource = fragmentShaderSource;

        // The flag stays false while SetupShaders rebuilds the program and is set back to true
        // afterwards.
        m_IsOpenGLInitialized = false;
        SetupShaders();
        m_IsOpenGLInitialized = true;
    }

    protected virtual void SetGlitterBrush(Color highlightColor, Color baseColor, Color outlineColor)
    {
        // Saves the program that is currently bound, so the caller's GL state is restored after
        // the uniforms are set.
        int shaderProgram;
        OpenGL.GetIntegerv(OpenGL.eGetPName.CurrentProgram, out shaderProgram);

        OpenGL.UseProgram(m_ShaderProgram);
        // Colors are sent with premultiplied alpha: (1, 0, 0, 0.5) becomes (0.5, 0, 0, 0.5).
        OpenGL.Uniform4fv(m_ShaderProgram, "highlightColor", 1, new Vector4(highlightColor.r * highlightColor.a, highlightColor.g * highlightColor.a, highlightColor.b * highlightColor.a, highlightColor.a));
        OpenGL.Uniform4fv(m_ShaderProgram, "baseColor", 1, new Vector4(baseColor.r * baseColor.a, baseColor.g * baseColor.a, baseColor.b * baseColor.a, baseColor.a));
        OpenGL.Uniform4fv(m_ShaderProgram, "outlineColor", 1, new Vector4(outlineColor.r * outlineColor.a, outlineColor.g * outlineColor.a, outlineColor.b * outlineColor.a, outlineColor.a));
        OpenGL.UseProgram((uint)shaderProgram);
    }

    #endregion

    #region Callback

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
    }

    public override bool OnTouchBegan(TouchEvent evt)
    {
        // The position is recorded before the enabled check, so TouchPosition updates even when
        // the touch is declined.
        m_TouchPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);

        if (!IsEnabled)
        {
            return false;
        }

        return base.OnTouchBegan(evt);
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        m_TouchPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);

        base.OnTouchMoved(evt);
    }

    #endregion
}
