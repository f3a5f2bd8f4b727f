/*
 * Exercises the step manager against the game's flow files. It loads a named flow with a card of
 * character choices and moves forward and back through steps whose selection requirements are
 * checked against parameters. It also covers loading and unloading persistent objects, counting
 * items and ticking achievement requirements, reading times under any culture, and queuing
 * voice-overs. Tests that change shared static state, such as the resource root or the current
 * culture, put it back in a finally block.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The flow core: loading a flow, walking it, persistent objects, items and achievements.</summary>
public class FlowTests
{
    public FlowTests()
    {
        Scene.Boot();
    }

    /// <summary>
    /// A minimal card that names only the character type.
    /// </summary>
    static Dictionary<string, object> Card()
    {
        return new Dictionary<string, object> { { "CharacterType", "STANDARD" } };
    }

    [Fact]
    public void LoadingAFlowOpensItsFirstStepWithOneStepPerElement()
    {
        StepManager.Instance.LoadGameFlow("Standard", Card());

        GameFlow flow = StepManager.Instance.GameFlow;
        // Fourteen steps means indices 0 to 13; step 8 carries the wings payoff scene name.
        Assert.Equal(14, flow.NbSteps);
        Assert.IsType<SelectionStep>(flow.GetStep(0));
        Assert.IsType<BottomTransitionStep>(flow.GetStep(2));
        Assert.IsType<PayoffStep>(flow.GetStep(13));
        Assert.Equal("GO_TO_WINGS_PAYOFF_STEP", flow.GetStep(8).StepSceneName);
        Assert.Equal(0, StepManager.Instance.CurrentStepIndex);
        Assert.Equal("Princess", flow.PersistentObjects["Princess"].m_Name);
    }

    [Fact]
    public void AMissingFlowIsEmptyAndAnUnknownTagGivesNoStep()
    {
        // A fresh temp folder holds a flow file with an unknown tag ahead of a known one, and the
        // resource root is pointed at it.
        string root = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(root, "XML/InGameFlow"));
        File.WriteAllText(Path.Combine(root, "XML/InGameFlow/Odd.xml"), "<GameFlow><steps><Dance/><Sticker/></steps></GameFlow>");
        Resources.Root = root;
        try
        {
            StepManager.Instance.LoadGameFlow("Nowhere");
            Assert.Equal(0, StepManager.Instance.GameFlow.NbSteps);
            // A flow that cannot be found loads with no steps and index -1, so no step is current.
            Assert.Equal(-1, StepManager.Instance.CurrentStepIndex);

            StepManager.Instance.LoadGameFlow("Odd");
            // The unknown Dance tag still takes slot 0, as null, so the sticker step keeps index
            // 1.
            Assert.Null(StepManager.Instance.GameFlow.GetStep(0));
            Assert.IsType<StickerStep>(StepManager.Instance.GameFlow.GetStep(1));
        }
        finally
        {
            // Restores the root the other tests load from, even when an assertion fails.
            Resources.Root = Path.Combine(System.AppContext.BaseDirectory, "Resources");
        }
    }

    [Fact]
    public void NextSkipsStepsWhoseSelectionIsNotMetAndTheLastGoesBackToTheHub()
    {
        StepManager.Instance.LoadGameFlow("Standard", Card());
        var parameters = new Dictionary<string, object> { { "Bottom", new List<string> { "MermaidTail" } }, { "Mode", "Cape" } };

        // With the tail chosen, three nexts from step 0 are expected to land on GemSelection,
        // passing over index 3.
        StepManager.Instance.GoToNextStep(parameters);
        StepManager.Instance.GoToNextStep(parameters);
        StepManager.Instance.GoToNextStep(parameters);
        Assert.Equal("GemSelection", StepManager.Instance.GetCurrentStep().StepName);

        // Previous checks no requirement: it lands on the skipped shoes step.
        StepManager.Instance.GoToPreviousStep();
        Assert.Equal(3, StepManager.Instance.CurrentStepIndex);

        StepManager.Instance.GoToPreviousStep();
        // Switching the bottom to legs meets the requirement of the step that was passed over, so
        // next now stops at Selection.
        parameters["Bottom"] = new List<string> { "Legs" };
        StepManager.Instance.GoToNextStep(parameters);
        Assert.Equal("Selection", StepManager.Instance.GetCurrentStep().StepName);

        while (StepManager.Instance.GetCurrentStep().StepName != "WingsSelection")
            StepManager.Instance.GoToNextStep(parameters);
        // In cape mode, next from WingsSelection passes over WingsColoring to HairCustomization;
        // in wings mode it stops at WingsColoring.
        StepManager.Instance.GoToNextStep(parameters);
        Assert.Equal("HairCustomization", StepManager.Instance.GetCurrentStep().StepName);

        parameters["Mode"] = "Wings";
        while (StepManager.Instance.GetCurrentStep().StepName != "WingsSelection")
            StepManager.Instance.GoToPreviousStep();
        StepManager.Instance.GoToNextStep(parameters);
        Assert.Equal("WingsColoring", StepManager.Instance.GetCurrentStep().StepName);

        while (!StepManager.Instance.IsLastStep())
            StepManager.Instance.GoToNextStep(parameters);
        Achievement achievement = StepManager.Instance.GameFlow.CurrentAchievement;
        // The current achievement is completed by hand. A next past the last step then keeps the
        // index at 13 and reports the last achievement as completed.
        achievement.IsCompleted = true;
        StepManager.Instance.GoToNextStep(parameters);
        Assert.True(StepManager.Instance.IsLastAchievementCompleted);
        Assert.Equal(13, StepManager.Instance.CurrentStepIndex);
    }

    [Fact]
    public void ItemsAreCountedAndTickTheAchievementRequirementsOfTheirType()
    {
        StepManager.Instance.LoadGameFlow("Standard", Card());
        Step dress = StepManager.Instance.GetCurrentStep();
        Achievement achievement = StepManager.Instance.GameFlow.CurrentAchievement;
        Assert.Equal("StandardBallGown", achievement.Name);

        dress.AddItem("Dress_02");
        dress.AddItem("Dress_02");
        dress.AddItem("");
        Assert.Equal(2f, dress.AddedItems["Dress_02"]);
        Assert.True(achievement.Requirements[0].IsCompleted);

        // One removal leaves a count of 1, and the requirement is still met. Removing 5 from a
        // count of 1 drops the key altogether rather than going negative, and the requirement is
        // unticked.
        dress.RemoveItem("Dress_02");
        Assert.True(achievement.Requirements[0].IsCompleted);
        dress.RemoveItem("Dress_02", 5);
        Assert.False(dress.AddedItems.ContainsKey("Dress_02"));
        Assert.False(achievement.Requirements[0].IsCompleted);

        // Dress_02 added on step 5 ticks nothing. Face_Pink there, plus Dress_02 back on the dress
        // step, meets every requirement.
        StepManager.Instance.GameFlow.GetStep(5).AddItem("Dress_02");
        Assert.False(achievement.Requirements[0].IsCompleted);
        StepManager.Instance.GameFlow.GetStep(5).AddItem("Face_Pink");
        dress.AddItem("Dress_02");
        Assert.True(achievement.AreAllRequirementsMet());
    }

    [Fact]
    public void APersistentObjectLoadsOnceUnderTheManagerCustomisedFromTheCardAndUnloads()
    {
        Scene.Character();
        // BottomType on the card customises the character: a tail gives MermaidTail selections,
        // searched here among inactive children too.
        var card = new Dictionary<string, object> { { "CharacterType", "STANDARD" }, { "BottomType", RalvovikCharacter.eBottomType.TAIL } };
        StepManager.Instance.LoadGameFlow("Standard", card);

        StepItem princess = StepManager.Instance.LoadPersistentObject("Princess");
        // A second load returns the same instance, which sits under the manager.
        Assert.Same(princess, StepManager.Instance.LoadPersistentObject("Princess"));
        Assert.Same(StepManager.Instance.transform, princess.transform.parent);
        Assert.Contains(princess.GetComponentsInChildren<ColorableSelection>(true), c => c.name.StartsWith("MermaidTail"));
        Assert.Null(StepManager.Instance.LoadPersistentObject("Nobody"));

        // An Unload action is built from an XML element. The object compares equal to null only
        // after a frame, and the manager's persistent list is then empty.
        var unload = new System.Security.SecurityElement("Action");
        unload.AddAttribute("actionType", "Unload");
        princess.ExecuteAction(new StepAction(unload));
        Host.Frame();
        Assert.True(princess == null);
        Assert.Empty(StepManager.Instance.PersistentObjects);
    }

    [Fact]
    public void AFlowReadsItsFractionalTimesAlikeOnACommaDecimalDevice()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma. Only the load runs under it, and the
        // culture is restored before the assertions.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            StepManager.Instance.LoadGameFlow("Standard", Card());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        var transition = (TransitionStep)StepManager.Instance.GameFlow.GetStep(12);
        // Whatever the culture, the times must still come out as 0.3 and 0.5.
        Assert.Equal(0.3f, transition.OpeningFlashTime);
        Assert.Equal(0.5f, transition.Zooms[TransitionStep.eZoomTypes.ZOOM_IN].m_ScaleTime);
    }

    [Fact]
    public void AnItemItsParentHidesKeepsItsOwnSwitchAndItsRenderersForTheCrossFade()
    {
        Scene.Character();
        StepManager.Instance.LoadGameFlow("Standard", Card());
        StepItem fullView = StepManager.Instance.LoadPersistentObject("FullView");
        Renderer body = Scene.Quad(fullView.DynamicObject.transform);
        // The manager is deactivated around the cross-fade setup. The item's own active switch
        // must stay on while its parent hides it, and CrossFade(0.5) must reach the body
        // renderer's alpha.
        StepManager.Instance.gameObject.SetActive(false);
        fullView.InitCrossFade();
        Assert.True(fullView.gameObject.activeSelf);

        fullView.CrossFade(0.5f);
        StepManager.Instance.gameObject.SetActive(true);
        Assert.Equal(0.5f, body.material.color.a);
    }

    [Fact]
    public void AFirstStepWithNoWheelOpensWithItsIntroVoiceOver()
    {
        Scene.Game();
        // The lazy .*? with Singleline lets the match span lines yet stop at the first closing
        // CircularTray, so only the ColorWheel tray is cut from the flow text before it loads.
        Walk.Load("NoWheel", flow => System.Text.RegularExpressions.Regex.Replace(flow, "<CircularTray trayName=\"ColorWheel\".*?</CircularTray>", "", System.Text.RegularExpressions.RegexOptions.Singleline), Card());
        Player.Wait(0.5f);
        Assert.Null(Object.FindObjectOfType<WheelController>());
        // With no wheel, the first step's intro voice-over is expected on the manager's audio
        // source after half a second. clip?.name gives null rather than throwing when no clip is
        // set.
        Assert.Equal("RalvovikFF_InGame_DressIntro", Object.FindObjectOfType<AudioManager>().GetComponent<AudioSource>().clip?.name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void VoiceOversPlayAtOnceQueueOrDropAndALimitedOneIsHeldBack()
    {
        AudioSource voice = AudioManager.Instance.GetComponent<AudioSource>();
        VOController vo = VOController.Instance;
        // Gives the playing clip's name, or null when the voice source is silent.
        System.Func<string> playing = () => voice.isPlaying ? voice.clip.name : null;

        // By the expected outcomes, a voice-over with the second flag set waits its turn, and one
        // with neither flag is dropped while another plays.
        vo.PlayVO(new VOController.sVOInfo("A", true, false));
        vo.PlayVO(new VOController.sVOInfo("B", true, false));
        vo.PlayVO(new VOController.sVOInfo("Dropped", false, false));
        Assert.Equal("A", playing());
        // After 1.1 seconds, A is expected to have finished and the queued B to be playing.
        Player.Wait(1.1f);
        Assert.Equal("B", playing());

        // The third flag cuts in at once, over the B that is playing.
        vo.PlayVO(new VOController.sVOInfo("Forced", false, true, true));
        Assert.Equal("Forced", playing());
        Player.Wait(1.1f);
        Assert.Null(playing());

        // The fourth flag limits the clip: the same Forced voice-over is held back the second
        // time.
        vo.PlayVO(new VOController.sVOInfo("Forced", false, true, true));
        Assert.Null(playing());

        // A voice-over with no path sounds nothing and holds back none after it.
        vo.PlayVO(new VOController.sVOInfo("", false, false));
        Player.Wait(0.1f);
        // C has neither flag, which alone would drop it if anything were still playing.
        vo.PlayVO(new VOController.sVOInfo("C", false, false));
        Assert.Equal("C", playing());
        Assert.Empty(Host.Exceptions);
    }
}
