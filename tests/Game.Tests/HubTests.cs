/*
 * Tests of the character-selection hub, each starting from a fresh scene. Hub opens the hub with
 * optional parameters and finds its view, and OnCard reads a component from one card through the
 * ScrollItemController's containers by index. The tests cover hiding buttons while scrolling,
 * gift-box animations, starting a flow from a play button, returning from a flow to the gallery,
 * and the announcement card behind the age gate.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The character-selection hub: its cards, their gift boxes and play buttons, and the way back from a flow.</summary>
public class HubTests
{
    public HubTests()
    {
        Scene.Game();
    }

    static CharacterSelectionView Hub(Dictionary<string, object> parameters = null)
    {
        FlowManager.Instance.TriggerAction("GO_TO_CHARACTER_SELECTION", parameters);
        Host.Frame();
        // Found with FindObjectOfType rather than CurrentView, so the hub is still returned when
        // it hands straight on to another view, as the gallery does.
        return Object.FindObjectOfType<CharacterSelectionView>();
    }

    static T OnCard<T>(View hub, int index) where T : Component
    {
        // Index 0 is the first card. The first T found under that card's container is taken.
        return hub.GetComponentInChildren<ScrollItemController>().ScrollItemContainers[index].GetComponentInChildren<T>();
    }

    [Fact]
    public void ScrollingHidesTheCardButtonsAndTheCardItSnapsToShowsItsOwn()
    {
        var hub = Hub();
        // A 400-unit leftward drag at y -250 moves the list on to card 1. The wait below has a
        // limit of 30 and its result is not asserted.
        Player.Drag(new Vector3(150f, -250f), new Vector3(-250f, -250f));
        Host.RunUntil(() => hub.GetComponentInChildren<ScrollItemController>().SelectedIndex == 1, 30);

        // Card 0 is no longer selected, so its play button has its collider and its renderer off.
        Assert.False(OnCard<CharacterPlayButton>(hub, 0).collider.enabled);
        Assert.False(OnCard<CharacterPlayButton>(hub, 0).renderer.enabled);
        Assert.True(OnCard<CharacterPlayButton>(hub, 1).collider.enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AGiftBoxShowsItsNextRewardClosedAndACharacterWithoutOneShowsItInactive()
    {
        var hub = Hub();
        var gift = OnCard<CharacterSelectionRewardItem>(hub, 0);

        Assert.True(gift.m_RewardAnimation.IsPlaying("gift_box_close_idle"));
        // The closed box shows its next reward as a colour item under the icon anchor.
        Assert.Equal(new Color(0.92941177f, 0.2627451f, 1f), gift.m_RewardIconAnchor.GetComponentInChildren<ColorScrollDataItem>().Color);
        Assert.True(gift.transform.Find("Box").gameObject.activeSelf);
        // Card 1 has no gift, so its reward item plays the inactive idle.
        Assert.True(OnCard<CharacterSelectionRewardItem>(hub, 1).m_RewardAnimation.IsPlaying("idle_inactive"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OnceAllItsCharactersAchievementsAreDoneTheGiftBoxShowsItOpen()
    {
        // Every Standard achievement is marked done before the hub opens, so card 0 reads the
        // completed state when it is built.
        foreach (Achievement achievement in AchievementManager.Instance.GetAchievements("Standard").Values)
            achievement.IsCompleted = true;

        Assert.True(OnCard<CharacterSelectionRewardItem>(Hub(), 0).m_RewardAnimation.IsPlaying("item_idle"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void APlayButtonStartsTheFlowWithItsCardsCharacter()
    {
        var hub = Hub();
        var list = hub.GetComponentInChildren<ScrollItemController>();
        // Snaps to card 1 in code instead of dragging and waits for the selection before its
        // button is tapped.
        list.SnapToItem(1);
        Host.RunUntil(() => list.SelectedIndex == 1, 30);
        Player.Tap(OnCard<CharacterPlayButton>(hub, 1));

        Dictionary<string, object> character = StepManager.Instance.GameFlow.FlowCustomizations;
        Assert.IsType<SelectionStepView>(FlowManager.Instance.CurrentView);
        // Card 1's character, ASIAN with black hair, ends up in the flow's customizations.
        Assert.Equal(RalvovikCharacter.eCharacterType.ASIAN, character["CharacterType"]);
        Assert.Equal(CharacterDataController.BLACK_HAIR_COLOR, character["HairColor"]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BackFromAFlowTheHubLetsItsObjectsGoAndOpensTheGalleryOnTheNewestPhoto()
    {
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object>());
        StepItem princess = StepManager.Instance.LoadPersistentObject("Princess");
        GalleryTests.AddPhoto(Color.red);
        GalleryItemData photo = GalleryTests.AddPhoto(Color.blue);
        // SHOW_LAST_IMAGE_KEY "true" is the value the payoff passes on its way back to the hub.
        Hub(new Dictionary<string, object> { { CharacterSelectionView.SHOW_LAST_IMAGE_KEY, "true" } });

        // The Princess loaded for the flow is destroyed and the persistent set emptied, with the
        // Unity null comparison catching the destroyed object.
        Assert.True(princess == null);
        Assert.Empty(StepManager.Instance.PersistentObjects);
        // The hub moves on to the gallery with PAYOFF_PARAM set to the newest photo's index.
        Assert.Equal(photo.ItemIndex, Assert.IsType<CustomGalleryView>(FlowManager.Instance.CurrentView).Parameters[CustomGalleryView.PAYOFF_PARAM]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheAnnouncementCardAsksTheAgeGateAndTheAnnouncedAppOpensOnlyPastIt()
    {
        var log = new System.IO.StringWriter();
        // Console output is captured so the telemetry and opening lines can be searched.
        System.Console.SetOut(log);
        try
        {
            var hub = Hub();
            Player.Drag(new Vector3(250f, -250f), new Vector3(-350f, -250f));
            // Two drags take the list to card 2, the announcement card.
            Player.Drag(new Vector3(250f, -250f), new Vector3(-350f, -250f));
            Assert.True(Host.RunUntil(() => hub.GetComponentInChildren<ScrollItemController>().SelectedIndex == 2, 60));
            Player.Tap(OnCard<RalvovikAnnouncementButton>(hub, 2));
            // A wrong answer at the gate must not open the announced app.
            Gate.Answer(false);
            Player.Wait(0.5f);
            Assert.DoesNotContain("the announced app opens", log.ToString());

            Player.Tap(OnCard<RalvovikAnnouncementButton>(hub, 2));
            Gate.Answer(true);
            Player.Wait(0.5f);
            Assert.Contains("[Telemetry] CrossPromotionannouncement_Code_Result Success", log.ToString());
            Assert.Contains("the announced app opens", log.ToString());
        }
        finally
        {
            // A new auto-flushing writer on standard output replaces the capture, so later tests
            // do not write into this StringWriter.
            System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        }
        Assert.Empty(Host.Exceptions);
    }
}
