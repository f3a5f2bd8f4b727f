using System;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>The colouring steps' views, the wand they load, the pastille tiles and the Makeup face.</summary>
    public static void ColoringSteps()
    {
        Prefab("Views/ColoringStepView", () => ColoringView<ColoringStepView>().gameObject.AddComponent<MakeupViewComponent>().gameObject);
        Prefab("Views/WingsColoringStepView", () => ColoringView<WingsColoringStepView>().gameObject);
        Prefab(GAME_ITEMS + "MagicWand", () => Wand().gameObject);
        Prefab("Prefabs/GameScene/Tray/ScrollDataItem/ColoringStepScrollDataItem", () => PastilleTile("ColoringStepScrollDataItem", ColoringCanvas.eBrushType.LINE, 2f));
        Prefab("Prefabs/GameScene/Tray/ScrollDataItem/Eraser", () => PastilleTile("Eraser", ColoringCanvas.eBrushType.ERASER, 3f));
        Prefab("Prefabs/GameScene/Characters/Makeup", () =>
        {
            var makeup = Set(Make<CharacterBase>("Makeup"), "m_ItemID", "Makeup");
            Coloring<ColoringStepComponent, ColoringCanvas>("Face", makeup.transform, 400f);
            return makeup.gameObject;
        });
    }

    /// <summary>
    /// The Princess's parts that the colouring steps paint, each masked to a disc: her Face at the
    /// head, and a WingsColoring part on her wings.
    /// </summary>
    public static void ColoringParts(Transform body, Transform wings)
    {
        Coloring<ColoringStepComponent, ColoringCanvas>("Face", body, 120f, new Vector3(0f, 250f)).ColoringCanvas.m_Renderer.material.SetTexture("_SrcTex", Brush(1f));
        Coloring<WingsColoringStepComponent, ColoringCanvas>("WingsColoring", wings, 400f).ColoringCanvas.m_Renderer.material.SetTexture("_SrcTex", Brush(1f));
    }

    /// <summary>A colouring step view with its listener, Next button and the tool's anchor at the bottom left.</summary>
    static T ColoringView<T>() where T : View
    {
        T view = StepView<T, ColoringStepListener>(typeof(T).Name);
        return Set(view, "m_ColoringToolAnchor", Make<Transform>("ToolAnchor", view.transform, new Vector3(-280f, -380f, -10f)));
    }

    /// <summary>The magic wand: a stick coloured as the pastille, and a bead (sparkle or plain) with a highlight.</summary>
    public static WandColoringTool Wand()
    {
        WandColoringTool wand = Make<WandColoringTool>("MagicWand");
        wand.m_ColorableObjects.Add(Quad(wand, "_Color"));
        BudgeSprite bead = Make<BudgeSprite>("Bead", wand.transform, new Vector3(0f, 40f));
        bead.m_Collection = new BudgeSpriteAtlasData { m_SpriteNames = { "Sparkle", "Plain" } };
        Quad(bead, "_HighlightColor");
        return Set(wand, "m_Bead", bead);
    }

    /// <summary>A pastille tile of the tray: its brush is round, of the given type and scale.</summary>
    static GameObject PastilleTile(string name, ColoringCanvas.eBrushType type, float scale)
    {
        return Set(Set(Set(Tile<ColoringStepScrollDataItem>(name), "m_BrushType", type), "m_BrushTexture", Brush(1f)), "m_BrushScale", scale).gameObject;
    }

    /// <summary>
    /// A colouring step component (m_ID = id, shown on start) holding its canvas: size world units
    /// square at the position, painted by 256 texels a side, masked by _SrcTex to its left half.
    /// </summary>
    public static TComponent Coloring<TComponent, TCanvas>(string id = "Face", Transform parent = null, float size = 256f, Vector3 position = default(Vector3)) where TComponent : ColoringStepComponent where TCanvas : ColoringCanvas
    {
        TComponent component = Make<TComponent>(id, parent, position);
        component.VisibleOnStart = true;
        TCanvas canvas = PaintCanvas<TCanvas>(component.transform);
        canvas.transform.localScale = new Vector3(size, size, 1f);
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
