/*
 * Checks the pause strip and pause popup in the Standard flow, along with the flow's message box.
 * Every test starts from a fresh game scene at the first step. Pause() waits for the strip to
 * slide in, taps its button and returns the popup, so tests can drive Previous, Resume, Home and
 * the voice-over toggle. The asserts cover step index, current view, pause state, saved voice-over
 * setting and the parameters the view below receives from the box.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The pause strip and popup over the Standard flow's steps, and the message box.</summary>
public class PauseTests
{
    public PauseTests()
    {
        Scene.Game();
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", RalvovikCharacter.eCharacterType.STANDARD } });
    }

    /// <summary>Taps the strip's pause button once it has slid in.</summary>
    static PausePopupView Pause()
    {
        // The strip needs 0.4 seconds to slide in before its button can be tapped. Another 0.4
        // seconds lets the popup open before it is checked to be the current view.
        Player.Wait(0.4f);
        Player.Tap(PausePanelController.Instance.GetComponentInChildren<ActionUIButton>());
        Player.Wait(0.4f);
        return Assert.IsType<PausePopupView>(FlowManager.Instance.CurrentView);
    }

    [Fact]
    public void TheStripSlidesInWithAStepNotWithATransitionAndPreviousGoesBackAStep()
    {
        // Hidden at the very start, then shown after 0.4 seconds, once the first step is up.
        Assert.True(PausePanelController.Instance.IsHidden());
        Player.Wait(0.4f);
        Assert.False(PausePanelController.Instance.IsHidden());

        Walk.To("BottomTransition", new Dictionary<string, object> { { "Bottom", new List<string> { "Legs" } } });
        Assert.IsType<BottomTransitionStepView>(FlowManager.Instance.CurrentView);
        Player.Wait(1f);
        // On the transition step, the strip is hidden again after a second.
        Assert.True(PausePanelController.Instance.IsHidden());

        // The transition passes on to the shoes step by itself, within a limit of 300.
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView is SelectionStepView, 300));
        Assert.Equal("Selection", StepManager.Instance.GetCurrentStep().StepName);
        // The shoes step names no banner.
        Assert.Null(FlowManager.Instance.CurrentView.GetComponentInChildren<BannerController>());
        Player.Tap(Pause().m_PausePanel.m_PreviousButton);
        Player.Wait(0.4f);
        // Previous from the shoes step returns to step index 2, the bottom transition.
        Assert.Equal(2, StepManager.Instance.CurrentStepIndex);
        Assert.IsType<BottomTransitionStepView>(FlowManager.Instance.CurrentView);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ThePopupPausesTheGameItsVOToggleSilencesTheVoiceOversAndResumeGoesOnWithTheStep()
    {
        View step = FlowManager.Instance.CurrentView;
        PausePopupView pause = Pause();
        Assert.True(PauseManager.Instance.IsPaused);
        // While paused, a tap on a dress tile is ignored and records nothing.
        Player.Tap(Play.Tile(step, "Dress_01"));
        Assert.Equal(0f, Seen.Added("Dress_01"));

        Player.Tap(pause.m_VoiceOverButton);
        // The toggle switches the saved voice-over setting off and shows the disabled sprite.
        Assert.False(SaveManager.Instance.IsVOSFXOn);
        Assert.True(pause.m_DisableVoiceOverSprite.gameObject.activeSelf);

        Player.Tap(pause.m_PausePanel.m_ResumeButton);
        Player.Wait(0.4f);
        Assert.False(PauseManager.Instance.IsPaused);
        Assert.Same(step, FlowManager.Instance.CurrentView);
        // Resume keeps the same view and the same step index, 0.
        Assert.Equal(0, StepManager.Instance.CurrentStepIndex);
        // A voice-over requested after the toggle is not playing 0.2 seconds later.
        VOController.Instance.PlayVO(new VOController.sVOInfo("Hello", false, true));
        Player.Wait(0.2f);
        Assert.False(AudioManager.Instance.IsVOSFXPlaying());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void QuitEndsTheMakeoverAndGoesToTheHub()
    {
        Player.Tap(Pause().m_PausePanel.m_HomeButton);
        Player.Wait(0.4f);
        // Home ends the makeover: the hub's character selection view opens, the persistent objects
        // are cleared, and the pause strip's instance is gone.
        Assert.StartsWith("CharacterSelection", FlowManager.Instance.CurrentView.name);
        Assert.Empty(StepManager.Instance.PersistentObjects);
        Assert.True(PausePanelController.IsInstanceNull);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheMessageBoxClosesWithCloseFromOKOrCancelFromCancelAndTheViewBelowHearsIt()
    {
        View step = FlowManager.Instance.CurrentView;
        FlowManager.Instance.TriggerMessageBox("Hello");
        var box = Assert.IsType<MessageBoxPopup>(FlowManager.Instance.CurrentView);
        // A plain box shows no Cancel button. OK sends FROM MESSAGE_BOX and ACTION CLOSE to the
        // view below.
        Assert.False(box.m_CancelButton.gameObject.activeSelf);
        Player.Tap(box.m_OKButton);
        Assert.Equal("MESSAGE_BOX", step.Parameters["FROM"]);
        Assert.Equal("CLOSE", step.Parameters["ACTION"]);

        // Opening the box through the GO_TO_MESSAGE_BOX action with the OkCancel type shows
        // Cancel. Cancel sends ACTION CANCEL, and the step view becomes current again.
        FlowManager.Instance.TriggerAction("GO_TO_MESSAGE_BOX", new Dictionary<string, object> { { "MessageBoxType", MessageBoxPopup.eMessageBoxType.OkCancel } });
        Player.Tap(((MessageBoxPopup)FlowManager.Instance.CurrentView).m_CancelButton);
        Assert.Equal("CANCEL", step.Parameters["ACTION"]);
        Assert.Same(step, FlowManager.Instance.CurrentView);
        Assert.Empty(Host.Exceptions);
    }
}
