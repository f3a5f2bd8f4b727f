using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Play
{
    /// <summary>The face: pink on the Makeup's face, then Next; the painting is written as a PNG.</summary>
    public static void ColoringStepView(ColoringStepView view)
    {
        Texture2D painting = (Texture2D)Paint(view, "Face_Pink").m_Renderer.material.mainTexture;
        string path = Path.Combine(AppContext.BaseDirectory, "Face.png");
        File.WriteAllBytes(path, painting.EncodeToPNG());
        Console.WriteLine("   painting: " + path);
        Next(view);
    }

    /// <summary>The wings: blue across them, then Next.</summary>
    public static void WingsColoringStepView(WingsColoringStepView view)
    {
        Paint(view, "Wings_Blue");
        Next(view);
    }

    /// <summary>Picks the colour in the tray and strokes across the step's canvas, on the step's character.</summary>
    static ColoringCanvas Paint(Component view, string colorId)
    {
        Player.Wait(0.5f);
        Player.Tap(Tile(view, colorId));
        Step step = StepManager.Instance.GetCurrentStep();
        var character = (CharacterBase)StepManager.Instance.LoadPersistentObject(step.StepObjects.Values.First(o => o.m_IsPrimaryView).m_Name);
        ColoringCanvas canvas = ((ColoringStepComponent)character.CharacterParts[step.ComponentType][0]).ColoringCanvas;
        Vector3 centre = canvas.transform.position, reach = canvas.m_Renderer.bounds.extents * 0.9f;
        Player.Drag(centre - reach, centre + reach);
        Player.Wait(1f);
        return canvas;
    }
}
