/*
 * Tests of the menus and small controls, each starting from a fresh scene. Open triggers an
 * action, runs one frame and fetches the view through Seen.Current. Gate.Answer answers the age
 * gate with a right or wrong answer. Several tests capture console output to check lines logged by
 * the store banner. The covered parts are the welcome screen and intro, settings audio and
 * restore, rate this app, the age gate's hand-back, the label input, a step's banner and the side
 * panel.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The menus: intro, welcome screen, parents' settings, rate this app, the age gate, the label input, the step banner and the side panel.</summary>
public class MenuTests
{
    public MenuTests()
    {
        Scene.Game();
    }

    static T Open<T>(string action) where T : View
    {
        FlowManager.Instance.TriggerAction(action);
        Host.Frame();
        return Seen.Current<T>();
    }

    [Fact]
    public void PlayOnTheWelcomeScreenGoesThroughTheIntroMovieToCharacterSelection()
    {
        // Play on the welcome screen shows the intro view first.
        Player.Tap(Open<BudgeWelcomeScreenView>("GO_TO_WELCOME_SCREEN").transform.Find("Play"));
        Seen.Current<IntroView>();

        // Waits, with a limit of 5, for a view whose name starts with CharacterSelection.
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView.name.StartsWith("CharacterSelection"), 5));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UnlockAllAsksTheStoreAndOnlyAPurchaseShowsTheMessageBoxWhoseCloseGoesToTheMainMenu()
    {
        var welcome = Open<BudgeWelcomeScreenView>("GO_TO_WELCOME_SCREEN");
        Player.Tap(welcome.m_UnlockAllButton);
        // The tap only asks the store: nothing is unlocked and the welcome screen stays current
        // until the purchase completes.
        Assert.False(InAppStore.Instance.IsProductUnlocked("3PackBundle"));
        Assert.Same(welcome, FlowManager.Instance.CurrentView);

        InAppStore.Instance.CompletePurchaseForTest("3PackBundle");
        var box = Seen.Current<MessageBoxPopup>();
        Assert.StartsWith("Thank you!", box.m_MessageText.GetComponent<TextMesh>().text);

        Player.Tap(box.m_OKButton);
        Host.Frame();
        Assert.StartsWith("CharacterSelection", FlowManager.Instance.CurrentView.name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheHubsParentsButtonOpensTheSettingsWhoseAudioTogglesAreSavedAndReadBackAndTheVoiceOverPlayerReadsTheVOOne()
    {
        Player.Tap(Open<CharacterSelectionView>("GO_TO_CHARACTER_SELECTION").transform.Find("Parents"));
        AudioToggleSetting[] toggles = Seen.Current<SettingsView>().GetComponentsInChildren<AudioToggleSetting>();
        // Tapping each audio toggle once turns music, sound effects and voice-over all off.
        foreach (AudioToggleSetting toggle in toggles)
            Player.Tap(toggle);

        Assert.False(SaveManager.Instance.IsMusicOn || SaveManager.Instance.IsSFXOn || SaveManager.Instance.IsVOSFXOn);
        Assert.All(toggles, toggle => Assert.False(toggle.GetComponent<UIToggleButton>().m_IsToggled));
        VOController.Instance.PlayVO(new VOController.sVOInfo("Hello", false, true));
        // With voice-over off, PlayVO plays nothing.
        Assert.False(AudioManager.Instance.IsVOSFXPlaying());

        // The toggles are indexed by eSettingsAudioTypes, so the VO value picks the voice-over
        // toggle to turn back on.
        Player.Tap(toggles[(int)AudioToggleSetting.eSettingsAudioTypes.VO]);
        VOController.Instance.PlayVO(new VOController.sVOInfo("Hello", false, true));
        Assert.True(AudioManager.Instance.IsVOSFXPlaying());

        // The next start reads the settings back.
        Object.DestroyImmediate(AudioManager.Instance.gameObject);
        // The rebuilt AudioManager reads back music and sound effects muted and voice-over on,
        // matching the taps above.
        Assert.True(AudioManager.Instance.IsMusicMuted && AudioManager.Instance.IsSFXMuted && AudioManager.Instance.IsVOEnabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RestoreIsRefusedWhenPurchasesAreRestrictedAndTheCreditsShowBehindTheGate()
    {
        var settings = Open<SettingsView>("GO_TO_SETTINGS");
        Player.Tap(settings.m_RestorePurchasesButton);
        // Without the restriction, restore leaves the settings view current.
        Assert.Same(settings, FlowManager.Instance.CurrentView);

        InAppStore.Instance.PurchaseRestrictedOnDevice = true;
        Player.Tap(settings.m_RestorePurchasesButton);
        Player.Tap(Seen.Current<MessageBoxPopup>().m_OKButton);

        Player.Tap(settings.m_CreditsButton);
        ParentPageView page = Seen.Current<ParentPageView>();
        Gate.Answer(true);
        // The right answer hides the keypad and shows the credits text.
        Assert.False(page.m_Keypad.activeSelf);
        Assert.Equal("Made by the game's team.", page.m_Page.text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RateThisAppsButtonsActOnlyBehindTheAgeGate()
    {
        var settings = Open<SettingsView>("GO_TO_SETTINGS");
        Player.Tap(settings.m_RateAppButton);
        var rate = Seen.Current<RateThisAppView>();
        Player.Tap(rate.GetComponentsInChildren<UIButton>()[0]);
        Gate.Answer(true);
        // Rating through the first button stores 1 under ANSWERED_KEY. Load's 0 default means the
        // key was never written.
        Assert.Equal(1, SaveManager.Instance.Load(RateThisAppManager.ANSWERED_KEY, 0));
        // Back from the store's rating page.
        rate.SendMessage("OnApplicationPause", false);
        Host.Frame();
        Assert.Same(settings, FlowManager.Instance.CurrentView);

        Player.Tap(settings.m_RateAppButton);
        // The second button also goes through the gate and returns to the settings.
        Player.Tap(Seen.Current<RateThisAppView>().GetComponentsInChildren<UIButton>()[1]);
        Gate.Answer(true);
        Assert.Same(settings, FlowManager.Instance.CurrentView);

        Player.Tap(settings.m_RateAppButton);
        // The third button needs no gate and returns straight to the settings.
        Player.Tap(Seen.Current<RateThisAppView>().GetComponentsInChildren<UIButton>()[2]);
        Assert.Same(settings, FlowManager.Instance.CurrentView);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheAgeGateHandsBackItsParameterOnlyForTheRightAnswer()
    {
        Open<BudgeWelcomeScreenView>("GO_TO_WELCOME_SCREEN");
        int passed = 0;
        // The gate hands the AgeGateSuccess stored under PARAMETER back by invoking it, so the
        // counter shows whether it ran.
        var parameters = new Dictionary<string, object> { { "PARAMETER", new BudgeWelcomeScreenView.AgeGateSuccess(() => passed++) } };

        // Each of the first two runs gets its own copy of the dictionary, and the last run gets
        // the original.
        FlowManager.Instance.TriggerAction("GO_TO_RATE_VERIFICATION", new Dictionary<string, object>(parameters));
        Gate.Answer(false);
        FlowManager.Instance.TriggerAction("GO_TO_RATE_VERIFICATION", new Dictionary<string, object>(parameters));
        // Leaving the gate page through its ActionUIButton without answering must not run the
        // callback either.
        Player.Tap(Seen.Current<ParentPageView>().GetComponentInChildren<ActionUIButton>());
        Assert.Equal(0, passed);

        FlowManager.Instance.TriggerAction("GO_TO_RATE_VERIFICATION", parameters);
        Gate.Answer(true);
        Assert.Equal(1, passed);
        // After the right answer the welcome screen is current again.
        Seen.Current<BudgeWelcomeScreenView>();
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheLabelInputKeepsTheTypedTextOnDoneAndRestoresItOnCancel()
    {
        var label = Scene.Make<TextMesh>("Name").gameObject.AddComponent<UILabelInput>();
        // With a limit of 5, typing "Bellatrix" keeps "Bella".
        label.m_MaxLength = 5;
        int ended = 0;
        label.m_OnEndInput = () => ended++;

        label.BeginInput();
        BaseKeyboard.Shown.Type("Bellatrix");
        Host.Frame();
        Assert.Equal("Bella", label.Text);
        // Press(false) finishes input: the end callback runs once and the keyboard is gone.
        BaseKeyboard.Shown.Press(false);
        Host.Frame();
        Assert.Equal(1, ended);
        Assert.Null(BaseKeyboard.Shown);

        label.BeginInput();
        BaseKeyboard.Shown.Type("Zed");
        Host.Frame();
        // Press(true) cancels, so the typed "Zed" is dropped and the text goes back to "Bella".
        BaseKeyboard.Shown.Press(true);
        Host.Frame();
        Assert.False(label.IsEditing);
        Assert.Equal("Bella", label.GetComponent<TextMesh>().text);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>The Standard flow's first step, which names the unicorn pack's banner.</summary>
    static BannerController DressStepBanner()
    {
        // The character type is passed as the enum value here.
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", RalvovikCharacter.eCharacterType.STANDARD } });
        // A short wait for the first step view to come in.
        Player.Wait(0.4f);
        return FlowManager.Instance.CurrentView.GetComponentInChildren<BannerController>();
    }

    [Fact]
    public void AStepsBannerShowsATapOpensTheStoreBannerWhichLeavesThePackUnpaidAndAPurchaseHidesIt()
    {
        BannerController banner = DressStepBanner();
        Assert.False(banner.m_UIPanel.IsHidden);
        // A shown banner sits at y 440, while a hidden one sits at 640.
        Assert.Equal(440f, banner.transform.position.y);

        // Only the banner tap's output is captured, and the console is restored right after it.
        TextWriter console = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        Player.Tap(banner.m_BannerButton);
        System.Console.SetOut(console);
        Assert.Contains("[Flow] store banner for UnicornPack", log.ToString());
        Assert.False(InAppStore.Instance.IsProductUnlocked("UnicornPack"));
        // Opening the store banner buys nothing, so the step's banner stays shown.
        Assert.False(banner.m_UIPanel.IsHidden);

        InAppStore.Instance.CompletePurchaseForTest("UnicornPack");
        // Completing the purchase hides the already-shown banner.
        Assert.True(banner.m_UIPanel.IsHidden);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData("UnicornPack")]
    [InlineData("3PackBundle")]
    public void AnOwnedPackOrBundleKeepsTheBannerHidden(string product)
    {
        // Owning either the pack alone or the bundle before the flow loads keeps the banner hidden
        // from the start.
        InAppStore.Instance.CompletePurchaseForTest(product);
        BannerController banner = DressStepBanner();
        Assert.True(banner.m_UIPanel.IsHidden);
        Assert.Equal(640f, banner.transform.position.y);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheSidePanelOpensAndClosesFromItsButtonAndItsBlockerAndDropsARequestDuringAMove()
    {
        SidePanel panel = Scene.SidePanel();
        Player.Tap(panel.m_OpenButton);
        // A tap starts the move, leaving the panel in OPENING until the move is done.
        Assert.Equal(SidePanel.eState.OPENING, panel.m_State);
        // The blocker covers the screen during the move and its tap is dropped.
        Player.Tap(Vector3.zero);
        Player.Wait(0.5f);
        Assert.Equal(SidePanel.eState.OPENED, panel.m_State);
        // Fully open, the panel sits at x -234.
        Assert.Equal(-234f, panel.transform.position.x);

        // A tap away from the panel lands on the blocker and closes the panel.
        Player.Tap(new Vector3(200f, 0f, 0f));
        Player.Wait(0.5f);
        Assert.Equal(SidePanel.eState.CLOSED, panel.m_State);
        Assert.False(panel.m_TouchBlocker.gameObject.activeSelf);

        Player.Tap(panel.m_OpenButton);
        Player.Wait(0.5f);
        // With the panel fully open, its button closes it again. Closed, it sits at x -484, 250
        // left of the open -234.
        Player.Tap(panel.m_OpenButton);
        Player.Wait(0.5f);
        Assert.Equal(SidePanel.eState.CLOSED, panel.m_State);
        Assert.Equal(-484f, panel.transform.position.x);
        Assert.Empty(Host.Exceptions);
    }
}
