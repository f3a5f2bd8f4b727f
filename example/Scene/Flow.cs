/*
 * Registers builders, by resource path, for the flow's own views: the pause strip and popup, the
 * choice popup, the message box, the selection step view and two transitions. Each popup comes
 * from Popup, which puts a full-screen touch blocker one unit behind the view. Its buttons come
 * from PopupButton, whose higher touch priority keeps the blocker from taking their taps. StepView
 * and Button are public, so other scene builders make their step views and buttons the same way.
 */
using UnityEngine;

public static partial class Scene
{
    /// <summary>The flow's own views: the pause strip and popup, the choice popup, the message box, the transitions.</summary>
    public static void Flow()
    {
        Prefab("Prefabs/GameScene/PauseButtonContainer", () =>
        {
            // The strip sits at the top left, at z -5, in front of views at z 0.
            var strip = Make<Transform>("PauseButtonContainer", null, new Vector3(-330f, 460f, -5f));
            Button<ActionUIButton>("PauseButton", strip, Vector3.zero).m_Action = "GO_TO_PAUSE_POPUP";
            return strip.gameObject;
        });

        Prefab("Views/PausePopupView", () =>
        {
            var view = Popup<PausePopupView>("PausePopupView", -25f);
            // A local z of -20 puts the panel in front of the popup's blocker, which sits at a
            // local z of +1.
            var panel = Make<PausePanel>("Panel", view.transform, new Vector3(0f, 0f, -20f));
            var slide = panel.gameObject.AddComponent<UIPanel>();
            slide.m_HiddenOffset = new Vector3(0f, 1000f, 0f);
            slide.m_HideOnStart = true;
            panel.m_PreviousButton = PopupButton<UIButton>("Previous", panel.transform, new Vector3(-200f, 0f, 0f));
            panel.m_HomeButton = PopupButton<UIButton>("Home", panel.transform, new Vector3(0f, 0f, 0f));
            panel.m_ResumeButton = PopupButton<UIButton>("Resume", panel.transform, new Vector3(200f, 0f, 0f));
            view.m_PausePanel = panel;
            view.m_VoiceOverButton = PopupButton<UIButton>("VoiceOver", panel.transform, new Vector3(0f, -200f, 0f));
            view.m_DisableVoiceOverSprite = Make<BudgeSprite>("VoiceOverOff", view.m_VoiceOverButton.transform);
            return view.gameObject;
        });

        Prefab("Views/MultipleChoicePopup", () =>
        {
            var view = Popup<MultipleChoicePopup>("MultipleChoicePopup", -25f);
            // The three choices are spaced 250 apart: Wings at -250, Cape at 0, NoWings at 250.
            float x = -250f;
            foreach (string choice in new[] { "Wings", "Cape", "NoWings" })
            {
                // Object names equal the ids, which lets Play.MultipleChoicePopup find Cape and
                // Wings through transform.Find.
                var button = PopupButton<MultipleChoiceUIButton>(choice, view.transform, new Vector3(x, 0f, -20f));
                Set(button, "m_Id", choice);
                Set(button, "m_CustomLock", Make<Transform>("Lock", button.transform).gameObject);
                // Each choice starts inactive.
                button.gameObject.SetActive(false);
                x += 250f;
            }
            return view.gameObject;
        });

        Prefab("Views/MessageBoxPopup", () =>
        {
            var box = Popup<MessageBoxPopup>("MessageBoxPopup", -30f);
            box.m_MessageText = Make<BoundedText>("Text", box.transform, new Vector3(0f, 80f, -1f));
            box.m_MessageText.gameObject.AddComponent<TextMesh>();
            box.m_OKButton = PopupButton<ActionUIButton>("OK", box.transform, new Vector3(-120f, -80f, -1f));
            var cancel = PopupButton<ActionUIButton>("Cancel", box.transform, new Vector3(120f, -80f, -1f));
            // Only Cancel gets an action here; OK's action is left unset.
            cancel.m_Action = "CANCEL";
            box.m_CancelButton = cancel;
            return box.gameObject;
        });

        Prefab("Views/SelectionStepView", () => StepView<SelectionStepView, SelectionStepListener>("SelectionStepView").gameObject);
        StepBanner();

        Prefab("Views/TransitionStepView", () => Transition<TransitionStepView>().gameObject);
        Prefab("Views/BottomTransitionStepView", () => Transition<BottomTransitionStepView>().gameObject);
    }

    /// <summary>A popup view at depth z, over what is behind it: a blocker behind its parts takes the touches they miss.</summary>
    static T Popup<T>(string name, float z) where T : View
    {
        var view = Make<T>(name, null, new Vector3(0f, 0f, z));
        // The blocker is 768 by 1024 and covers the whole screen, so a touch that misses every
        // button stops at the popup instead of reaching the view behind it.
        Box(Make<TouchBlocker>("Blocker", view.transform, new Vector3(0f, 0f, 1f)), 768f, 1024f);
        return view;
    }

    /// <summary>A popup's button, served before the popup's blocker.</summary>
    static T PopupButton<T>(string name, Transform parent, Vector3 position, float size = 120f) where T : UIButton
    {
        var button = Button<T>(name, parent, position, size);
        // Without Interface1, the full-screen blocker could take taps meant for the button.
        button.m_TouchPriority = TouchHandler.Priority.Interface1;
        return button;
    }

    /// <summary>A step view with its Next button at the bottom right, and its listener.</summary>
    public static TView StepView<TView, TListener>(string name) where TView : View where TListener : StepListener
    {
        var view = Make<TView>(name);
        // Play.Next finds this button by the field name m_NextButton and waits for it to be active
        // before tapping, so renaming the field leaves steps without a way forward.
        Set(view, "m_NextButton", Button<UIButton>("NextButton", view.transform, new Vector3(320f, -450f, -10f)));
        Make<TListener>("Listener", view.transform);
        Make<BannerViewComponent>("Banner", view.transform);
        return view;
    }

    /// <summary>A button: a quad, and a box collider of the given size.</summary>
    public static T Button<T>(string name, Transform parent, Vector3 position, float size = 120f) where T : ButtonComponent
    {
        var button = Make<T>(name, parent, position);
        Quad(button, "_Color");
        // The collider is square, size by size, 120 by default.
        Box(button, size, size);
        return button;
    }

    /// <summary>
    /// Builds a transition view of type T: a cross-fade controller and a white flash as children,
    /// stored in m_CrossFadeController and m_Flash.
    /// </summary>
    static T Transition<T>() where T : Component
    {
        var view = Make<T>(typeof(T).Name);
        Set(view, "m_CrossFadeController", Make<CrossFadeController>("CrossFade", view.transform));
        Set(view, "m_Flash", WhiteFlash(view.transform));
        return view;
    }

    /// <summary>A white flash over the whole view.</summary>
    static Flash WhiteFlash(Transform view)
    {
        // A z of -50 puts the flash in front of the view's other parts.
        var flash = Make<Flash>("Flash", view, new Vector3(0f, 0f, -50f));
        flash.m_FlashAsset = Quad(flash, "_Color");
        return flash;
    }
}
