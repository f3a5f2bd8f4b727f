using UnityEngine;

/// <summary>
/// A surface painted with the finger, on the CPU. A touch on its collider, seen through the GUI
/// camera and mapped through the renderer's bounds to a texel of the current _MainTex, stamps the
/// brush texture (BrushScale times its texel size, tinted by the brush colour) along the stroke,
/// within the alpha of the _SrcTex mask. The shader program's uniforms give the ink: brushColor,
/// or, for glitter, outlineColor, baseColor and highlightColor by the brush's grey. Observers hear
/// each touch as a TouchableComponent.TouchableComponentState, which reads as the
/// eColoringCanvasEvents of the same ordinal.
/// </summary>
public class TouchableCanvas : SubjectObserver, ITouchable
{
    /// <summary>Same ordinals as TouchBegan, TouchMoved and TouchEnded.</summary>
    public enum eColoringCanvasEvents
    {
        PAINT_START,
        PAINT_MOVE,
        PAINT_END
    }

    public Renderer m_Renderer;
    /// <summary>The side, in texels, of the texture made at Start.</summary>
    public int m_CanvasSize = 512;

    [SerializeField] protected Color m_BrushColor = Color.white;
    [SerializeField] protected Texture2D m_BrushTexture;
    [SerializeField] protected float m_BrushScale = 1f;
    [SerializeField] protected Canvas.eBrushMode m_BrushMode;
    [SerializeField] protected TextAsset m_VertexShaderSource;
    [SerializeField] protected TextAsset m_FragmentShaderSource;

    protected Texture2D m_CanvasTexture;
    protected bool m_IsOpenGLInitialized;
    protected uint m_ShaderProgram;
    protected bool m_IsEnabled = true;

    private TouchableComponent m_TouchComponent;
    private Vector2 m_LastTexel;

    public Color BrushColor
    {
        get { return m_BrushColor; }
        set
        {
            m_BrushColor = value;
            UpdateBrushColor();
        }
    }

    public Texture2D BrushTexture
    {
        get { return m_BrushTexture; }
        set { m_BrushTexture = value; }
    }

    public float BrushScale
    {
        get { return m_BrushScale; }
        set { m_BrushScale = value; }
    }

    public bool IsEnabled
    {
        get { return m_IsEnabled; }
        set { m_IsEnabled = value; }
    }

    /// <summary>
    /// Makes a transparent _MainTex unless a painting was copied in before, sets the shaders up
    /// unless a brush did, and takes touches.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_CanvasTexture = m_Renderer.material.mainTexture as Texture2D;

        if (m_CanvasTexture == null)
        {
            m_CanvasTexture = new Texture2D(m_CanvasSize, m_CanvasSize);
            m_CanvasTexture.SetPixels(new Color[m_CanvasSize * m_CanvasSize]);
            m_CanvasTexture.Apply();
            m_Renderer.material.mainTexture = m_CanvasTexture;
        }

