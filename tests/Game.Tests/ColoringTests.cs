/*
 * Drives colouring through the same entry points a player uses. Each test rebuilds the game scene,
 * then either builds a single colouring step with its canvas or walks the standard flow to a
 * colouring view. It paints with simulated drags and taps and reads texels back from the canvas
 * texture. Pastilles are picked by handing a built pastille to the step, which is expected to pass
 * the colour, brush type and brush texture on to its canvas. Most tests end by asserting that no
 * exception reached the host during the frames they ran, so an error raised inside a frame still
 * fails the test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Colouring: canvases painted through the touch layer, brushes, masks, hints, tools, copies, and the colouring steps' views.</summary>
public class ColoringTests
{
    /// <summary>
    /// Runs before every test, so each one starts from a freshly built game scene rather than
    /// whatever the last test left in the shared engine state.
    /// </summary>
    public ColoringTests()
    {
        Scene.Game();
    }

    /// <summary>A line through the middle row of a canvas at the origin, from texel 28 to texel 228.</summary>
    static void Stroke(float y = 0f)
    {
        Player.Drag(new Vector3(-100f, y, 0f), new Vector3(100f, y, 0f));
    }

    /// <summary>
    /// Reads the canvas's painted texture straight from its renderer's main texture. The default
    /// row 128 is the one Stroke crosses at y = 0, and each world unit off the middle moves one
    /// texel row, so Stroke(-50) paints row 78.
    /// </summary>
    static Color Texel(TouchableCanvas canvas, int x, int y = 128)
    {
        return ((Texture2D)canvas.m_Renderer.material.mainTexture).GetPixel(x, y);
    }

    /// <summary>
    /// Compares with the colour's own equality operator rather than Assert.Equal and puts both
    /// colours in the failure message.
    /// </summary>
    static void Same(Color expected, Color actual)
    {
        Assert.True(expected == actual, expected + " != " + actual);
    }

    /// <summary>
    /// Builds a plain face step and runs one frame so its components start. Only then does it
    /// activate the canvas, so activation comes after the components' first frame.
    /// </summary>
    static ColoringStepComponent Face()
    {
        ColoringStepComponent face = Scene.Coloring<ColoringStepComponent, ColoringCanvas>();
        Host.Frame();
        face.ActivateCanvas();
        return face;
    }

    /// <summary>
    /// The grey value sets the brush texture built for the pastille; the glitter test uses it to
    /// choose between the outline look and the highlight look.
    /// </summary>
    static void Pick(ColoringStepComponent component, Color color, ColoringCanvas.eBrushType type, float grey = 1f)
    {
        component.OnPastilleChanged(Scene.Pastille(color, type, Scene.Brush(grey)));
    }

    [Fact]
    public void AStrokePaintsTheBrushColourInsideTheMaskAndTellsTheTouchStatesOnceEnabled()
    {
        ColoringStepComponent face = Face();
        var heard = new Heard();
        face.ColoringCanvas.RegisterObserver(heard);
        Pick(face, Color.red, ColoringCanvas.eBrushType.LINE);
        // With the canvas disabled, a full stroke must leave both the observer list and texel 60
        // untouched.
        face.DisableCanvas();
        Stroke();
        Assert.Empty(heard);
        Assert.Equal(0f, Texel(face.ColoringCanvas, 60).a);

        face.ActivateCanvas();
        Stroke();

        // Texel 60 lies on the stroke inside the mask. Texel 200 also lies on the stroke but
        // outside the mask, and (60, 200) is inside the mask but off the stroked row, so both stay
        // transparent.
        Same(Color.red, Texel(face.ColoringCanvas, 60));
        Assert.Equal(0f, Texel(face.ColoringCanvas, 200).a);
        Assert.Equal(0f, Texel(face.ColoringCanvas, 60, 200).a);
        Assert.Equal(TouchableComponent.TouchableComponentState.TouchBegan, heard[0]);
        Assert.Equal(TouchableComponent.TouchableComponentState.TouchMoved, heard[1]);
        // The last notification is read as a canvas event rather than a touch state, so the same
        // observer list carries both enums, and PAINT_END comes after the touch states.
        Assert.Equal(TouchableCanvas.eColoringCanvasEvents.PAINT_END, (TouchableCanvas.eColoringCanvasEvents)heard[heard.Count - 1]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheEraserLowersThePaintsAlpha()
    {
        ColoringStepComponent face = Face();
        Pick(face, Color.red, ColoringCanvas.eBrushType.LINE);
        Stroke();

        // The eraser over the red line is expected to bring the alpha back to zero, whatever
        // colour the eraser pastille carries.
        Pick(face, Color.blue, ColoringCanvas.eBrushType.ERASER);
        Stroke();

        Assert.Equal(0f, Texel(face.ColoringCanvas, 60).a);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GlitterPaintsItsOutlineBaseAndHighlightByTheBrushsGrey()
    {
        ColoringStepComponent face = Face();
        // A grey of 0 on the row 50 below the middle gives the outline, expected as red darkened
        // by 0.3 at row 78. A grey of 0.75 on the middle row gives the highlight, expected as (1,
        // 0.5, 0.5).
        Pick(face, Color.red, ColoringCanvas.eBrushType.GLITTER, 0f);
        Stroke(-50f);
        Pick(face, Color.red, ColoringCanvas.eBrushType.GLITTER, 0.75f);
        Stroke();

        Same(Color.red.Darken(0.3f), Texel(face.ColoringCanvas, 60, 78));
        Same(new Color(1f, 0.5f, 0.5f), Texel(face.ColoringCanvas, 60));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheLipsHintShowsThePaintedTexture()
    {
        ColoringStepComponent lips = Scene.Coloring<ColoringStepComponent, LipsColoringCanvas>("Lips");
        // The hint quad exposes a _MainTex slot. It is set into the private m_HintRenderer field
        // before the first frame, so it is in place when the canvas starts.
        Renderer hint = Scene.Quad(Scene.Make<Transform>("LipsHint"), "_MainTex");
        Scene.Set(lips.ColoringCanvas, "m_HintRenderer", hint);
        Host.Frame();
        Pick(lips, Color.red, ColoringCanvas.eBrushType.LINE);

        Stroke();

        // Assert.Same rather than equality: the hint must show the very texture being painted, not
        // a copy of it.
        Assert.Same(lips.ColoringCanvas.m_Renderer.material.mainTexture, hint.material.mainTexture);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CopyingAPaintingSharesItsTexturesAndTheOverlayMaskFollows()
    {
        ColoringStepComponent source = Scene.Coloring<ColoringStepComponent, ColoringCanvas>();
        ColoringStepComponent target = Scene.Coloring<ColoringStepComponent, ColoringOverlayCanvas>("Copy");
        // The copy sits 300 units above the source, clear of the source's canvas, so Stroke(340)
        // later lands 40 units above the copy's middle.
        target.transform.position = new Vector3(0f, 300f, 0f);
        var overlay = (ColoringOverlayCanvas)target.ColoringCanvas;
        overlay.m_Overlay = Scene.Quad(Scene.Make<Transform>("Overlay"), "_MainTex", "_MaskTex");
        Host.Frame();
        // Before any copy, the overlay's _MaskTex already points at the overlay canvas's own
        // painting.
        Assert.Same(overlay.m_Renderer.material.mainTexture, overlay.m_Overlay.material.GetTexture("_MaskTex"));
        Pick(source, Color.red, ColoringCanvas.eBrushType.LINE);
        Stroke();

        // After Copy, the target is expected to paint into the source's texture. The blue stroke
        // 40 units above the target's middle shows up in the source at row 128 + 40 = 168, while
        // the red line at row 128 stays.
        target.Copy(source);
        target.ActivateCanvas();
        Pick(target, Color.blue, ColoringCanvas.eBrushType.LINE);
        Stroke(340f);

        Texture painting = source.ColoringCanvas.m_Renderer.material.mainTexture;
        Assert.Same(painting, overlay.m_Renderer.material.mainTexture);
        Assert.Same(painting, overlay.m_Overlay.material.GetTexture("_MaskTex"));
        Assert.Same(source.ColoringCanvas.m_Renderer.material.GetTexture("_SrcTex"), overlay.m_Renderer.material.GetTexture("_SrcTex"));
        Same(Color.red, Texel(source.ColoringCanvas, 60));
        Same(Color.blue, Texel(source.ColoringCanvas, 60, 168));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AWheelItemSwapsTheMaskOfCanvasAndHint()
    {
        // The mask step starts with the canvas's first _SrcTex, kept as half. In the first test
        // that mask leaves texel 200 unpainted.
        MaskColoringStepComponent face = Scene.Coloring<MaskColoringStepComponent, ColoringCanvas>();
        face.m_MaskHint = Scene.Hint<ColoringCanvasHint>(face.transform);
        Host.Frame();
        face.ActivateCanvas();
        Material material = face.ColoringCanvas.m_Renderer.material;
        Texture half = material.GetTexture("_SrcTex");

        // A selected object with no WheelDataItem must leave the mask as it is.
        face.OnItemSelected(new GameObject("NoWheelData"));
        Assert.Same(half, material.GetTexture("_SrcTex"));
        WheelDataItem item = Scene.Make<WheelDataItem>("Wheel");
        item.m_ItemId = "Lips_02";
        face.OnItemSelected(item.gameObject);
        Pick(face, Color.red, ColoringCanvas.eBrushType.LINE);
        Stroke();

        // The item id names the new mask, and the hint shows that same texture. Texel 200, outside
        // the first mask, now takes paint.
        Assert.Equal("Lips_02", material.GetTexture("_SrcTex").name);
        Assert.Same(material.GetTexture("_SrcTex"), face.m_MaskHint.renderer.material.mainTexture);
        Same(Color.red, Texel(face.ColoringCanvas, 200));
        Assert.Empty(Host.Exceptions);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    [Fact]
    public void TheHintPulsesUntilTheCanvasIsDisabledAndTheHairHintStopsAfterItsRotations()
    {
        ColoringStepComponent face = Scene.Coloring<ColoringStepComponent, ColoringCanvas>();
        face.m_MaskHint = Scene.Hint<ColoringCanvasHint>(face.transform);
        // The hair hint is built with no parent and is started by hand once the canvas is active.
        HairColoringHint hair = Scene.Hint<HairColoringHint>(null);
        Host.Frame();
        // Before activation the mask hint is fully transparent.
        Assert.Equal(0f, face.m_MaskHint.renderer.material.color.a);

        face.ActivateCanvas();
        hair.StartHint();
        Frames(15);
        // The expected alpha climbs about halfway in 15 frames and nears full at 30. After 110
        // more frames the mask hint must still be visible, while the hair hint has finished its
        // rotations and gone back to transparent.
        Assert.InRange(face.m_MaskHint.renderer.material.color.a, 0.45f, 0.55f);
        Frames(15);
        Assert.InRange(face.m_MaskHint.renderer.material.color.a, 0.9f, 1f);
        Frames(110);
        Assert.InRange(face.m_MaskHint.renderer.material.color.a, 0.1f, 1f);
        Assert.Equal(0f, hair.renderer.material.color.a);

        // Disabling the canvas must bring the hint back to alpha 0 within 15 frames.
        face.DisableCanvas();
        Frames(15);
        Assert.Equal(0f, face.m_MaskHint.renderer.material.color.a);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheGlitterCanvasBlendsItsOwnBrushForGlitterAndErasesOtherwise()
    {
        GlitterCanvas canvas = Scene.PaintCanvas<GlitterCanvas>();
        // The eraser brush texture is assigned before the first frame and BrushColor after it. The
        // green read back at texel 200 shows the glitter canvas keeps its own colour rather than
        // the pastille's red.
        canvas.m_EraserTexture = Scene.Brush(0.5f);
        Host.Frame();
        canvas.BrushColor = Color.green;

        canvas.OnPastilleChanged(Scene.Pastille(Color.red, ColoringCanvas.eBrushType.GLITTER, Scene.Brush(1f)));
        Stroke();
        Same(Color.green, Texel(canvas, 200));
        canvas.EnableEraser(true);
        Stroke();
        Assert.Equal(0f, Texel(canvas, 200).a);
        // Turned off, the eraser gives the pastille's brush back.
        canvas.EnableEraser(false);
        Stroke();
        Same(Color.green, Texel(canvas, 200));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheWandTakesThePastillesColourAndBead()
    {
        // The wand comes with a BudgeSprite bead among its children. Its renderer is kept before
        // the calls, so the same material is checked each time.
        WandColoringTool wand = Scene.Wand();
        BudgeSprite bead = wand.GetComponentInChildren<BudgeSprite>();
        Renderer beadRenderer = bead.renderer;

        // A null brush texture is enough for the wand. A line pastille gives the Plain bead with a
        // highlight 0.3 lighter than the colour, and glitter gives the Sparkle bead with a white
        // highlight.
        wand.SetToolProperties(Scene.Pastille(Color.red, ColoringCanvas.eBrushType.LINE, null));
        Same(Color.red, wand.m_ColorableObjects[0].material.color);
        Assert.Equal("Plain", bead.m_SpriteName);
        Same(Color.red.Lighten(0.3f), beadRenderer.material.GetColor("_HighlightColor"));

        wand.SetToolProperties(Scene.Pastille(Color.red, ColoringCanvas.eBrushType.GLITTER, null));
        Assert.Equal("Sparkle", bead.m_SpriteName);
        Same(Color.white, beadRenderer.material.GetColor("_HighlightColor"));
    }

    [Fact]
    public void BrushParticlesFollowTheColouredObjectAndEmitWhileItIsActive()
    {
        Transform top = Scene.Make<Transform>("Top");
        // Source is a child of Top and Sparkles a child of Source, and Top is named as the topmost
        // parent.
        Transform source = Scene.Make<Transform>("Source", top);
        BrushParticleSystem sparkles = Scene.Make<BrushParticleSystem>("Sparkles", source);
        ParticleSystem particles = sparkles.gameObject.AddComponent<ParticleSystem>();
        sparkles.m_TopMostParent = top;
        Host.Frame();

        // The source is moved with a z of 5 and then deactivated. One frame later the sparkles are
        // expected under Top, with the source's x and y but z set to 0, and emission stopped.
        source.position = new Vector3(10f, 20f, 5f);
        source.gameObject.SetActive(false);
        Host.Frame();

        Assert.Same(top, sparkles.transform.parent);
        Assert.Equal(new Vector3(10f, 20f, 0f), sparkles.transform.position);
        Assert.False(particles.enableEmission);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>The standard flow walked to the named step, its view opened: the tail and the wings chosen.</summary>
    static T Reach<T>(string stepName) where T : View
    {
        // The card fixes the character type and the wings. The second dictionary goes to the walk
        // as the selections that the steps' requirements are checked against.
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", "STANDARD" }, { "WingsOnCharacter", "Wings_01" } });
        return Walk.To<T>(stepName, new Dictionary<string, object> { { "Bottom", new List<string> { "MermaidTail" } }, { "Mode", "Wings" } });
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Allows 0.01 world units of error, since positions reached through parents and screen
        // conversion are rarely exact.
        Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
    }

    static void Touch(TouchPhase phase, Vector3 world)
    {
        // Sends touch id 0 at the world point converted to screen space, then runs one frame so
        // the touch is handled before the next call.
        Host.Touch(0, phase, Player.ToScreen(world));
        Host.Frame();
    }

    [Fact]
    public void APastilleOrTheEraserTappedInTheTrayGoesToTheWandAndTheCanvasAfterTheMakeupIntro()
    {
        var view = Reach<ColoringStepView>("Coloring");
        // Reaching the colouring step is expected to play the makeup intro voice-over.
        Assert.Equal("RalvovikFF_InGame_MakeupIntro", Seen.Voice());
        // The canvas painted here is the one under the Makeup part of the Face step.
        ColoringCanvas canvas = Play.Parts<ColoringStepComponent>("Face", "Makeup")[0].ColoringCanvas;

        Player.Tap(Play.Tile(view, "Face_Blue"));
        // In 8-bit channels the tile colour is (70, 130, 255); the wand's first colourable object
        // and the canvas brush must both take it.
        Color blue = new Color(70f / 255f, 130f / 255f, 1f);
        Same(blue, view.GetComponentInChildren<WandColoringTool>().m_ColorableObjects[0].material.color);
        Same(blue, canvas.BrushColor);
        Player.Tap(Play.Tile(view, "Eraser"));
        Assert.Equal(ColoringCanvas.eBrushType.ERASER, canvas.BrushType);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheWandFollowsTheStrokeWithItsSoundThenGoesBackAndTheColourTicksTheAchievement()
    {
        var view = Reach<ColoringStepView>("Coloring");
        Player.Tap(Play.Tile(view, "Face_Pink"));
        Transform wand = view.GetComponentInChildren<ColoringTool>().transform;

        // A began touch and a moved touch are sent in separate frames. Mid-stroke the wand is
        // expected at the touch point but at z -10, with a clip ending in Loop_Start playing.
        Touch(TouchPhase.Began, new Vector3(-50f, 0f, 0f));
        Touch(TouchPhase.Moved, new Vector3(50f, 20f, 0f));
        Near(new Vector3(50f, 20f, -10f), wand.position);
        Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name.EndsWith("Loop_Start"));
        Touch(TouchPhase.Ended, new Vector3(50f, 20f, 0f));
        // After release, 1.1 seconds are waited so the wand can travel back to the ToolAnchor and
        // the colouring sounds can stop. The stroke is then expected to have counted Face_Pink
        // once and ticked its achievement requirement.
        Player.Wait(1.1f);

        Near(view.transform.Find("ToolAnchor").position, wand.position);
        Assert.DoesNotContain(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name.Contains("Colouring"));
        Assert.Equal(1f, StepManager.Instance.GetCurrentStep().AddedItems["Face_Pink"]);
        Assert.True(StepManager.Instance.GameFlow.CurrentAchievement.Requirements.Single(r => r.Item == "Face_Pink").IsCompleted);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheFaceStepPaintsThePrincesssFaceThroughTheMakeupItCopiesAndThenUnloads()
    {
        var view = Reach<ColoringStepView>("Coloring");
        ColoringCanvas princess = Play.Parts<ColoringStepComponent>("Face")[0].ColoringCanvas;
        ColoringCanvas makeup = Play.Parts<ColoringStepComponent>("Face", "Makeup")[0].ColoringCanvas;
        Texture painting = princess.m_Renderer.material.mainTexture;
        // Before any stroke, the makeup canvas already paints into the princess's texture and
        // shares its _SrcTex mask.
        Assert.Same(painting, makeup.m_Renderer.material.mainTexture);
        Assert.Same(princess.m_Renderer.material.GetTexture("_SrcTex"), makeup.m_Renderer.material.GetTexture("_SrcTex"));
        Player.Tap(Play.Tile(view, "Face_Pink"));
        Stroke();

        // Next is followed by a frame, and the makeup canvas is then expected to compare equal to
        // null through the engine's overloaded equality for destroyed objects.
        Play.Next(view);
        Host.Frame();

        Assert.True(makeup == null);
        Assert.Same(painting, princess.m_Renderer.material.mainTexture);
        // Texel 128 of the princess keeps the pink, (255, 105, 180) in 8-bit channels, after the
        // makeup canvas is gone.
        Same(new Color(1f, 105f / 255f, 180f / 255f), Texel(princess, 128));
        Assert.Equal("WingsSelection", StepManager.Instance.GetCurrentStep().StepName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheWingsStepFoldsTheWingsPlaysTheColouringIntroAndItsNextStopsThePainting()
    {
        var view = Reach<WingsColoringStepView>("WingsColoring");
        WingsItem wings = StepManager.Instance.LoadPersistentObject("Princess").GetComponentInChildren<WingsItem>();
        Assert.Equal("RalvovikFF_InGame_ColouringIntro", Seen.Voice());
        // Half a second in, the left wing is expected at local x 0 and the right wing at a local x
        // scale of 1.
        Player.Wait(0.5f);
        Assert.Equal(0f, wings.m_LeftWing.transform.localPosition.x);
        Assert.Equal(1f, wings.m_RightWing.transform.localScale.x);

        Player.Tap(Play.Tile(view, "Wings_Blue"));
        Play.Next(view);
        // After Next the painting is expected to stop: a drag at y 100 leaves texel 128 of the
        // wings canvas transparent.
        ColoringCanvas canvas = Play.Parts<ColoringStepComponent>("WingsColoring")[0].ColoringCanvas;
        Player.Drag(new Vector3(-100f, 100f, 0f), new Vector3(100f, 100f, 0f));
        Assert.Equal(0f, Texel(canvas, 128).a);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WithTheSuperheroPackTheWingsStepPlaysTheCapeIntro()
    {
        // Marks the pack as bought before the flow loads, which is expected to switch the intro
        // voice-over.
        InAppStore.Instance.CompletePurchaseForTest("SuperheroPack");
        Reach<WingsColoringStepView>("WingsColoring");
        Assert.Equal("RalvovikFF_InGame_CapeIntro", Seen.Voice());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AStrokeBeforeAnyColourPaintsAndRecordsNothing()
    {
        Reach<ColoringStepView>("Coloring");
        // No tile has been tapped, so the stroke must leave the makeup canvas clear and add no
        // item to the step.
        Stroke();
        Player.Wait(0.5f);
        Assert.Equal(0f, Texel(Play.Parts<ColoringStepComponent>("Face", "Makeup")[0].ColoringCanvas, 128).a);
        Assert.Empty(StepManager.Instance.GetCurrentStep().AddedItems);
        Assert.Empty(Host.Exceptions);
    }
}
