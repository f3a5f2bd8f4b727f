/*
 * Builds the prefabs for the bottom, gem and wings selection step views, the wings payoff view,
 * the bottom colour wheel and the selection effect. Each prefab is keyed by its Resources path and
 * paired with a function that returns its built GameObject.
 */
using UnityEngine;

public static partial class Scene
{
    /// <summary>The bottom, gem, wings and wings payoff step views, the tail colour wheel and the selection effect.</summary>
    public static void Selection()
    {
        // The three step views below differ only in their view and listener types and their object
        // name.
        Prefab("Views/BottomSelectionStepView", () => StepView<BottomSelectionStepView, BottomSelectionStepListener>("BottomSelectionStepView").gameObject);
        Prefab("Views/GemSelectionStepView", () => StepView<GemSelectionStepView, GemSelectionStepListener>("GemSelectionStepView").gameObject);
        Prefab("Views/WingsSelectionStepView", () => StepView<WingsSelectionStepView, WingSelectionStepListener>("WingsSelectionStepView").gameObject);
        Prefab("Views/WingsPayoffView", () =>
        {
            var view = StepView<WingsPayoffView, WingsPayoffStepListener>("WingsPayoffView");
            // The payoff view gets one particle system, "Sparkles", as a child of the view.
            view.m_VFXs = new[] { Make<ParticleSystem>("Sparkles", view.transform) };
            return view.gameObject;
        });
        // Same layout as the tray colour wheel, but built with a BottomWheelController.
        Prefab("Prefabs/GameScene/Tray/BottomWheel", ColorWheel<BottomWheelController>);
        // The path is the constant on SelectionStepView, so this builder and its users share one
        // key.
        Prefab(SelectionStepView.SELECTION_VFX_PREFAB_PATH, () => Clips(Make<Transform>("MagicTwirl"), "Twirl").gameObject);
    }
}
