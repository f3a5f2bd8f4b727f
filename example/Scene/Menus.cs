using UnityEngine;

public static partial class Scene
{
    /// <summary>The menus' views: intro, welcome screen, parents' settings, rate this app, the parents' page and the message box.</summary>
    public static void Menus()
    {
        // The intro view has no parts, only its component.
        Prefab("Views/IntroView", () => new GameObject("IntroView", typeof(IntroView)));

        Prefab("Views/BudgeWelcomeScreenView", () =>
        {
            var view = Make<BudgeWelcomeScreenView>("BudgeWelcomeScreenView");
            // At size 50, UnlockAll has a smaller box than the default 120 of Play.
            view.m_UnlockAllButton = Button<UIButton>("UnlockAll", view.transform, new Vector3(0f, -300f), 50f);
            Button<ActionUIButton>("Play", view.transform, new Vector3(0f, -100f)).m_Action = "GO_TO_INTRO";
            return view.gameObject;
        });

        Prefab("Views/SettingsView", () =>
        {
            var view = Popup<SettingsView>("SettingsView", -15f);
            view.m_RestorePurchasesButton = PopupButton<UIButton>("RestorePurchases", view.transform, new Vector3(-250f, 400f), 50f);
            view.m_FAQButton = PopupButton<UIButton>("FAQ", view.transform, new Vector3(-250f, 300f), 50f);
            view.m_CreditsButton = PopupButton<UIButton>("Credits", view.transform, new Vector3(-250f, 200f), 50f);
            view.m_RateAppButton = PopupButton<UIButton>("RateApp", view.transform, new Vector3(-250f, 100f), 50f);
            view.m_VersionText = Make<TextMesh>("Version", view.transform, new Vector3(0f, -450f, 0f));
            // One toggle per audio type, at y = 400 - 100 * value. A type worth 2 sits at y 200.
            foreach (AudioToggleSetting.eSettingsAudioTypes type in System.Enum.GetValues(typeof(AudioToggleSetting.eSettingsAudioTypes)))
                PopupButton<UIToggleButton>(type.ToString(), view.transform, new Vector3(250f, 400f - 100f * (int)type), 50f).gameObject.AddComponent<AudioToggleSetting>().m_AudioType = type;
            PopupButton<ActionUIButton>("Close", view.transform, new Vector3(300f, 480f), 50f);
            return view.gameObject;
        });

        Prefab("Views/RateThisAppView", () =>
        {
            var view = Popup<RateThisAppView>("RateThisAppView", -25f);
            string[] names = { "Rate", "EmailUs", "NeverRate", "Close" };
            // Ids 0 to 2 go to Rate, EmailUs and NeverRate at y -100, -200 and -300. Close gets id
            // 3 and is placed apart, at the left.
            for (int id = 0; id < 3; id++)
                PopupButton<UIButton>(names[id], view.transform, new Vector3(0f, -100f * (id + 1)), 50f).m_UIButtonID = id;
            PopupButton<ActionUIButton>(names[3], view.transform, new Vector3(-300f, 0f), 50f).m_UIButtonID = 3;
            return view.gameObject;
        });

        Prefab("Views/ParentPageView", () =>
        {
            var view = Popup<ParentPageView>("ParentPageView", -40f);
            Transform keypad = Make<Transform>("Keypad", view.transform);
            view.m_Keypad = keypad.gameObject;
            view.m_Question = Make<TextMesh>("Question", keypad, new Vector3(0f, -300f, 0f));
            view.m_Digits = new UIButton[10];
            // x = -270 + 60 * digit puts 0 at -270 and 9 at 270. The array index equals the digit
            // shown.
            for (int digit = 0; digit < 10; digit++)
                view.m_Digits[digit] = PopupButton<UIButton>(digit.ToString(), keypad.transform, new Vector3(-270f + 60f * digit, -400f), 50f);
            view.m_Page = Make<TextMesh>("Page", view.transform);
            // The page starts hidden while the keypad shows.
            view.m_Page.gameObject.SetActive(false);
            PopupButton<ActionUIButton>("Close", view.transform, new Vector3(-300f, -480f), 50f);
            return view.gameObject;
        });
    }

    /// <summary>The banner that the Standard flow's dress step names; it waits above the screen until shown.</summary>
    static void StepBanner()
    {
        Prefab("Prefabs/GameScene/Banner/UnicornPackBanner", () =>
        {
            var banner = Make<BannerController>("UnicornPackBanner", null, new Vector3(0f, 440f, -5f));
            banner.m_UIPanel = banner.gameObject.AddComponent<UIPanel>();
            // The banner starts hidden, 200 units above its place at y 440.
            banner.m_UIPanel.m_HideOnStart = true;
            banner.m_UIPanel.m_HiddenOffset = new Vector3(0f, 200f, 0f);
            banner.m_BannerButton = Button<UIButton>("Button", banner.transform, new Vector3(0f, 0f), 50f);
            return banner.gameObject;
        });
    }

    /// <summary>
    /// A side panel closed at the left edge, its open button sticking out, and its touch blocker, off
    /// until a move, over the screen behind it.
    /// </summary>
    public static SidePanel SidePanel()
    {
        // The starting position equals m_ClosedPosition. The open position is 250 units to the
        // right.
        var panel = Make<SidePanel>("SidePanel", null, new Vector3(-484f, 0f, -10f));
        panel.m_ClosedPosition = new Vector2(-484f, 0f);
        panel.m_OpenedPosition = new Vector2(-234f, 0f);
        panel.m_OpenButton = Button<UIButton>("OpenButton", panel.transform, new Vector3(150f, 0f), 50f);
        // The touch blocker has no parent, so it stays over the screen when the panel moves. It
        // sits at z -5, behind the panel at -10.
        panel.m_TouchBlocker = Make<UIButton>("TouchBlocker", null, new Vector3(0f, 0f, -5f));
        Box(panel.m_TouchBlocker, 768f, 1024f);
        panel.m_TouchBlocker.gameObject.SetActive(false);
        // The open button and the blocker are the panel's subjects.
        panel.m_SubjectsList.Add(panel.m_OpenButton);
        panel.m_SubjectsList.Add(panel.m_TouchBlocker);
        return panel;
    }
}
