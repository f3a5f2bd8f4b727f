/*
 * Exercises the necklace step in a running game scene, plus the hair and sticker steps that sit
 * around it in the Standard flow. NecklaceTests puts beads on the chain in two ways: directly
 * through the controller with NewBead and Tap, or through simulated drags. It then checks bead
 * order, each bead's ratio along the chain, item counts from Seen.Added, and the events a Heard
 * observer collected. Settle waits for slides to finish before positions are read.
 * NecklaceStepViewTests drives the real views as the flow opens them. Most tests end by asserting
 * that Host.Exceptions is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The necklace (beads on a chain, by tap and by drag), the stickers' record and the hair change animation.</summary>
public class NecklaceTests
{
    /// <summary>
    /// The stand's controller. Tap adds beads through it, and the events are heard from it.
    /// </summary>
    readonly NecklaceController m_Controller;
    /// <summary>
    /// The first chain the controller holds. Bead order and ratios are read from it.
    /// </summary>
    readonly Necklace m_Necklace;
    /// <summary>
    /// Collects every notification the controller sends once the constructor registers it. Tests
    /// check it with Assert.Contains.
    /// </summary>
    readonly Heard m_Events = new Heard();

    /// <summary>
    /// xUnit builds a new instance for each Fact, so every test starts from a fresh game scene that
    /// has already been walked to the necklace step.
    /// </summary>
    public NecklaceTests()
    {
        Scene.Game();
        // The card's CharacterType is the string "STANDARD" here, where the view tests pass the
        // enum value.
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", "STANDARD" } });
        Walk.To<NecklaceStepView>("Necklace", Choices());

        // The necklace step's stand and the chain it made.
        m_Controller = ((NecklaceCharacterBase)StepManager.Instance.LoadPersistentObject("NecklaceStand")).m_NecklaceController;
        // A later test removes this necklace from the controller. This field still holds it
        // afterwards.
        m_Necklace = m_Controller.Necklaces[0];
        // Must run before any bead is added, or the events those beads cause are not collected.
        m_Controller.RegisterObserver(m_Events);
    }

    /// <summary>The tail, and the cape: the walk to the hair, necklace and sticker steps.</summary>
    internal static Dictionary<string, object> Choices()
    {
        return new Dictionary<string, object> { { "Bottom", new List<string> { "MermaidTail" } }, { "Mode", "Cape" } };
    }

    /// <summary>A copy of a tray bead, made ready for the necklace controller as the bead tray does.</summary>
    Bead NewBead(string id, Vector3 position = default(Vector3))
    {
        // Loads the bead prefab from Resources under Scene.NECKLACE_ITEMS plus "Beads/" and the
        // id, then instantiates a copy. The copy is placed at the given position, which defaults
        // to the origin.
        var bead = ((GameObject)Object.Instantiate(Resources.Load(Scene.NECKLACE_ITEMS + "Beads/" + id))).GetComponent<Bead>();
        bead.transform.position = position;
        // Registering the controller as the bead's observer lets the controller hear what happens
        // to this copy, such as the drags used in the drag tests.
        bead.RegisterObserver(m_Controller);
        bead.IsEnabled = true;
        return bead;
    }

    /// <summary>
    /// Puts a new bead straight onto the chain through AddBead, skipping the tray tile and its
    /// lock.
    /// </summary>
    Bead Tap(string id)
    {
        Bead bead = NewBead(id);
        m_Controller.AddBead(bead);
        return bead;
    }

    /// <summary>
    /// The assert fails if RunUntil gives up before every bead's current ratio exactly equals its
    /// goal ratio. With no beads on the chain, All is true at once. One more frame then runs before
    /// the caller reads positions.
    /// </summary>
    void Settle()
    {
        Assert.True(Host.RunUntil(() => m_Necklace.Beads.All(b => b.CurrentRatioOnNecklace == b.GoalRatioOnNecklace)));
        Host.Frame();
    }

    [Fact]
    public void TheStandOnlyLogsAPartItLacksWhenCopiedToThePrincess()
    {
        // The stand has no Hair part to copy, so the CopyTo action has nothing to do. The test
        // passes as long as the action raises no exception.
        SelectionTests.Run(StepManager.Instance.LoadPersistentObject("NecklaceStand"), "<Action actionType=\"CopyTo\" itemID=\"NecklaceStand\" copyTo=\"Princess\" copyType=\"Hair\"/>");
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATappedBeadSpawnsNearTheEndAndSlidesToTheMiddleOfTheChain()
    {
        // Added through the controller, the bead first appears near the end of the chain and then
        // slides to its goal.
        Bead red = Tap("Bead_Red");
        float spawn = red.CurrentRatioOnNecklace;
        Settle();

        // The ratio runs along the chain, so anything above 0.7 is close to the end. With a single
        // bead, the goal is the middle, 0.5.
        Assert.True(spawn > 0.7f);
        Assert.Equal(0.5f, red.CurrentRatioOnNecklace, 3);
        Assert.Equal(0f, red.transform.position.x, 1);
        // The expected world position is x 0 and y 100 - 112.5 = -12.5, each checked to one
        // decimal place.
        Assert.Equal(100f - 112.5f, red.transform.position.y, 1);
        Assert.Equal(1f, Seen.Added("Bead_Red"));
        Assert.Contains(NecklaceController.eNecklaceEvents.SLIDE_ENDED, m_Events);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ACurveAddedBeforeItsPointsAreSetDrawsOnceTheyAre()
    {
        // Exercises a curve that exists for a frame before its points are set. It is given the
        // chain's four points afterwards, and after one more frame it must report the chain's
        // length, to three decimals.
        CubicBezier chain = m_Necklace.Chain.m_Bezier;
        CubicBezier curve = Scene.Make<CubicBezier>("Curve");
        Host.Frame();
        curve.m_StartPoint = chain.m_StartPoint;
        curve.m_StartControlPoint = chain.m_StartControlPoint;
        curve.m_EndControlPoint = chain.m_EndControlPoint;
        curve.m_EndPoint = chain.m_EndPoint;
        Host.Frame();
        Assert.Equal(chain.Length, curve.Length, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ABeadDroppedInTheSafeZoneGoesOnTheChainAtTheDropPoint()
    {
        // The bead starts well off the chain at (-250, 300). One frame lets it set up before the
        // drag starts from its position.
        Bead blue = NewBead("Bead_Blue", new Vector3(-250f, 300f));
        Host.Frame();

        // Dropping the bead at (100, 20) counts as inside the safe zone. Because it is the only
        // bead, it is placed at the middle, ratio 0.5.
        Player.Drag(blue.transform.position, new Vector3(100f, 20f));
        Settle();

        Assert.Equal(new[] { blue }, m_Necklace.Beads);
        Assert.Equal(0.5f, blue.CurrentRatioOnNecklace, 3);
        Assert.Equal(1f, Seen.Added("Bead_Blue"));
        // A dropped bead raises NEW. A tapped bead is checked for SLIDE_ENDED instead.
        Assert.Contains(NecklaceController.eNecklaceEvents.NEW, m_Events);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DraggingABeadAlongTheChainReordersItAndOffTheChainDeletesIt()
    {
        // Three taps give the order red, blue, red2, because each tapped bead is added after the
        // ones before it.
        Bead red = Tap("Bead_Red");
        Bead blue = Tap("Bead_Blue");
        Bead red2 = Tap("Bead_Red");
        Settle();

        // A move shorter than the drag threshold is a tap.
        Player.Drag(red.transform.position, red.transform.position + new Vector3(15f, 0f));
        Assert.Equal(new[] { red, blue, red2 }, m_Necklace.Beads);

        // Dropping red at the point that took the lone blue bead in the drop test moves red to the
        // end of the order. The Added count for Bead_Red stays at 2, because a move is not a new
        // bead.
        Player.Drag(red.transform.position, new Vector3(100f, 20f));
        Settle();
        Assert.Equal(new[] { blue, red2, red }, m_Necklace.Beads);
        Assert.Equal(2f, Seen.Added("Bead_Red"));

        // (250, 300) lies off the chain, so the drop deletes blue. Unity's overloaded == makes the
        // destroyed bead compare equal to null.
        Player.Drag(blue.transform.position, new Vector3(250f, 300f));
        Host.Frame();
        Assert.True(blue == null);
        Assert.Equal(new[] { red2, red }, m_Necklace.Beads);
        // Deleting a bead takes back its record, so Bead_Blue's count falls from 1 to 0.
        Assert.Equal(0f, Seen.Added("Bead_Blue"));
        Assert.Contains(NecklaceController.eNecklaceEvents.DELETED, m_Events);
        // A deletion leaves a Puff object in the scene.
        Assert.NotNull(Object.FindObjectOfType<Puff>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AFullChainDropsItsOldestBead()
    {
        // Eleven beads are tapped in total: one red, then ten blue. The chain holds ten, so the
        // red bead, added first, is the one dropped, and its record goes back to 0.
        Bead first = Tap("Bead_Red");
        for (int i = 0; i < 10; i++)
            Tap("Bead_Blue");
        Settle();

        Assert.True(first == null);
        Assert.Equal(10, m_Necklace.Beads.Count);
        Assert.Equal(0f, Seen.Added("Bead_Red"));
        Assert.True(m_Necklace.NecklaceFull);
        // Heard also collects state changes, such as FULL, alongside the bead events.
        Assert.Contains(NecklaceController.eNecklaceState.FULL, m_Events);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ABeadWithNoNecklaceToGoOnIsDestroyed()
    {
        // With no necklace left on the controller, the tapped bead is destroyed after a frame and
        // is never recorded.
        m_Controller.RemoveNecklace(m_Necklace);
        Bead red = Tap("Bead_Red");
        Host.Frame();

        Assert.True(red == null);
        Assert.Equal(0f, Seen.Added("Bead_Red"));
    }

    [Fact]
    public void AStickerIsRecordedOnlyInTheStickerStep()
    {
        // The component is made while the necklace step is current, so SetItem there records
        // nothing. After walking to the Sticker step, the same call records one Sticker_Star.
        var component = Scene.Make<StickerStepComponent>("Stickers");
        component.SetItem("Sticker_Star", new GameObject("Sticker_Star"));
        Assert.Equal(0f, Seen.Added("Sticker_Star"));

        Walk.To("Sticker", Choices());
        component.SetItem("Sticker_Star", new GameObject("Sticker_Star"));
        Assert.Equal(1f, Seen.Added("Sticker_Star"));
    }

    [Fact]
    public void TheHairChangePlaysItsStartSlowerThenLoopsUntilItEnds()
    {
        var hair = Scene.Make<HairController>("HairController");
        // The hair controller is given an Animation component holding three clips named Start,
        // Loop and End. Only Loop is given WrapMode.Loop.
        Animation animation = hair.m_HairChangeAnimation = hair.gameObject.AddComponent<Animation>();
        animation.AddClip(new AnimationClip("", 0.3f), "Start");
        animation.AddClip(new AnimationClip("", 0.3f, WrapMode.Loop), "Loop");
        animation.AddClip(new AnimationClip("", 0.3f), "End");
        Host.Frame();

        hair.StartAnimation();
        // StartAnimation plays Start at speed 0.75. A 0.3 second clip at that speed lasts 0.3 /
        // 0.75 = 0.4 seconds, so after the 0.5 second wait, Loop is the clip playing.
        Assert.Equal(0.75f, animation["Start"].speed);
        Player.Wait(0.5f);
        Assert.True(animation.IsPlaying("Loop"));

        hair.EndAnimation();
        Assert.True(animation.IsPlaying("End"));
    }
}

/// <summary>The hair, necklace and sticker steps through their views, as the flow opens them.</summary>
public class NecklaceStepViewTests
{
    /// <summary>
    /// Each test starts from a fresh game scene in the Standard flow. The card here passes the
    /// CharacterType enum value, not the string.
    /// </summary>
    public NecklaceStepViewTests()
    {
        Scene.Game();
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", RalvovikCharacter.eCharacterType.STANDARD } });
    }

    /// <summary>
    /// The first Hair part the flow holds. It is read again after each change so the asserts see
    /// the current item.
    /// </summary>
    static HairCustomizationComponent Hair()
    {
        return Play.Parts<HairCustomizationComponent>("Hair")[0];
    }

    [Fact]
    public void ATrayToolRubbedOnTheHairForTwoSecondsLoadsItsHairstyleRecolouredAndRecordsIt()
    {
        var view = Walk.To<HairCustomizationStepView>("HairCustomization", NecklaceTests.Choices());
        // Entering the hair step already records the curly style once, before any tool is used.
        Assert.Equal(1f, Seen.Added("CURLY"));

        Player.Tap(Play.Tile(view, "Braider"));
        Vector3 hair = view.GetComponentInChildren<TouchableObject>().transform.position;
        // The drag rubs the hair 60 units to the right, split into 62 steps by the first argument.
        // Per the test's name, that lasts two seconds, which is enough to change the hairstyle.
        Player.Drag(62, hair, hair + new Vector3(60f, 0f));

        Assert.Equal(HairCustomizationComponent.eHairType.BRAIDED, Hair().HairType);
        Assert.Equal("Braided", Hair().ItemId);
        // The new hair keeps the "Standard" ramp texture, which is how the recolouring shows.
        Assert.Equal("Standard", Hair().Item.GetComponent<Renderer>().material.GetTexture("_RampTex").name);
        // Only BRAIDED is left among the step's added items, so the CURLY record from entering the
        // step is gone.
        Assert.Equal(new[] { "BRAIDED" }, StepManager.Instance.GetCurrentStep().AddedItems.Keys);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheHairChangesTwoSecondsAfterTheTouchNotCountingPausesAndKeepsItsToolMeanwhile()
    {
        var view = Walk.To<HairCustomizationStepView>("HairCustomization", NecklaceTests.Choices());
        // The hair is tapped, then the game is paused for 3 seconds. Picking the Braider after the
        // pause must neither change the hair at once nor replace the pending change.
        Player.Tap(view.GetComponentInChildren<TouchableObject>());
        PauseManager.Instance.IsPaused = true;
        Player.Wait(3f);
        PauseManager.Instance.IsPaused = false;
        Player.Tap(Play.Tile(view, "Braider"));
        Assert.Equal("Straight", Hair().ItemId);

        // The style that lands is Curly, and the Curler tool stays in the view, so the change
        // queued by the first touch finished with its own tool.
        Player.Wait(2f);
        Assert.Equal("Curly", Hair().ItemId);
        Assert.Equal("Curler", view.GetComponentInChildren<HairTool>(true).name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TappedBeadsSlideOnADraggedOneGoesInBetweenAndNextPutsTheNecklacePictureOnThePrincess()
    {
        var view = Walk.To<NecklaceStepView>("Necklace", NecklaceTests.Choices());
        var stand = (NecklaceCharacterBase)StepManager.Instance.LoadPersistentObject("NecklaceStand");
        Necklace necklace = stand.m_NecklaceController.Necklaces.Single();
        Player.Tap(Play.Tile(view, "Bead_Red"));
        Player.Tap(Play.Tile(view, "Bead_Red"));
        // The 1.5 second wait lets both tapped red beads finish sliding before their order is
        // captured.
        Player.Wait(1.5f);
        Bead[] red = necklace.Beads.ToArray();
        Assert.Equal(2f, Seen.Added("Bead_Red"));

        // The blue tile is dropped at (0, -10), near the chain's middle. The expected order shows
        // it went between the two reds, and the red beads are the same objects as before.
        Player.Drag(Play.Tile(view, "Bead_Blue").transform.position, new Vector3(0f, -10f));
        Player.Wait(1.5f);
        Assert.Equal(new[] { "Bead_Red", "Bead_Blue", "Bead_Red" }, necklace.Beads.Select(b => b.m_Id));
        Assert.Equal(red, necklace.Beads.Where(b => b.m_Id == "Bead_Red"));
        Assert.Equal(1f, Seen.Added("Bead_Blue"));
        // Three item containers are expected in the view after the three beads.
        Assert.Equal(3, view.GetComponentsInChildren<ItemContainer>().Length);

        Play.Next(view);
        // Next moves the beads onto the Render layer to draw the necklace picture. Waiting for the
        // first red bead to get there, within a limit of 30, confirms the render has started.
        Assert.True(Host.RunUntil(() => red[0].gameObject.layer == LayerMask.NameToLayer("Render"), 30));
        Player.Wait(0.5f);
        Assert.Null(GameObject.Find("RenderCamera"));
        var picture = Play.Parts<SelectionStepComponent>("Necklace")[0];
        Assert.True(picture.Item.activeInHierarchy);
        // The picture's texture width must match the resolution chosen for the device class: low
        // end or high end.
        Assert.Equal(HardwareManager.Instance.IsLowEndDevice() ? NecklaceStepComponent.LOW_END_RENDER_TEXTURE_RESOLUTION : NecklaceStepComponent.HIGH_END_RENDER_TEXTURE_RESOLUTION, picture.Item.GetComponent<Renderer>().material.mainTexture.width);
        Assert.IsType<StickerStepView>(FlowManager.Instance.CurrentView);
        // Once the step is left, the stand has been destroyed.
        Assert.True(stand == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ALockedBeadIsNeitherTappedNorDraggedOnUntilItsPackIsBought()
    {
        var view = Walk.To<NecklaceStepView>("Necklace", NecklaceTests.Choices());
        Necklace necklace = ((NecklaceCharacterBase)StepManager.Instance.LoadPersistentObject("NecklaceStand")).m_NecklaceController.Necklaces[0];
        // Tapping the locked gold tile and dragging it onto the chain both leave the necklace
        // empty. After the FairyPack purchase completes, a single tap puts the gold bead on.
        Player.Tap(Play.Tile(view, "Bead_Gold"));
        Player.Drag(Play.Tile(view, "Bead_Gold").transform.position, new Vector3(0f, -10f));
        Player.Wait(1f);
        Assert.Empty(necklace.Beads);

        InAppStore.Instance.CompletePurchaseForTest("FairyPack");
        Player.Tap(Play.Tile(view, "Bead_Gold"));
        Assert.Equal("Bead_Gold", necklace.Beads.Single().m_Id);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ThirtySecondsIntoTheNecklaceStepThePromptPlays()
    {
        Walk.To<NecklaceStepView>("Necklace", NecklaceTests.Choices());
        // The prompt must not play at 29 seconds. It must have played by 30.5 seconds, which
        // brackets the thirty second mark.
        Player.Wait(29f);
        Assert.NotEqual("RalvovikFF_InGame_NecklaceInactivity", Seen.Voice());
        Player.Wait(1.5f);
        Assert.Equal("RalvovikFF_InGame_NecklaceInactivity", Seen.Voice());
    }

    [Fact]
    public void StickersTappedOrDroppedOnThePrincessGoOnStageMoveWhenDraggedLeaveOnTheTrayAndAreRecordedUpToTheCap()
    {
        var view = Walk.To<StickerStepView>("Sticker", NecklaceTests.Choices());
        var component = Play.Parts<StickerStepComponent>("Sticker")[0];
        // The star is tapped on. The heart is first dropped at (-100, 200), then dragged again to
        // 50 units below the bottom of StickerCollider's bounds.
        Player.Tap(Play.Tile(view, "Sticker_Star"));
        Player.Drag(Play.Tile(view, "Sticker_Heart").transform.position, new Vector3(-100f, 200f));
        Player.Drag(Play.Tile(view, "Sticker_Heart").transform.position, new Vector3(-100f, component.StickerCollider.bounds.min.y - 50f));

        // Both stickers stay on stage. The heart stays where the first drop put it, and the second
        // drag below the collider does not move it or add a second heart.
        Assert.Equal(new[] { "Sticker_Star", "Sticker_Heart" }, component.ItemIds);
        Assert.True((Vector2)component.Items[1].transform.position == new Vector2(-100f, 200f));
        Assert.Equal(1f, Seen.Added("Sticker_Heart"));

        GameObject star = component.Items[0];
        Player.Drag(star.transform.position, new Vector3(-100f, -200f));
        Assert.True((Vector2)star.transform.position == new Vector2(-100f, -200f));
        // Dropping the star back on the tray removes it: the object is destroyed, its id leaves
        // ItemIds, and its record falls to 0.
        Player.Drag(star.transform.position, Play.Tile(view, "Sticker_Heart").transform.position);
        Assert.True(star == null);
        Assert.Equal(new[] { "Sticker_Heart" }, component.ItemIds);
        Assert.Equal(0f, Seen.Added("Sticker_Star"));

        GameObject first = component.Items[0];
        // Tapping MAX_STICKERS more stars, on top of the heart already on stage, goes one over the
        // cap. The first sticker, the heart, is pushed off, and stage, items and star records all
        // settle at the cap.
        for (int i = 0; i < StickerStepView.MAX_STICKERS; i++)
            Player.Tap(Play.Tile(view, "Sticker_Star"));
        Assert.True(first == null);
        Assert.Equal(StickerStepView.MAX_STICKERS, view.m_OnStageManager.StickersOnStage.Count);
        Assert.Equal(StickerStepView.MAX_STICKERS, component.Items.Count);
        Assert.Equal(StickerStepView.MAX_STICKERS, Seen.Added("Sticker_Star"));
        Assert.Equal(0f, Seen.Added("Sticker_Heart"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ALaterStickerTakenOffLeavesTheOthersWithTheirOwnIds()
    {
        var view = Walk.To<StickerStepView>("Sticker", NecklaceTests.Choices());
        var component = Play.Parts<StickerStepComponent>("Sticker")[0];
        // The star is tapped on and moved down, and the heart is dropped at (-100, 200). Then a
        // second star is tapped on, giving three stickers with the newest at index 2.
        Player.Tap(Play.Tile(view, "Sticker_Star"));
        Player.Drag(component.Items[0].transform.position, new Vector3(-100f, -200f));
        Player.Drag(Play.Tile(view, "Sticker_Heart").transform.position, new Vector3(-100f, 200f));
        GameObject[] kept = component.Items.ToArray();
        Player.Tap(Play.Tile(view, "Sticker_Star"));

        // Taking the newest sticker back to the tray must leave the first two objects in place and
        // keep their ids in order.
        Player.Drag(component.Items[2].transform.position, Play.Tile(view, "Sticker_Heart").transform.position);
        Assert.Equal(kept, component.Items);
        Assert.Equal(new[] { "Sticker_Star", "Sticker_Heart" }, component.ItemIds);
        Assert.Empty(Host.Exceptions);
    }
}