        if (!m_IsOpenGLInitialized)
        {
            SetupShaders();
            m_IsOpenGLInitialized = true;
        }

        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface6);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_TouchComponent != null)
            m_TouchComponent.UnregisterTouchComponent();
    }

    /// <summary>A new program for the current shader sources, given the brush colour.</summary>
    protected void SetupShaders()
    {
        m_ShaderProgram = OpenGL.CreateProgram();
        UpdateBrushColor();
    }

    /// <summary>Gives the program the brush colour, premultiplied by its alpha.</summary>
    protected void UpdateBrushColor()
    {
        OpenGL.Uniform4fv(m_ShaderProgram, "brushColor", 1, new Vector4(m_BrushColor.r * m_BrushColor.a, m_BrushColor.g * m_BrushColor.a, m_BrushColor.b * m_BrushColor.a, m_BrushColor.a));
    }

    /// <summary>Runs after each painting: the painted texels are applied.</summary>
    protected virtual void UpdateCanvasTexture()
    {
        m_CanvasTexture.Apply();
    }

    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        if (!IsEnabled)
            return false;

        Paint(evt, true);
        return true;
    }

    public virtual void OnTouchMoved(TouchEvent evt)
    {
        Paint(evt, false);
    }

    public virtual void OnTouchEnded(TouchEvent evt)
    {
        Paint(evt, false);
    }

    /// <summary>Stamps the brush from the last texel to the touch's, then tells the observers.</summary>
    private void Paint(TouchEvent evt, bool began)
    {
        Texture2D texture = m_Renderer.material.mainTexture as Texture2D;

        if (IsEnabled && texture != null && m_BrushTexture != null)
        {
            Bounds bounds = m_Renderer.bounds;
            Vector3 world = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);
            Vector2 texel = new Vector2((world.x - bounds.min.x) / bounds.size.x * texture.width, (world.y - bounds.min.y) / bounds.size.y * texture.height);
            Vector2 from = began ? texel : m_LastTexel;
            float size = m_BrushTexture.width * m_BrushScale;
            int stamps = Mathf.CeilToInt(Vector2.Distance(from, texel) / Mathf.Max(1f, size / 4f));

            // A move starts after the last texel, which its previous event stamped.
            Color[] ink = Ink();
            for (int i = began ? 0 : 1; i <= stamps; i++)
                Stamp(texture, Vector2.Lerp(from, texel, stamps == 0 ? 1f : (float)i / stamps), size, ink);

            m_LastTexel = texel;
            m_CanvasTexture = texture;
            UpdateCanvasTexture();
        }

        NotifyObservers(m_TouchComponent.m_TouchComponentState);
    }

    /// <summary>The brush colour alone, or the glitter's outline, base and highlight colours.</summary>
    private Color[] Ink()
    {
        if (!OpenGL.GetUniform(m_ShaderProgram, "baseColor", out _))
            return new[] { Uniform("brushColor") };

        return new[] { Uniform("outlineColor"), Uniform("baseColor"), Uniform("highlightColor") };
    }

    private Color Uniform(string name)
    {
        Vector4 v;
        OpenGL.GetUniform(m_ShaderProgram, name, out v);
        return v.w > 0f ? new Color(v.x / v.w, v.y / v.w, v.z / v.w, v.w) : new Color(0f, 0f, 0f, 0f);
    }

    private void Stamp(Texture2D texture, Vector2 centre, float size, Color[] ink)
    {
        Texture2D mask = m_Renderer.material.GetTexture("_SrcTex") as Texture2D;
        Vector2 corner = centre - new Vector2(size, size) / 2f;

        for (int y = Mathf.Max(0, Mathf.FloorToInt(corner.y)); y < Mathf.Min(texture.height, Mathf.CeilToInt(corner.y + size)); y++)
        {
            for (int x = Mathf.Max(0, Mathf.FloorToInt(corner.x)); x < Mathf.Min(texture.width, Mathf.CeilToInt(corner.x + size)); x++)
            {
                Color brush = m_BrushTexture.GetPixelBilinear((x + 0.5f - corner.x) / size, (y + 0.5f - corner.y) / size);
                Color paint;
                if (ink.Length == 1)
                {
                    paint = ink[0] * brush;
                }
                else
                {
                    float grey = brush.r * 2f;
                    paint = grey < 1f ? Color.Lerp(ink[0], ink[1], grey) : Color.Lerp(ink[1], ink[2], grey - 1f);
                    paint.a *= brush.a;
                }

                float cover = paint.a * (mask == null ? 1f : mask.GetPixelBilinear((x + 0.5f) / texture.width, (y + 0.5f) / texture.height).a);
                texture.SetPixel(x, y, Blend(texture.GetPixel(x, y), paint, cover));
            }
        }
    }

    /// <summary>The paint laid over the texel by its cover, or, erasing, the texel's alpha lowered by it.</summary>
    private Color Blend(Color texel, Color paint, float cover)
    {
        if (m_BrushMode == Canvas.eBrushMode.ERASE)
            return new Color(texel.r, texel.g, texel.b, texel.a * (1f - cover));

        float alpha = cover + texel.a * (1f - cover);
        if (alpha <= 0f)
            return texel;

        Color blended = (paint * cover + texel * (texel.a * (1f - cover))) / alpha;
        blended.a = alpha;
        return blended;
    }
}
