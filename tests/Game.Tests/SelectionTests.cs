/*
 * Checks the princess and her selection parts. SelectionTests builds just the boot, flow, trays,
 * character and selection pieces, loads the Standard flow with a character card and calls the
 * parts directly with SetItem, OnColorChanged and actions parsed from flow XML. SelectionStepTests
 * starts the full game and drives the selection steps through their views, trays, wheel and choice
 * popup. Both read parts through Play.Parts and records through the current step's AddedItems and
 * StepParameters.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The character and its selection parts: dress, bottom, shoes, gems, wings, hair.</summary>
public class SelectionTests
{
    /// <summary>
    /// Builds the scene piece by piece instead of the whole game, so each test reaches the
    /// princess's parts without walking the flow.
    /// </summary>
    public SelectionTests()
    {
        Scene.Boot();
        Scene.Flow();
        Scene.Trays();
        Scene.Character();
        Scene.Selection();
    }

    /// <summary>
    /// Loads the flow with the given card, takes the persistent Princess, and refreshes her
    /// component list before her parts are used.
    /// </summary>
    static RalvovikCharacter Load(Dictionary<string, object> card)
    {
        StepManager.Instance.LoadGameFlow("Standard", card);
        var princess = (RalvovikCharacter)StepManager.Instance.LoadPersistentObject("Princess");
        princess.RefreshComponentList();
        return princess;
    }

    static RalvovikCharacter Load()
    {
        return Load(new Dictionary<string, object> { { "CharacterType", "STANDARD" } });
    }

    static GameObject Item(string folder, string id)
    {
        // Loads an item asset from the "GameItems/" folder plus the given folder, which callers
        // pass with a trailing slash.
        return (GameObject)GameAssetLoader.LoadAssetItem(null, id, "GameItems/" + folder);
    }

    static Color Tint(GameObject item)
    {
        // Reads the "_BaseColor" of the item's renderer material, the colour the tint asserts
        // compare.
        return item.GetComponent<Renderer>().material.GetColor("_BaseColor");
    }

    /// <summary>Runs an action written as the flow file writes it.</summary>
    internal static void Run(StepItem item, string action)
    {
        // Parses the action XML string, then hands the parsed element to the item as a StepAction,
        // the same form an action takes in the flow file.
        var parser = new Mono.Xml.SecurityParser();
        parser.LoadXml(action);
        item.ExecuteAction(new StepAction(parser.ToXml()));
    }

    [Fact]
    public void TheCardBuildsFaceArmsTailHairWingsAndSkin()
    {
        // The card chooses a fairy face, the second pose, a tail, curly hair, the first wings and
        // brown skin. After one frame, every part should be built.
        RalvovikCharacter princess = Load(new Dictionary<string, object>
        {
            { "CharacterType", RalvovikCharacter.eCharacterType.FAIRY }, { "FaceType", RalvovikCharacter.eFaceTypes.FAIRY },
            { "BustType", RalvovikCharacter.eBustType.POSE2 }, { "BottomType", RalvovikCharacter.eBottomType.TAIL },
            { "HairStyle", HairCustomizationComponent.eHairType.CURLY }, { "WingsOnCharacter", "Wings_01" },
            { "SkinType", RalvovikCharacter.eSkinType.BROWN }
        });
        Host.Frame();

        Color skin = RalvovikCharacter.BROWN_SKIN_COLOR;
        Assert.Equal("Fairy", princess.m_HeadAnchor.GetChild(0).name);
        // The brown skin colour is applied to the head, the tail and the first skin element. The
        // arm outline gets the matching brown outline colour instead.
        Assert.Equal(skin, Tint(princess.m_HeadAnchor.GetChild(0).gameObject));
        Assert.Equal("Arms_Pose2", princess.m_ArmAnchor.GetChild(0).name);
        // Only one arm object is left under the arm anchor.
        Assert.Equal(1, princess.m_ArmAnchor.childCount);
        Assert.Equal(RalvovikCharacter.BROWN_SKIN_OUTLINE_COLOR, princess.m_ArmObject.m_OutlineColorableObjects[0].material.GetColor("_BaseColor"));
        Assert.Equal(skin, Tint(princess.m_BottomSelectionComponent.Item));
        Assert.Equal("MermaidTail", princess.m_BottomSelectionComponent.ItemId);
        Assert.Equal("Curly", princess.m_HairComponent.ItemId);
        Assert.NotNull(princess.m_HairComponent.Item.GetComponent<Renderer>().material.GetTexture("_RampTex"));
        Assert.True(princess.m_WingSelectionComponent.Item.activeInHierarchy);
        Assert.Equal(skin, Tint(princess.m_SkinElements[0].gameObject));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ReplacingAnItemTakesBackItsRecordAndItsTick()
    {
        Load();
        var dress = Play.Parts<DressSelectionComponent>("Dress")[0];
        AchievementRequirement requirement = StepManager.Instance.GameFlow.CurrentAchievement.Requirements[0];
        // Picking Dress_02 completes the achievement's first requirement. Replacing it with
        // Dress_01 removes the Dress_02 record and un-completes the requirement.
        dress.SetItem("Dress_02", Item("Dresses/", "Dress_02"));
        Assert.True(requirement.IsCompleted);

        dress.SetItem("Dress_01", Item("Dresses/", "Dress_01"));
        Assert.False(StepManager.Instance.GetCurrentStep().AddedItems.ContainsKey("Dress_02"));
        Assert.False(requirement.IsCompleted);
    }

    [Fact]
    public void AColourChangeTintsTheItemsAndIsSharedWithTheFlow()
    {
        Load();
        var dress = Play.Parts<DressSelectionComponent>("Dress")[0];
        dress.SetItem("Dress_01", Item("Dresses/", "Dress_01"));
        Color blue = new Color(0.2f, 0.4f, 1f);

        // The dress takes the colour as its tint, and its highlight is the same colour lightened
        // by 0.3. The colour is also stored in the flow under "DressColor".
        dress.OnColorChanged(blue);
        Assert.Equal(blue, Tint(dress.Item));
        Assert.Equal(blue.Lighten(0.3f), dress.Item.GetComponent<Renderer>().material.GetColor("_HighlightColor"));
        Assert.Equal(blue, StepManager.Instance.GameFlow.FlowCustomizations["DressColor"]);

        // A dress picked later keeps the stored colour.
        dress.SetItem("Dress_02", Item("Dresses/", "Dress_02"));
        Assert.Equal(blue, Tint(dress.Item));

        // The fur colour is set before the mane exists. The mane, made later with one quad, picks
        // the colour up after a frame.
        Scene.Make<FurSelectionStepComponent>("Fur").OnColorChanged(blue);
        var mane = Scene.Make<FurColorableSelection>("Mane");
        mane.m_ColorableObjects.Add(Scene.Quad(mane));
        Host.Frame();
        Assert.Equal(blue, mane.renderer.material.color);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CopyAndCopyToCarryPartsBetweenTwoCharacters()
    {
        Load();
        // A second princess loses her Hair part, so she has no hair to copy to or from.
        RalvovikCharacter twin = GameAssetLoader.LoadAssetItem<RalvovikCharacter>("Princess", "Characters/");
        Object.DestroyImmediate(twin.m_HairComponent.gameObject);
        twin.RefreshComponentList();
        var gem = Play.Parts<GemSelectionStepComponent>("Tiara")[1];
        gem.SetItem("Gem_Ruby", Item("Gems/", "Gem_Ruby"));
        ((WingsSelectionStepComponent)twin.CharacterParts["Wings"][0]).SetItem("Wings_01", Item("Wings/", "Wings_01"));

        // Copy brings the princess's tiara into the twin. CopyTo sends the twin's wings to the
        // princess. The Fur and Hair actions only log, as the existing comment says.
        Run(twin, "<Action actionType=\"Copy\" itemID=\"Twin\" copyFrom=\"Princess\" copyType=\"Tiara\"/>");
        Run(twin, "<Action actionType=\"CopyTo\" itemID=\"Twin\" copyTo=\"Princess\" copyType=\"Wings\"/>");
        // A part the source lacks, or this one lacks, is only logged.
        Run(twin, "<Action actionType=\"Copy\" itemID=\"Twin\" copyFrom=\"Princess\" copyType=\"Fur\"/>");
        Run(twin, "<Action actionType=\"Copy\" itemID=\"Twin\" copyFrom=\"Princess\" copyType=\"Hair\"/>");
        Run(twin, "<Action actionType=\"CopyTo\" itemID=\"Twin\" copyTo=\"Princess\" copyType=\"Hair\"/>");
        Host.Frame();

        var copied = (GemSelectionStepComponent)twin.CharacterParts["Tiara"][1];
        Assert.Equal("Gem_Ruby", copied.ItemId);
        // The copied gem is a separate object, tinted with the tiara colour.
        Assert.NotSame(gem.Item, copied.Item);
        Assert.Equal(gem.m_TiaraColor, Tint(copied.Item));
        // The twin's first anchor stays empty, as the princess's is.
        Assert.True(((GemSelectionStepComponent)twin.CharacterParts["Tiara"][0]).IsAvailable);
        var wings = Play.Parts<WingsSelectionStepComponent>("Wings")[0];
        Assert.Equal("Wings_01", wings.ItemId);
        Assert.True(wings.gameObject.activeSelf);
        // The princess's wings component becomes active, but the wings item itself stays hidden.
        Assert.False(wings.Item.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AGemHintPlaysOnItsAnchorAndTellsWhenItEnds()
    {
        Load();
        // Uses the third tiara anchor. Its hint animation plays on that anchor's hint object.
        var gem = Play.Parts<GemSelectionStepComponent>("Tiara")[2];
        var heard = new Heard();
        gem.RegisterObserver(heard);
        Host.Frame();

        gem.StartHint();
        Assert.True(gem.m_Hint.gameObject.activeSelf);
        Assert.True(gem.m_Hint.m_MainHintAnimation.isPlaying);
        Assert.True(Host.RunUntil(() => heard.Count > 0, 60));
        // The observer hears exactly one event, OnHintEnded, within a limit of 60.
        Assert.Equal(new object[] { GemSelectionStepComponent.eGemSelectionEvents.OnHintEnded }, heard);

        // A gem placed on the anchor takes the tiara colour.
        gem.SetItem("Gem_Emerald", Item("Gems/", "Gem_Emerald"));
        Assert.Equal(gem.m_TiaraColor, Tint(gem.Item));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WingsOpenAndFoldOntoEachOtherOverTheirTransition()
    {
        Load();
        var wings = Play.Parts<WingsSelectionStepComponent>("Wings")[0];
        wings.gameObject.SetActive(true);
        wings.SetItem("Wings_01", Item("Wings/", "Wings_01"));
        WingsItem item = wings.WingsItem;

        // Opening the wings plays the "OpenWings" animation.
        wings.OpenWings();
        Assert.True(item.m_WingAnimations.IsPlaying("OpenWings"));

        // Halfway through the transition, the left wing sits between -99 and -1 on x. The right
        // wing mirrors it at the opposite x, and its scale on x is inside (-0.9, 0.9).
        item.SuperposeWings();
        Player.Wait(WingsItem.WING_TRANSITION_IN_SECONDS / 2f);
        float left = item.m_LeftWing.transform.localPosition.x;
        Assert.InRange(left, -99f, -1f);
        Assert.Equal(-left, item.m_RightWing.transform.localPosition.x, 3);
        Assert.InRange(item.m_RightWing.transform.localScale.x, -0.9f, 0.9f);

        // At the end of the transition, the right wing rests at the origin with unit scale.
        Player.Wait(WingsItem.WING_TRANSITION_IN_SECONDS / 2f);
        Assert.Equal(Vector3.zero, item.m_RightWing.transform.localPosition);
        Assert.Equal(Vector3.one, item.m_RightWing.transform.localScale);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MermaidDressesSwapTheLegsAndShoesSeatOnTheLegsShown()
    {
        RalvovikCharacter princess = Load();
        var dress = Play.Parts<DressSelectionComponent>("Dress")[0];
        var shoes = Play.Parts<ShoeSelectionStepComponent>("Shoes")[0];

        // A mermaid dress switches the shoes to the alternative legs. Shoes picked then sit on the
        // alternative anchor.
        dress.SetItem("Dress_Mermaid_01", Item("Dresses/", "Dress_Mermaid_01"));
        Assert.True(shoes.AlternativeLegs.activeSelf);
        Assert.False(shoes.DefaultLegs.activeSelf);
        shoes.SetItem("Shoes_01", Item("Shoes/", "Shoes_01"));
        Assert.NotNull(shoes.Item.transform.Find("LeftAlternativeAnchor/LeftFoot"));

        // SuperheroSuit02 puts the arms in Pose1 and brings the default legs back. Dress_01 then
        // gives Arms_Standard, tinted with the white skin colour.
        dress.SetItem("SuperheroSuit02", Item("Dresses/", "SuperheroSuit02"));
        Assert.Equal("Arms_Pose1", princess.m_ArmObject.name);
        Assert.True(shoes.DefaultLegs.activeSelf);
        dress.SetItem("Dress_01", Item("Dresses/", "Dress_01"));
        Assert.Equal("Arms_Standard", princess.m_ArmObject.name);
        Assert.Equal(RalvovikCharacter.WHITE_SKIN_COLOR, Tint(princess.m_ArmObject.gameObject));
    }

    [Fact]
    public void ATailHidesTheSkirtAndNewLegsTakeOverTheLegSwap()
    {
        RalvovikCharacter princess = Load();
        var dress = Play.Parts<DressSelectionComponent>("Dress")[0];
        BottomSelectionStepComponent bottom = princess.m_BottomSelectionComponent;
        dress.SetItem("Dress_Mermaid_01", Item("Dresses/", "Dress_Mermaid_01"));
        GameObject skirt = dress.Item.GetComponent<DressItem>().m_DressBottomItems[0];

        // A tail hides the mermaid dress's first bottom item, its skirt.
        bottom.SetItem("MermaidTail", Item("Bottom/", "MermaidTail"));
        Assert.False(skirt.activeSelf);

        // Swapping to Legs shows the skirt again. The shoes component now comes from inside the
        // new legs item, and because the mermaid dress is still on, it shows the alternative legs.
        bottom.SetItem("Legs", Item("Bottom/", "Legs"));
        var shoes = bottom.Item.GetComponentInChildren<ShoeSelectionStepComponent>();
        Assert.True(skirt.activeSelf);
        Assert.True(shoes.AlternativeLegs.activeSelf);
        Assert.False(shoes.DefaultLegs.activeSelf);
    }
}

/// <summary>The selection steps through their views and trays, as the flow opens them.</summary>
public class SelectionStepTests
{
    /// <summary>
    /// The blue used by the tail wheel test: 70/255, 130/255 and 1, or about 0.275, 0.51 and 1.
    /// </summary>
    static readonly Color BLUE = new Color(70f / 255f, 130f / 255f, 1f);

    /// <summary>
    /// Each test starts from a fresh game scene at the first step of the Standard flow.
    /// </summary>
    public SelectionStepTests()
    {
        Scene.Game();
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", "STANDARD" } });
        // The colour a dress put on leaves for the tail wheel.
        Play.Parts<DressSelectionComponent>("Dress")[0].OnColorChanged(Color.white);
    }

    static Step Current()
    {
        return StepManager.Instance.GetCurrentStep();
    }

    /// <summary>The player's choices: the bottom and the wings mode.</summary>
    static Dictionary<string, object> Choices(string bottom = "MermaidTail", string mode = null)
    {
        var choices = new Dictionary<string, object> { { "Bottom", new List<string> { bottom } } };
        if (mode != null)
            choices["Mode"] = mode;
        return choices;
    }

    /// <summary>
    /// Waits for the choice popup to become the current view, within a limit of 30, and returns its
    /// transform so its buttons can be found by name.
    /// </summary>
    static Transform Popup()
    {
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView is MultipleChoicePopup, 30));
        return FlowManager.Instance.CurrentView.transform;
    }

    [Fact]
    public void ATappedDressIsRecordedTicksTheAchievementShowsNextAndStaysOnInTheNextStep()
    {
        // After 0.5 seconds, the dress step is up and its Next button is still hidden.
        Player.Wait(0.5f);
        var view = Seen.Current<SelectionStepView>();
        Assert.False(view.m_NextButton.gameObject.activeSelf);

        Player.Tap(Play.Tile(view, "Dress_02"));
        var dress = Play.Parts<DressSelectionComponent>("Dress")[0];
        Assert.Equal("Dress_02", dress.ItemId);
        Assert.Equal(1f, Current().AddedItems["Dress_02"]);
        Assert.True(StepManager.Instance.GameFlow.CurrentAchievement.Requirements[0].IsCompleted);
        // The step records the choice once, completes the achievement requirement and stores the
        // dress in its parameters.
        Assert.Equal(new List<string> { "Dress_02" }, Current().StepParameters["Dress"]);
        Assert.True(view.m_NextButton.gameObject.activeSelf);

        // Next leads to the bottom step within a limit of 60. The dress and its parameter are
        // unchanged there.
        Player.Tap(view.m_NextButton);
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView is BottomSelectionStepView, 60));
        Player.Wait(0.5f);
        Assert.Equal("Dress_02", dress.ItemId);
        Assert.Equal(new List<string> { "Dress_02" }, Current().StepParameters["Dress"]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ALockedDressTriedTwiceLeavesTheStoreNoHandlerOnceTheStepIsOver()
    {
        Player.Wait(0.5f);
        var view = Seen.Current<SelectionStepView>();
        // The locked dress is tapped twice, then an unlocked dress is picked and the step ends.
        // Once the view has been destroyed, no purchase-succeeded handler may still target it. A
        // null delegate is treated as having no handlers.
        Player.Tap(Play.Tile(view, "Dress_Unicorn"));
        Player.Tap(Play.Tile(view, "Dress_Unicorn"));
        Player.Tap(Play.Tile(view, "Dress_02"));
        Player.Tap(view.m_NextButton);
        Assert.True(Host.RunUntil(() => view == null, 60));
        Assert.DoesNotContain(InAppStore.Instance.m_PurchaseSucceeded?.GetInvocationList() ?? new System.Delegate[0], d => d.Target == (object)view);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheTailWheelStartsAtTheDressColourAndTintsTheTailOnly()
    {
        // The dress colour is set to BLUE before walking, so the wheel opens at BLUE. The skin
        // colour is taken from the bottom before any tail is picked.
        Play.Parts<DressSelectionComponent>("Dress")[0].OnColorChanged(BLUE);
        var view = Walk.To<BottomSelectionStepView>("BottomSelection", Choices());
        WheelController wheel = view.GetComponentInChildren<WheelController>();
        Assert.Equal(BLUE, ((ColorWheelDataItem)wheel.m_PivotController.GetCurrentDataItem()).ItemColor);
        var bottom = Play.Parts<BottomSelectionStepComponent>("Bottom")[0];
        Color skin = bottom.SelectedColor;

        Player.Tap(Play.Tile(view, "MermaidTail"));
        Assert.Equal("MermaidTail", bottom.ItemId);
        Assert.Equal(BLUE, bottom.SelectedColor);
        // Spinning the wheel moves it off BLUE, and the tail takes the spun colour.
        Play.Spin(wheel);
        Color spun = ((ColorWheelDataItem)wheel.m_PivotController.GetCurrentDataItem()).ItemColor;
        Assert.NotEqual(BLUE, spun);
        Assert.Equal(spun, bottom.SelectedColor);

        // With Legs picked, spinning the wheel leaves the bottom at the skin colour.
        Player.Tap(Play.Tile(view, "Legs"));
        Play.Spin(wheel);
        Assert.Equal(skin, bottom.SelectedColor);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GemsHintOnEmptyAnchorsAndTapsFillTheAnchorsInTurnAfterTheTwirl()
    {
        var view = Walk.To<GemSelectionStepView>("GemSelection", Choices());
        List<GemSelectionStepComponent> gems = Play.Parts<GemSelectionStepComponent>("Tiara");
        // On entering the step, all three anchors are showing their hints.
        Assert.All(gems, gem => Assert.True(gem.m_Hint.gameObject.activeSelf));

        // A tapped gem goes to the first empty anchor in turn. The anchor stays available, and the
        // twirl plays, until the gem lands about a second later.
        Player.Tap(Play.Tile(view, "Gem_Ruby"));
        Assert.True(gems[0].IsAvailable);
        Assert.True(view.transform.Find("MagicTwirl(Clone)").animation.isPlaying);
        Player.Wait(1f);
        Assert.Equal("Gem_Ruby", gems[0].ItemId);
        // The hint on the second anchor must stop, then play again, each within a limit of 60.
        // After that, the filled first anchor is not hinting, and the third anchor still is.
        Assert.True(Host.RunUntil(() => !Hinting(gems[1]), 60) && Host.RunUntil(() => Hinting(gems[1]), 60));
        Assert.False(Hinting(gems[0]));
        Assert.True(Hinting(gems[2]));

        Player.Tap(Play.Tile(view, "Gem_Emerald"));
        Player.Wait(1f);
        // Next stays hidden while one anchor is still empty. It shows once the third anchor is
        // filled.
        Assert.False(view.m_NextButton.gameObject.activeSelf);
        Player.Tap(Play.Tile(view, "Gem_Ruby"));
        Player.Wait(1f);
        Assert.True(view.m_NextButton.gameObject.activeSelf);
        // With every anchor full, the next tap wraps round to the first anchor: Emerald, Emerald,
        // Ruby. The step's Tiara parameter matches.
        Player.Tap(Play.Tile(view, "Gem_Emerald"));
        Player.Wait(1f);
        Assert.Equal(new List<string> { "Gem_Emerald", "Gem_Emerald", "Gem_Ruby" }, gems.ConvertAll(g => g.ItemId));
        Assert.Equal(gems.ConvertAll(g => g.ItemId), Current().StepParameters["Tiara"]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ClearThroughTheTwirlTakesAGemOffAndLeavesAnEmptyAnchorEmpty()
    {
        // Loads the flow with a Clear tile added after the emerald tile. A dress is picked first,
        // so the walk leaves the dress step with a choice made.
        Walk.Load("GemClear", flow => flow.Replace("<ScrollItem id=\"Gem_Emerald\"/>", "<ScrollItem id=\"Gem_Emerald\"/><ScrollItem id=\"Clear\"/>"), new Dictionary<string, object> { { "CharacterType", "STANDARD" } });
        Player.Wait(0.5f);
        Player.Tap(Play.Tile(Seen.Current<SelectionStepView>(), "Dress_02"));
        var view = Walk.To<GemSelectionStepView>("GemSelection", Choices());
        List<GemSelectionStepComponent> gems = Play.Parts<GemSelectionStepComponent>("Tiara");
        // Three rubies fill anchors 0, 1 and 2. The first Clear empties the anchor next in turn,
        // anchor 0. The second Clear finds that anchor empty and does not move on to anchor 1, so
        // the result is "", Gem_Ruby, Gem_Ruby.
        foreach (string id in new[] { "Gem_Ruby", "Gem_Ruby", "Gem_Ruby", "Clear", "Clear" })
        {
            Player.Tap(Play.Tile(view, id));
            Player.Wait(1f);
        }
        Assert.Equal(new List<string> { "", "Gem_Ruby", "Gem_Ruby" }, gems.ConvertAll(g => g.ItemId));
        Assert.Equal(gems.ConvertAll(g => g.ItemId), Current().StepParameters["Tiara"]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AGemDroppedOnAnAnchorLandsThereAndOnTheDressIsTheWrongPlace()
    {
        var view = Walk.To<GemSelectionStepView>("GemSelection", Choices());
        List<GemSelectionStepComponent> gems = Play.Parts<GemSelectionStepComponent>("Tiara");

        // A ruby dragged onto the third anchor fills that anchor, not the first empty one.
        Play.DragOnto(Play.Tile(view, "Gem_Ruby"), gems[2]);
        Player.Wait(1f);
        // A gem dropped on the dress plays the wrong-location voice-over and places nothing.
        Play.DragOnto(Play.Tile(view, "Gem_Emerald"), Play.Parts<DressSelectionComponent>("Dress")[0]);
        Assert.Equal("RalvovikFF_InGame_GemWrongLocation", Seen.Voice());
        Player.Wait(1f);
        Assert.Equal(new List<string> { "", "", "Gem_Ruby" }, gems.ConvertAll(g => g.ItemId));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ClearTakesTheShoesOffAndEmptiesTheirSlot()
    {
        var view = Walk.To<SelectionStepView>("Selection", Choices("Legs"));
        var shoes = Play.Parts<ShoeSelectionStepComponent>("Shoes")[0];
        Player.Tap(Play.Tile(view, "Shoes_01"));
        Assert.Equal("Shoes_01", shoes.ItemId);

        // Clear empties the slot, removes the Shoes_01 record and stores an empty id in the Shoes
        // parameter.
        Player.Tap(Play.Tile(view, "Clear"));
        Assert.True(shoes.IsAvailable);
        Assert.Null(shoes.Item);
        Assert.False(Current().AddedItems.ContainsKey("Shoes_01"));
        Assert.Equal(new List<string> { "" }, Current().StepParameters["Shoes"]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheShoesStepReachedThroughLegsEndsOnNextWithOnePairOn()
    {
        // Choosing Legs leads to the shoes step. With one pair on, Next leads to the gem step
        // within a limit of 60.
        var view = Walk.To<SelectionStepView>("Selection", Choices("Legs"));
        Player.Tap(Play.Tile(view, "Shoes_01"));
        Player.Tap(view.m_NextButton);
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView is GemSelectionStepView, 60));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheChoicePopupSetsTheWingsModeAndALockedCapeOnlyOpensTheStore()
    {
        var view = Walk.To<WingsSelectionStepView>("WingsSelection", Choices());
        Transform popup = Popup();
        // The cape shows its lock. The wings do not.
        Assert.True(popup.Find("Cape/Lock").gameObject.activeSelf);
        Assert.False(popup.Find("Wings/Lock").gameObject.activeSelf);

        // Tapping the locked cape leaves the popup up. The cape stays locked, and no Mode is set.
        Player.Tap(popup.Find("Cape"));
        Assert.Same(popup, FlowManager.Instance.CurrentView.transform);
        Assert.False(GenericFunctions.IsItemUnlocked("Cape"));
        Assert.False(Current().StepParameters.ContainsKey("Mode"));

        // Tapping Wings closes the popup on the wings step, sets Mode and plays the wings intro
        // voice-over.
        Player.Tap(popup.Find("Wings"));
        Assert.Same(view, FlowManager.Instance.CurrentView);
        Assert.Equal("Wings", Current().StepParameters["Mode"]);
        Assert.Equal("RalvovikFF_InGame_WingsIntro", Seen.Voice());

        // Once the player picks wings, the item is shown and Next appears.
        Player.Tap(Play.Tile(view, "Wings_01"));
        var wings = Play.Parts<WingsSelectionStepComponent>("Wings")[0];
        Assert.Equal("Wings_01", wings.ItemId);
        Assert.True(wings.Item.activeInHierarchy);
        Assert.True(view.m_NextButton.gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NoWingsEndsTheStepAndSkipsTheWingsStepsAfterIt()
    {
        Walk.To<WingsSelectionStepView>("WingsSelection", Choices());
        // NoWings stores "NoWings" as the Mode of step 6, the wings step. The flow then moves
        // straight on to HairCustomization.
        Player.Tap(Popup().Find("NoWings"));
        Assert.Equal("NoWings", StepManager.Instance.GameFlow.GetStep(6).StepParameters["Mode"]);
        Assert.Equal("HairCustomization", Current().StepName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WingsOrCapeSetTheModeOnlyWhenSelectedAndASkipEndsTheStep()
    {
        var view = Walk.To<WingsSelectionStepView>("WingsSelection", Choices());
        // A choice of Wings with the NOTHING action keeps the flow at step 6. A choice of Cape
        // with SKIP_STEP moves on to WingsColoring. Neither call stores a Mode.
        view.GainFocus(new Dictionary<string, object> { { "MultipleChoiceChosenId", "Wings" }, { "MultipleChoiceAction", MultipleChoice.eActionType.NOTHING } });
        Assert.Equal(6, StepManager.Instance.CurrentStepIndex);
        view.GainFocus(new Dictionary<string, object> { { "MultipleChoiceChosenId", "Cape" }, { "MultipleChoiceAction", MultipleChoice.eActionType.SKIP_STEP } });
        Assert.False(StepManager.Instance.GameFlow.GetStep(6).StepParameters.ContainsKey("Mode"));
        Assert.Equal("WingsColoring", Current().StepName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheWingsPayoffOpensACopyOfTheWingsAndGoesOnAfterItsWait()
    {
        // Wings_01 is picked on the princess before walking to the payoff step.
        Play.Parts<WingsSelectionStepComponent>("Wings")[0].SetItem("Wings_01", (GameObject)GameAssetLoader.LoadAssetItem(null, "Wings_01", "GameItems/Wings/"));
        var view = Walk.To<WingsPayoffView>("WingsPayoff", Choices(mode: "Wings"), 0f);
        // The payoff holds its own wings part under "WingsPayoff", carrying the same item id. It
        // is shown and playing "OpenWings", while the princess is hidden.
        var wings = Play.Parts<WingsSelectionStepComponent>("Wings", "WingsPayoff")[0];
        Assert.Equal("Wings_01", wings.ItemId);
        Assert.True(wings.Item.activeInHierarchy);
        Assert.True(wings.WingsItem.m_WingAnimations.IsPlaying("OpenWings"));
        Assert.False(StepManager.Instance.LoadPersistentObject("Princess").gameObject.activeSelf);
        Assert.True(view.m_VFXs[0].isPlaying);

        // The view is still up at 0.9 seconds and gone by 1.1 seconds. By then, the payoff's wings
        // have been destroyed and its persistent object removed.
        Player.Wait(0.9f);
        Assert.Same(view, FlowManager.Instance.CurrentView);
        Player.Wait(0.2f);
        Assert.Equal("HairCustomization", Current().StepName);
        Assert.True(wings == null);
        Assert.False(StepManager.Instance.PersistentObjects.ContainsKey("WingsPayoff"));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// An anchor counts as hinting while its main hint animation is playing.
    /// </summary>
    static bool Hinting(GemSelectionStepComponent gem)
    {
        return gem.m_Hint.m_MainHintAnimation.isPlaying;
    }
}
