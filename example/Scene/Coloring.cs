using System;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// A colouring step component (m_ID = id) holding its canvas: 256 world units square at the
    /// origin, painted at one texel per unit, masked by _SrcTex to its left half.
    /// </summary>
    public static TComponent Coloring<TComponent, TCanvas>(string id = "Face") where TComponent : ColoringStepComponent where TCanvas : ColoringCanvas
    {
        TComponent component = Make<TComponent>(id);
        TCanvas canvas = PaintCanvas<TCanvas>(component.transform);
        canvas.m_Renderer.material.SetTexture("_SrcTex", Texture(4, 4, (x, y) => new Color(1f, 1f, 1f, x < 2 ? 1f : 0f)));
        Set(component, "m_ColoringCanvas", canvas);
        Set(component, "m_ID", id);
        return component;
    }

    /// <summary>A canvas as its prefab holds it: a quad whose material declares the canvas textures, and a box to touch.</summary>
    public static T PaintCanvas<T>(Transform parent = null) where T : TouchableCanvas
    {
        T canvas = Make<T>("Canvas", parent);
        canvas.transform.localScale = new Vector3(256f, 256f, 1f);
        canvas.m_CanvasSize = 256;
        canvas.m_Renderer = Quad(canvas, "_MainTex", "_SrcTex", "_MaskTex", "_Color");
        Box(canvas, 1f, 1f);
        return canvas;
    }

    /// <summary>A mask hint of type T showing a texture, its renderer there before Awake as in a prefab.</summary>
    public static T Hint<T>(Transform parent) where T : ColoringCanvasHint
    {
        var go = new GameObject("Hint");
        go.transform.parent = parent;
        Quad(go.transform, "_MainTex", "_Color");
        return go.AddComponent<T>();
    }

    /// <summary>A colour pastille of the tray: its colour, brush type and brush.</summary>
    public static ColoringStepScrollDataItem Pastille(Color color, ColoringCanvas.eBrushType type, Texture2D brush)
    {
        var item = Make<ColoringStepScrollDataItem>(type.ToString());
        Set(item, "m_Color", color);
        Set(item, "m_BrushType", type);
        Set(item, "m_BrushTexture", brush);
        return item;
    }

    /// <summary>A round brush 16 texels wide, of one grey.</summary>
    public static Texture2D Brush(float grey)
    {
        return Texture(16, 16, (x, y) => new Color(grey, grey, grey, (x - 7.5f) * (x - 7.5f) + (y - 7.5f) * (y - 7.5f) < 49f ? 1f : 0f));
    }

    public static Texture2D Texture(int width, int height, Func<int, int, Color> texel)
    {
        var texture = new Texture2D(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                texture.SetPixel(x, y, texel(x, y));
        return texture;
    }
}
