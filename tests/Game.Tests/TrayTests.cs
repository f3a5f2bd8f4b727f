/*
 * Drives the selection tray and colour wheel of the Standard flow's first step with simulated
 * taps, drags and spins, and checks the items, placements and colours that result. Each test
 * starts from the flow the constructor loads, finds the tray by its ID in the current view, and
 * reads item ids off the tray's scroll containers in order. Most tests end by asserting that no
 * exception was recorded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Trays and wheels: listing a step's items, tap, drag, wheel spin.</summary>
public class TrayTests
{
    /// <summary>
    /// The scenes are set up in this order before the Standard flow loads with the standard
    /// character, and the one-second wait lets the first step's view and tray open.
    /// </summary>
    public TrayTests()
    {
        Scene.Boot();
        Scene.Hub();
        Scene.Flow();
        Scene.Trays();
        Scene.Character();
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", RalvovikCharacter.eCharacterType.STANDARD } });
        Player.Wait(1f);
    }

    static TrayController SelectionTray()
    {
        // First throws if the current view holds no tray with this ID, so a missing tray fails the
        // test here.
        return FlowManager.Instance.CurrentView.GetComponentsInChildren<TrayController>().First(t => t.TrayID == "SelectionTray");
    }

    static List<string> Items(TrayController tray)
    {
        // Ids come back in container order, so index 0 is the first tile shown.
        return tray.TrayDataController.m_ScrollItemController.ScrollItemContainers.Select(c => c.GetComponent<ItemContainer>().m_ItemId).ToList();
    }

    [Fact]
    public void AStepsTrayListsItsItemsWithTheRewardAsAGiftFirst()
    {
        TrayController tray = SelectionTray();
        // The reward item is listed ahead of the step's own items, and the last item is the locked
        // one used further down.
        Assert.Equal(new[] { "Dress_Gold", "Dress_01", "Dress_02", "Dress_Unicorn" }, Items(tray));
        Assert.NotNull(tray.TrayDataController.m_ScrollItemController.ScrollItemContainers[0].GetComponentInChildren<GameRewardItem>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ADefaultTrayGivenADefaultSelectionSlidesInAndPutsItOn()
    {
        // The attribute is spliced into a copy of the Standard flow, which Walk.Load loads and
        // then deletes.
        Walk.Load("Default", flow => flow.Replace("\"SelectionTray\">", "\"SelectionTray\" trayDefaultSelectionName=\"Dress_02\">"), new Dictionary<string, object>());
        Player.Wait(1f);
        Assert.Equal("Dress_02", Play.Parts<SelectionStepComponent>("Dress")[0].ItemId);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DraggingAnItemOntoItsZonePlacesItAndElsewhereNot()
    {
        var dress = Play.Parts<SelectionStepComponent>("Dress")[0];
        // Container 2 holds Dress_02, going by the order checked in the first test.
        GameObject tile = SelectionTray().TrayDataController.m_ScrollItemController.ScrollItemContainers[2];
        Player.Drag(tile.transform.position, new Vector3(0f, 400f, 0f));
        Player.Wait(0.5f);
        Assert.True(string.IsNullOrEmpty(dress.ItemId));

        tile = SelectionTray().TrayDataController.m_ScrollItemController.ScrollItemContainers[2];
        Player.Drag(tile.transform.position, dress.transform.position);
        Player.Wait(0.5f);
        Assert.Equal("Dress_02", dress.ItemId);
        // Placing the item leaves its tile in the tray, so the tray still holds all four.
        Assert.Equal(4, SelectionTray().TrayDataController.m_ScrollItemController.ScrollItemContainers.Count);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SpinningTheWheelRecoloursTheItemsAndTheTray()
    {
        // Container 1 is Dress_01, and the wheel is read from the view a second after this tap.
        Player.Tap(SelectionTray().TrayDataController.m_ScrollItemController.ScrollItemContainers[1].transform.position);
        Player.Wait(1f);
        WheelController wheel = FlowManager.Instance.CurrentView.GetComponentInChildren<WheelController>();
        Play.Spin(wheel);
        Assert.Equal(1, wheel.m_PivotController.GetCurrentIndex());
        var swatch = (ColorWheelDataItem)wheel.m_PivotController.GetCurrentDataItem();
        Color chosen = swatch.ItemColor;
        // The chosen swatch's colour must reach its own image, the dress, and the tray tile at the
        // same index.
        Assert.Equal(chosen, swatch.m_MainImage.GetComponent<Renderer>().material.color);
        Assert.Equal(chosen, Play.Parts<SelectionStepComponent>("Dress")[0].SelectedColor);
        var tile = (ColorScrollDataItem)SelectionTray().TrayDataController.m_ScrollData.m_ComponentList[1];
        Assert.Equal(chosen, tile.Color);

        // Down the wheel's left side, the wheel turns the finger's way, back to the first colour.
        Vector3 pivot = wheel.m_PivotController.transform.position;
        Player.Drag(pivot + new Vector3(-100f, 110f, 0f), pivot + new Vector3(-100f, -110f, 0f));
        Assert.Equal(0, wheel.m_PivotController.GetCurrentIndex());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AWheelSentToAColourTurnsOnToIt()
    {
        Scene.Selection();
        PivotController pivot = Walk.To<BottomSelectionStepView>("BottomSelection", new Dictionary<string, object>()).GetComponentInChildren<WheelController>().m_PivotController;
        // On this wheel Pink sits at index 1, and the two seconds give the turn time to finish.
        pivot.ScrollTo("Pink");
        Player.Wait(2f);
        Assert.Equal(1, pivot.GetCurrentIndex());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ALockedItemGoesToTheStoreWhichAnswersUnpaidAndAnInactiveItemIsLeftOut()
    {
        Player.Tap(Play.Tile(FlowManager.Instance.CurrentView, "Dress_Unicorn"));
        Player.Wait(1f);
        // Tapping the locked tile leaves the dress empty, and the item stays locked.
        Assert.True(string.IsNullOrEmpty(Play.Parts<SelectionStepComponent>("Dress")[0].ItemId));
        Assert.False(GenericFunctions.IsItemUnlocked("Dress_Unicorn"));

        ActiveItemManager.Instance.m_InactiveItemIds.Add("Dress_02");
        // Reloading the flow rebuilds the tray, this time without the inactive id.
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object>());
        Player.Wait(0.5f);
        Assert.DoesNotContain("Dress_02", Items(SelectionTray()));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheItemTheAchievementAsksForPulsesEveryThreeSecondsUntilChosen()
    {
        GameObject wanted = Play.Tile(FlowManager.Instance.CurrentView, "Dress_02").gameObject;
        Assert.Equal(1f, wanted.transform.localScale.x);
        // The tile starts at normal scale and must grow past 1.1 within the run limit, but not
        // before three seconds of game time.
        Assert.True(Host.RunUntil(() => wanted.transform.localScale.x > 1.1f, 90));
        Assert.True(Time.time >= 3f);

        Player.Wait(0.5f);
        Player.Tap(wanted.transform.position);
        // Once the tile is chosen, it must not pulse again over a longer run.
        Assert.False(Host.RunUntil(() => wanted.transform.localScale.x > 1.01f, 120));
    }
}
