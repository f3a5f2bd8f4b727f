using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The payoff: its view (the photo camera, the signature panel with its canvas, confirm button
    /// and big signature, the flash), the full view of the character that the photo is taken of (a
    /// second doll that the transition before it dresses as the first), the signing pen and the
    /// inks its tray lists.
    /// </summary>
    public static void Payoff()
    {
        Prefab("Prefabs/GameScene/SigningTools/Pen", () => Colorable<ColorableSelection>("Pen", null, "_Color").gameObject);
        foreach (var ink in new[] { ("Ink_Purple", ColoringCanvas.eBrushType.LINE), ("Ink_Gold", ColoringCanvas.eBrushType.GLITTER) })
            Prefab("Prefabs/GameScene/Tray/ScrollDataItem/" + ink.Item1, () => Set(Set(Tile<ColoringStepScrollDataItem>(ink.Item1), "m_BrushType", ink.Item2), "m_BrushTexture", Brush(1f)).gameObject);

        Prefab("Views/PayoffStepView", () =>
        {
            var view = StepView<PayoffStepView, StepListener>("PayoffStepView");
            view.m_PhotoCamera = Make<Camera>("PhotoCamera", view.transform, new Vector3(0f, 0f, -100f));
            view.m_PhotoCamera.orthographicSize = 512f;
            view.m_PhotoCamera.enabled = false;
            var signature = Make<SignatureController>("Signature", view.transform);
            signature.m_PhotoCamera = view.m_PhotoCamera;
            var canvas = PaintCanvas<ColoringCanvas>(signature.transform);
            canvas.transform.localPosition = new Vector3(0f, -900f, -23f);
            canvas.transform.localScale = new Vector3(640f, 200f, 1f);
            canvas.gameObject.SetActive(false);
            Set(signature, "m_ColoringCanvas", canvas);
            Set(signature, "m_ConfirmButton", Button<UIButton>("Confirm", signature.transform, new Vector3(0f, -230f, -30f)));
            signature.m_SignatureBig = Make<Transform>("SignatureBig", signature.transform, new Vector3(0f, -900f, -23f)).gameObject;
            Set(view, "m_SignatureController", signature);
            view.m_Flash = WhiteFlash(view.transform);
            return view.gameObject;
        });
    }
}
