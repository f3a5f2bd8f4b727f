/*
 * Walks the Standard flow's views through taps on Next and through transition steps. It checks
 * which step and view are current, and how the princess and the flash change over time. Each test
 * starts from the flow the constructor loads, and Walk.To skips ahead by leaving each step as its
 * player would.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Views through the flow: Next, the transitions.</summary>
public class ViewTests
{
    public ViewTests()
    {
        Scene.Game();
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", RalvovikCharacter.eCharacterType.STANDARD } });
        Player.Wait(0.5f);
    }

    [Fact]
    public void NextEndsTheStepOnceAndOpensTheNextStepsView()
    {
        var dress = Seen.Current<SelectionStepView>();
        // Next stays hidden until an item is chosen.
        Assert.False(dress.m_NextButton.gameObject.activeSelf);
        Player.Tap(Play.Tile(dress, "Dress_01"));
        Player.Wait(0.5f);
        Assert.True(dress.m_NextButton.gameObject.activeSelf);

        Player.Tap(dress.m_NextButton);
        // A second tap must not end a second step, so the index stops at 1.
        Player.Tap(dress.m_NextButton);
        Player.Wait(0.5f);
        Assert.Equal(1, StepManager.Instance.CurrentStepIndex);
        // Unity's overloaded equality makes a destroyed view compare equal to null, so this checks
        // that the step's view was removed.
        Assert.True(dress == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATransitionZoomsToTheChosenBottomWaitsAndGoesOnAfterZoomingBackIn()
    {
        Walk.To("BottomTransition", new Dictionary<string, object> { { "Bottom", new List<string> { "MermaidTail" } } });
        Player.Wait(0.1f);
        Seen.Current<BottomTransitionStepView>();

        StepItem princess = StepManager.Instance.LoadPersistentObject("Princess");
        Player.Wait(0.6f);
        // Six tenths of a second in, the zoom has moved the princess up to 350 and the pause panel
        // is hidden.
        Assert.Equal(350f, princess.DynamicObject.transform.position.y, 1);
        Assert.True(PausePanelController.Instance.IsHidden());

        Player.Wait(1f);
        // The step has already moved on, while the transition view stays up until the zoom back
        // ends.
        Assert.Equal("GemSelection", StepManager.Instance.GetCurrentStep().StepName);
        Assert.IsType<BottomTransitionStepView>(FlowManager.Instance.CurrentView);
        Player.Wait(0.6f);
        Assert.Equal(0f, princess.DynamicObject.transform.position.y, 1);
        Assert.IsNotType<BottomTransitionStepView>(FlowManager.Instance.CurrentView);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATransitionOpensOutOfAFlash()
    {
        Walk.To("Transition", new Dictionary<string, object> { { "Bottom", new List<string> { "MermaidTail" } }, { "Mode", "Cape" } }, 1f);
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView is TransitionStepView, 60));
        Player.Wait(0.1f);
        Renderer flash = Seen.Current<TransitionStepView>().GetComponentInChildren<Flash>().m_FlashAsset;
        // A tenth of a second in, the flash is showing, and by 0.4 seconds it is switched off.
        Assert.True(flash.enabled && flash.material.color.a > 0f);
        Player.Wait(0.3f);
        Assert.False(flash.enabled);
    }
}
