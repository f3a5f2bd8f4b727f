/*
 * Tests of the gallery and of the payoff that feeds it. Each test starts from a fresh scene, seeds
 * photos through AddPhoto the way the payoff does, then drives views with FlowManager actions,
 * simulated taps, drags and waits. Each test then checks what the views show, what lies on disk
 * and that Host logged no exception. Payoff runs the Standard flow up to the signature panel, and
 * the achievement, signature and flash tests build on it. Open, Slot and Message read the current
 * view, one gallery cell item and the text of the current message box.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The payoff photo and signature, the gallery, the photo view and the hub's gallery card.</summary>
public class GalleryTests
{
    public GalleryTests()
    {
        // xUnit builds a new instance for each test, so every test starts from the scene
        // Scene.Game sets up.
        Scene.Game();
    }

    /// <summary>Adds a photo of one colour as the payoff does.</summary>
    internal static GalleryItemData AddPhoto(Color color)
    {
        // The full-resolution copy goes in under FULL_RESOLUTION_PARAM, and the thumbnail is
        // passed directly. Both are 4 by 3 textures of the one colour, built by two separate calls
        // so they are separate texture objects.
        var parameters = new Dictionary<string, object> { { GalleryItemManager.FULL_RESOLUTION_PARAM, Scene.Texture(4, 3, (x, y) => color) } };
        GalleryItemManager.Instance.AddToGallery(Scene.Texture(4, 3, (x, y) => color), parameters);
        // The new item is read back as the last entry of GalleryItems, so the helper expects
        // AddToGallery to append.
        GalleryItemData item = GalleryItemManager.Instance.GalleryItems.Last();
        // Puts the full-resolution image on disk, so the file-count and restart tests have files
        // to find.
        item.SaveFullResImage();
        return item;
    }

    /// <summary>
    /// Without a key the action gets null parameters rather than an empty dictionary. The cast
    /// throws if a view of another type ends up current.
    /// </summary>
    static T Open<T>(string action, string key = null, object value = null) where T : View
    {
        FlowManager.Instance.TriggerAction(action, key == null ? null : new Dictionary<string, object> { { key, value } });
        // One frame lets the view the action opens become current before it is read.
        Host.Frame();
        return (T)FlowManager.Instance.CurrentView;
    }

    /// <summary>
    /// The standard flow run from its transition to the payoff, the princess in Dress_02 and the
    /// achievement's other requirements met or not, until the signature panel is in.
    /// </summary>
    static PayoffStepView Payoff(bool allRequirementsMet)
    {
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", "STANDARD" } });
        // Gives the flow's first step view a second to come in before its tile is tapped.
        Player.Wait(1f);
        Player.Tap(Play.Tile(FlowManager.Instance.CurrentView, "Dress_02"));
        // The |= leaves requirements already done as they are and forces the rest complete only
        // when allRequirementsMet is true.
        foreach (AchievementRequirement requirement in StepManager.Instance.GameFlow.CurrentAchievement.Requirements)
            requirement.IsCompleted |= allRequirementsMet;
        // With the index set to 11 by reflection, GoToNextStep jumps straight to the flow's
        // transition to the payoff, skipping the steps between.
        Scene.Set(StepManager.Instance, "m_CurrentStepIndex", 11);
        StepManager.Instance.GoToNextStep();
        // Waits, with a limit of 300, until the payoff view is current and its Signature/Confirm
        // button is active, which is when the signature panel is in.
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView is PayoffStepView view && view.transform.Find("Signature/Confirm").gameObject.activeSelf, 300));
        return (PayoffStepView)FlowManager.Instance.CurrentView;
    }

    static GalleryScrollDataCellItem Slot(CustomGalleryView gallery, int cell, int item)
    {
        return gallery.m_ScrollData.Cells[cell].CellItems[item];
    }

    static string Message()
    {
        // Newlines become spaces so that wrapped message text compares equal to one-line strings.
        return ((MessageBoxPopup)FlowManager.Instance.CurrentView).m_MessageText.GetComponent<TextMesh>().text.Replace('\n', ' ');
    }

    [Fact]
    public void TheGalleryListsThePhotosNewestFirstAndHomeClosesIt()
    {
        GalleryItemData older = AddPhoto(Color.red), newer = AddPhoto(Color.blue);
        var gallery = Open<CustomGalleryView>("GO_TO_GALLERY");

        // Newest first: the blue photo added second fills cell 0, item 0, and the red one item 1.
        Assert.Same(newer, Slot(gallery, 0, 0).GalleryItem);
        // Grid slots show the thumbnail Image, not the full-resolution texture.
        Assert.Same(older.Image, Slot(gallery, 0, 1).m_PhotoRenderer.material.mainTexture);
        // With only two photos the third slot of the first cell stays hidden.
        Assert.False(Slot(gallery, 0, 2).gameObject.activeSelf);

        Player.Tap(gallery.m_HomeButton);
        // Home closes the gallery outright, leaving no current view.
        Assert.Null(FlowManager.Instance.CurrentView);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AfterAPayoffTheNewPhotoShowsLargeThenGoesIntoItsCell()
    {
        // A gallery may have no parents' corner button: it never shows it.
        Scene.Set(((GameObject)Resources.Load("Views/CustomGalleryView")).GetComponent<CustomGalleryView>(), "m_ParentsCornerButton", null);
        AddPhoto(Color.red);
        GalleryItemData item = AddPhoto(Color.blue);
        var gallery = Open<CustomGalleryView>("GO_TO_GALLERY", CustomGalleryView.PAYOFF_PARAM, item.ItemIndex);
        // The large copy is told apart from the grid's items as the only cell item whose parent is
        // the gallery itself.
        var copy = gallery.GetComponentsInChildren<CustomGalleryScrollDataCellItem>().Single(c => c.transform.parent == gallery.transform);

        // Unlike the grid, the large copy shows the full-resolution texture.
        Assert.Same(item.FullResolution, copy.m_PhotoRenderer.material.mainTexture);
        // While the copy is up, the photo's own slot and the Home button stay hidden.
        Assert.False(Slot(gallery, 0, 0).gameObject.activeSelf);
        Assert.False(gallery.m_HomeButton.gameObject.activeSelf);

        Player.Wait(7f);
        // A destroyed Unity object compares equal to null through Unity's overloaded ==, which
        // Assert.Null would not see, hence the plain comparison.
        Assert.True(copy == null);
        Assert.True(Slot(gallery, 0, 0).gameObject.activeSelf);
        Assert.True(gallery.m_HomeButton.gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATapOpensThePhotoAndTheViewDeletesItOnceConfirmedAndTheHubCardShowsTheOneBefore()
    {
        GalleryItemData older = AddPhoto(Color.red), item = AddPhoto(Color.blue);
        // The hub's CharacterGallery card is the way into the gallery here.
        var card = Open<CharacterSelectionView>("GO_TO_CHARACTER_SELECTION").transform.Find("CharacterGallery");
        Player.Tap(card);
        var gallery = (CustomGalleryView)FlowManager.Instance.CurrentView;

        // Slot 0 of cell 0 holds the newest photo, the one being deleted.
        Player.Tap(Slot(gallery, 0, 0));
        var view = (GalleryPhotoView)FlowManager.Instance.CurrentView;
        Assert.Same(item.FullResolution, view.m_Photo.m_PhotoRenderer.material.mainTexture);

        // Deleting takes two message boxes: a confirmation, then a notice that it was done.
        Player.Tap(view.m_DeleteButton);
        Assert.Equal("Delete this photo?", Message());
        Player.Tap(((MessageBoxPopup)FlowManager.Instance.CurrentView).m_OKButton);
        Assert.Equal("The photo was deleted.", Message());
        Player.Tap(((MessageBoxPopup)FlowManager.Instance.CurrentView).m_OKButton);

        Assert.Same(gallery, FlowManager.Instance.CurrentView);
        Assert.DoesNotContain(item, GalleryItemManager.Instance.GalleryItems);
        Assert.Equal(2, Directory.GetFiles(GalleryItemManager.Folder).Length);
        // With one photo left, the second slot of the first cell is hidden again.
        Assert.False(Slot(gallery, 0, 1).gameObject.activeSelf);
        Player.Tap(gallery.m_HomeButton);
        // After Home, the hub card falls back to the remaining older photo's full-resolution
        // texture.
        Assert.Same(older.FullResolution, card.Find("Photo").renderer.material.mainTexture);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CancellingTheDeletionKeepsThePhoto()
    {
        GalleryItemData item = AddPhoto(Color.blue);
        // Opened directly, the photo view takes the item object itself under ITEM_PARAM rather
        // than an index.
        var view = Open<GalleryPhotoView>("GO_TO_GALLERY_PHOTO_VIEW", GalleryPhotoView.ITEM_PARAM, item);

        Player.Tap(view.m_DeleteButton);
        Player.Tap(((MessageBoxPopup)FlowManager.Instance.CurrentView).m_CancelButton);

        Assert.Same(view, FlowManager.Instance.CurrentView);
        Assert.Single(GalleryItemManager.Instance.GalleryItems);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ThePhotoViewSavesToTheLibraryUnlessItIsRestricted()
    {
        GalleryItemData item = AddPhoto(Color.blue);
        var view = Open<GalleryPhotoView>("GO_TO_GALLERY_PHOTO_VIEW", GalleryPhotoView.ITEM_PARAM, item);
        // Saved photos land in a folder named Ralvovik under SharingManager.LibraryFolder.
        string album = Path.Combine(SharingManager.LibraryFolder, "Ralvovik");

        Player.Tap(view.m_DownloadButton);
        // A frame passes before the file is looked for.
        Host.Frame();
        Assert.Single(Directory.GetFiles(album));
        Assert.Equal("The photo was saved.", Message());

        Player.Tap(((MessageBoxPopup)FlowManager.Instance.CurrentView).m_OKButton);
        // Once the library is restricted, a second tap shows the refusal and adds no file, so the
        // count stays at one.
        SharingManager.Instance.m_IsLibraryRestricted = true;
        Player.Tap(view.m_DownloadButton);
        Assert.Equal("Saving photos is not allowed on this device.", Message());
        Assert.Single(Directory.GetFiles(album));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheHubCardShowsTheNewestPhotoAndOpensTheGallery()
    {
        AddPhoto(Color.red);
        GalleryItemData newest = AddPhoto(Color.blue);
        // Only the newest photo gets a signature, so the card's Photo/Signature child is checked
        // against it.
        newest.SaveSignature(Scene.Texture(4, 3, (x, y) => Color.green));
        var card = Scene.GalleryCard(null);
        // One frame for the card to read the gallery before its textures are checked.
        Host.Frame();

        Assert.Same(newest.FullResolution, card.transform.Find("Photo").renderer.material.mainTexture);
        Assert.Same(newest.Signature, card.transform.Find("Photo/Signature").renderer.material.mainTexture);

        Player.Tap(card.GetComponentInChildren<UIButton>());
        Assert.IsType<CustomGalleryView>(FlowManager.Instance.CurrentView);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WithNoPhotoTheHubCardShowsTheLogo()
    {
        var card = Scene.GalleryCard(null);
        Host.Frame();

        Assert.False(card.transform.Find("Photo").gameObject.activeSelf);
        // With an empty gallery the card's sprite falls back to the logo.
        Assert.Equal("LogoEnglish", card.GetComponentInChildren<BudgeSprite>().m_SpriteName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PhotosAreReadBackFromTheirFilesAfterARestart()
    {
        AddPhoto(Color.red);
        AddPhoto(Color.blue).SaveSignature(Scene.Texture(4, 3, (x, y) => Color.green));

        // Destroying the manager's object makes the next Instance access build a new manager,
        // which must read the photos back from their files.
        Object.DestroyImmediate(GalleryItemManager.Instance.gameObject);
        List<GalleryItemData> items = GalleryItemManager.Instance.GalleryItems;

        Assert.Equal(2, items.Count);
        // GalleryItems keeps the order in which photos were added, oldest at index 0, even though
        // the grid lists them newest first.
        Assert.Equal(Color.red, items[0].Image.GetPixel(1, 1));
        // The red photo never got a signature, so none is read back for it.
        Assert.Null(items[0].Signature);
        Assert.Equal(Color.blue, items[1].FullResolution.GetPixel(0, 0));
        Assert.Equal(Color.green, items[1].Signature.GetPixel(3, 2));
    }

    [Fact]
    public void ADragTurnsThePageInsteadOfOpeningAPhoto()
    {
        for (int i = 0; i < 7; i++)
            AddPhoto(Color.blue);
        var gallery = Open<CustomGalleryView>("GO_TO_GALLERY");
        // Seven photos take more than one cell: two in all.
        Assert.Equal(2, gallery.m_ScrollData.Cells.Count);

        Player.Drag(new Vector3(300f, 0f, 0f), new Vector3(-200f, 0f, 0f));
        Assert.Same(gallery, FlowManager.Instance.CurrentView);
        // A leftward drag of 500 units moves the pages a full -768 along x, one page, and opens no
        // photo.
        Assert.Equal(-768f, gallery.m_ScrollData.transform.localPosition.x);

        Player.Tap(Slot(gallery, 1, 0));
        // The second cell's first slot holds GalleryItems[0], the oldest photo, since the pages
        // run newest first.
        Assert.Same(GalleryItemManager.Instance.GalleryItems[0], ((GalleryPhotoView)FlowManager.Instance.CurrentView).GalleryItem);
        Player.Tap(FlowManager.Instance.CurrentView.transform.Find("Close"));
        Assert.Same(gallery, FlowManager.Instance.CurrentView);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ThePayoffPhotographsTheDressedFullViewIntoTheGalleryAndTheAchievementEarnsItsReward()
    {
        Payoff(true);
        GalleryItemData photo = GalleryItemManager.Instance.GalleryItems.Single();
        StepItem fullView = StepManager.Instance.PersistentObjects["FullView"];

        // The payoff's thumbnail is 290 high and its full-resolution image 1024.
        Assert.Equal(290, photo.Image.height);
        Assert.Equal(1024, photo.FullResolution.height);
        Assert.True(File.Exists(Path.Combine(GalleryItemManager.Folder, photo.Id + "_Full.png")));
        Assert.Equal(LayerMask.NameToLayer("Character"), fullView.gameObject.layer);
        // The FullView figure wears the Dress_02 tapped in Payoff.
        Assert.Equal("Dress_02", ((SelectionStepComponent)((CharacterBase)fullView).CharacterParts["Dress"][0]).ItemId);
        Assert.False(StepManager.Instance.PersistentObjects["Princess"].gameObject.activeSelf);
        // With all requirements met, the payoff completes the achievement and earns its Dress_Gold
        // reward.
        Assert.True(StepManager.Instance.GameFlow.CurrentAchievement.IsCompleted);
        Assert.True(AchievementManager.Instance.IsRewardEarned("Dress_Gold"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnAchievementWithARequirementLeftIsNotCompletedByThePayoff()
    {
        Payoff(false);
        Assert.False(StepManager.Instance.GameFlow.CurrentAchievement.IsCompleted);
        Assert.False(AchievementManager.Instance.IsRewardEarned("Dress_Gold"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheChildSignsInTheChosenInkWithThePenFollowing()
    {
        PayoffStepView view = Payoff(false);
        var canvas = view.GetComponentInChildren<ColoringCanvas>();
        Player.Tap(Play.Tile(view, "Ink_Gold"));
        // Each ink sets its own brush scale: 0.25 for gold, 0.5 for purple.
        Assert.Equal(0.25f, canvas.BrushScale);
        Player.Tap(Play.Tile(view, "Ink_Purple"));
        Assert.Equal(0.5f, canvas.BrushScale);

        Vector3 at = canvas.transform.position;
        Player.Drag(at + new Vector3(-100f, 0f), at + new Vector3(100f, 0f));
        // The purple ink's pixel value, built from 128/255 red and blue channels with no green.
        Color purple = new Color(128f / 255f, 0f, 128f / 255f);
        Assert.Contains(((Texture2D)canvas.m_Renderer.material.mainTexture).GetPixels(), c => c == purple);
        Transform pen = view.transform.Find("Signature/Pen");
        // The pen ends at the drag's end point, compared to 3 decimal places, and is hidden once
        // the drag is over.
        Assert.Equal(at.x + 100f, pen.position.x, 3);
        Assert.False(pen.gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ConfirmTellsTheSignaturePanelsCallerOnce()
    {
        // Opened again with a caller of its own, which counts: the payoff's own shows nothing run twice.
        var signature = Payoff(false).GetComponentInChildren<SignatureController>();
        int told = 0;
        // Reopening the panel with a counting callback, separate from the payoff's own, lets the
        // test count how often Confirm calls it.
        signature.OpenSignaturePanel(() => told++);
        Assert.True(Host.RunUntil(() => signature.transform.Find("Confirm").gameObject.activeSelf, 120));
        Player.Tap(signature.transform.Find("Confirm"));
        // Two seconds give a second call time to come before the count is checked.
        Player.Wait(2f);
        Assert.Equal(1, told);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ConfirmSavesTheSignatureThenAFlashEndsTheFlowAtTheHub()
    {
        PayoffStepView view = Payoff(false);
        Player.Tap(view.transform.Find("Signature/Confirm"));
        GalleryItemData photo = GalleryItemManager.Instance.GalleryItems.Single();
        // The saved signature is 200 high and is written as Id_Signature.png next to the photo's
        // files.
        Assert.Equal(200, photo.Signature.height);
        Assert.True(File.Exists(Path.Combine(GalleryItemManager.Folder, photo.Id + "_Signature.png")));

        Assert.True(Host.RunUntil(() => view.m_Flash.m_FlashAsset.enabled, 60));
        // During the flash the payoff view stays current, and the hub comes only afterwards.
        Assert.Same(view, FlowManager.Instance.CurrentView);
        Assert.True(Host.RunUntil(() => FlowManager.Instance.CurrentView is CharacterSelectionView, 60));
        // The hub is opened with SHOW_LAST_IMAGE_KEY set to the string "true", which makes it show
        // the newest photo.
        Assert.Equal("true", FlowManager.Instance.CurrentView.Parameters[CharacterSelectionView.SHOW_LAST_IMAGE_KEY]);
        Assert.Empty(Host.Exceptions);
    }
}
