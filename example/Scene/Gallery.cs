using UnityEngine;

public static partial class Scene
{
    /// <summary>The gallery and the photo view, registered as the views they are.</summary>
    public static void Gallery()
    {
        Prefab("Views/CustomGalleryView", () =>
        {
            // Depth -10 puts the gallery behind the photo view at -20, which opens over it.
            var view = Popup<CustomGalleryView>("CustomGalleryView", -10f);
            view.m_HomeButton = PopupButton<UIButton>("Home", view.transform, Vector3.zero);
            // Anchored to the top-left corner (0, 1), 70 units in from each edge. The anchor only
            // takes part once it is listed in m_AnchoredObjects.
            var anchor = view.m_HomeButton.gameObject.AddComponent<RepositionToResizeCam>();
            anchor.m_ScreenAnchor = new Vector2(0f, 1f);
            anchor.m_Offset = new Vector2(70f, -70f);
            view.m_AnchoredObjects.Add(anchor);
            view.m_ParentsCornerButton = PopupButton<UIButton>("ParentsCorner", view.transform, new Vector3(314f, 442f, -1f));
            view.m_GalleryTray = Make<GalleryTray>("Tray", view.transform, new Vector3(0f, -50f, -1f));
            Box(view.m_GalleryTray, 768f, 760f);
            // The view and its tray share one scroll data, so a tap found through the view hits
            // the tray's cells.
            view.m_ScrollData = view.m_GalleryTray.m_ScrollData = Make<GalleryScrollData>("ScrollData", view.m_GalleryTray.transform);
            // A page of two rows of three photos: an asset of its own that the scroll data copies.
            var cell = Make<GalleryScrollDataCell>("Cell");
            // x = 230 * (i % 3 - 1) gives -230, 0 and 230. The first three photos go at y 180 and
            // the last three at -180.
            for (int i = 0; i < 6; i++)
                Photo(cell.transform, new Vector3(230f * (i % 3 - 1), i < 3 ? 180f : -180f, 0f), 1f);
            view.m_ScrollData.m_CellPrefab = cell;
            return view.gameObject;
        });

        Prefab("Views/GalleryPhotoView", () =>
        {
            var view = Popup<GalleryPhotoView>("GalleryPhotoView", -20f);
            // Scale 2 makes the 218 x 290 photo 436 x 580.
            view.m_Photo = Photo(view.transform, new Vector3(0f, 60f, -1f), 2f);
            view.m_DeleteButton = PopupButton<UIButton>("Delete", view.transform, new Vector3(-150f, -420f, -1f));
            view.m_DownloadButton = PopupButton<UIButton>("Download", view.transform, new Vector3(150f, -420f, -1f));
            view.m_EmailButton = PopupButton<UIButton>("Email", view.transform, new Vector3(-300f, -420f, -1f));
            view.m_FacebookButton = PopupButton<UIButton>("Facebook", view.transform, new Vector3(300f, -420f, -1f));
            view.m_ParentsCornerButton = PopupButton<UIButton>("ParentsCorner", view.transform, new Vector3(314f, 442f, -1f));
            // Close is not stored on the view. It is an ActionUIButton, and no action is set here.
            PopupButton<ActionUIButton>("Close", view.transform, new Vector3(-314f, 442f, -1f));
            view.m_RenderCamera = Make<Camera>("RenderCamera", view.transform, new Vector3(0f, 60f, -50f));
            // The render camera starts disabled and is placed at z -50, in front of the photo.
            view.m_RenderCamera.enabled = false;
            return view.gameObject;
        });
    }

    /// <summary>The hub's gallery card: the newest photo and its signature over the logo, which shows once there is no photo; its button opens the gallery.</summary>
    public static CharacterSelectionGalleryController GalleryCard(Transform parent)
    {
        var card = Make<CharacterSelectionGalleryController>("CharacterGallery", parent);
        // The logo at z 0.5 lies behind the photo quad, so it only shows when no photo covers it.
        Set(card, "m_LogoSprite", Make<BudgeSprite>("Logo", card.transform, new Vector3(0f, 0f, 0.5f)));
        Renderer photo = Quad(Make<Transform>("Photo", card.transform), "_MainTex");
        Set(card, "m_GalleryPhotoRenderer", photo);
        // The signature quad is a child of the photo, so it follows the photo's place and scale.
        Set(card, "m_GallerySignatureRenderer", Quad(Make<Transform>("Signature", photo.transform), "_MainTex"));
        var button = Make<ActionUIButton>("Open", card.transform, new Vector3(0f, 0f, -1f));
        button.m_Action = "GO_TO_GALLERY";
        // The open button covers 300 x 400 at z -1, in front of the photo, and takes the card's
        // touches.
        Box(button, 300f, 400f);
        return card;
    }

    /// <summary>A framed photo (218 x 290 at scale 1) with its signature in a frame and a hidden watermark.</summary>
    static CustomGalleryScrollDataCellItem Photo(Transform parent, Vector3 position, float scale)
    {
        var photo = Make<CustomGalleryScrollDataCellItem>("Photo", parent, position);
        photo.transform.localScale = new Vector3(scale, scale, 1f);
        // The box is 218 x 290 in local units. The transform's scale enlarges it with the photo.
        Box(photo, 218f, 290f);
        photo.m_BigRoot = photo.gameObject;
        photo.m_FrameBig = Quad(Make<Transform>("Frame", photo.transform)).gameObject;
        photo.m_PhotoRenderer = Quad(Make<Transform>("Picture", photo.transform), "_Color", "_MainTex");
        photo.m_PhotoBig = photo.m_PhotoRenderer.gameObject;
        photo.m_SignatureFrameBig = Quad(Make<Transform>("SignatureFrame", photo.transform)).gameObject;
        photo.m_SignatureRenderer = Quad(Make<Transform>("Signature", photo.transform), "_Color", "_MainTex");
        photo.m_SignatureBig = photo.m_SignatureRenderer.gameObject;
        photo.m_WaterMark = Quad(Make<Transform>("WaterMark", photo.transform)).gameObject;
        // The watermark exists but starts inactive.
        photo.m_WaterMark.SetActive(false);
        return photo;
    }
}
