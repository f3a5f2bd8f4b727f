using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>The gallery, the photo view and the message box, registered as the views they are.</summary>
    public static void Gallery()
    {
        Prefab("Views/CustomGalleryView", () =>
        {
            var view = Popup<CustomGalleryView>("CustomGalleryView", -10f);
            view.m_HomeButton = Button<UIButton>("Home", view.transform, Vector3.zero);
            var anchor = view.m_HomeButton.gameObject.AddComponent<RepositionToResizeCam>();
            anchor.m_ScreenAnchor = new Vector2(0f, 1f);
            anchor.m_Offset = new Vector2(70f, -70f);
            view.m_AnchoredObjects.Add(anchor);
            view.m_ParentsCornerButton = Button<UIButton>("ParentsCorner", view.transform, new Vector3(314f, 442f, -1f));
            view.m_GalleryTray = Make<GalleryTray>("Tray", view.transform, new Vector3(0f, -50f, -1f));
            Box(view.m_GalleryTray, 768f, 760f);
            view.m_ScrollData = view.m_GalleryTray.m_ScrollData = Make<GalleryScrollData>("ScrollData", view.m_GalleryTray.transform);
            // A page of two rows of three photos: an asset of its own that the scroll data copies.
            var cell = Make<GalleryScrollDataCell>("Cell");
            for (int i = 0; i < 6; i++)
                Photo(cell.transform, new Vector3(230f * (i % 3 - 1), i < 3 ? 180f : -180f, 0f), 1f);
            view.m_ScrollData.m_CellPrefab = cell;
            return view.gameObject;
        });

        Prefab("Views/GalleryPhotoView", () =>
        {
            var view = Popup<GalleryPhotoView>("GalleryPhotoView", -20f);
            view.m_Photo = Photo(view.transform, new Vector3(0f, 60f, -1f), 2f);
            view.m_DeleteButton = Button<UIButton>("Delete", view.transform, new Vector3(-150f, -420f, -1f));
            view.m_DownloadButton = Button<UIButton>("Download", view.transform, new Vector3(150f, -420f, -1f));
            view.m_EmailButton = Button<UIButton>("Email", view.transform, new Vector3(-300f, -420f, -1f));
            view.m_FacebookButton = Button<UIButton>("Facebook", view.transform, new Vector3(300f, -420f, -1f));
            view.m_ParentsCornerButton = Button<UIButton>("ParentsCorner", view.transform, new Vector3(314f, 442f, -1f));
            view.m_RenderCamera = Make<Camera>("RenderCamera", view.transform, new Vector3(0f, 60f, -50f));
            view.m_RenderCamera.enabled = false;
            return view.gameObject;
        });

        Prefab("Views/MessageBoxPopup", () =>
        {
            var box = Popup<MessageBoxPopup>("MessageBoxPopup", -30f);
            box.m_MessageText = Make<BoundedText>("Text", box.transform, new Vector3(0f, 80f, -1f));
            box.m_MessageText.gameObject.AddComponent<TextMesh>();
            box.m_OKButton = Button<ActionUIButton>("OK", box.transform, new Vector3(-120f, -80f, -1f));
            var cancel = Button<ActionUIButton>("Cancel", box.transform, new Vector3(120f, -80f, -1f));
            cancel.m_Action = "CANCEL";
            box.m_CancelButton = cancel;
            return box.gameObject;
        });
    }

    /// <summary>The hub's gallery card: the newest photo and its signature, else the logo; its button opens the gallery.</summary>
    public static CharacterSelectionGalleryController GalleryCard(Transform parent)
    {
        var card = Make<CharacterSelectionGalleryController>("CharacterGallery", parent);
        var logo = Make<BudgeSprite>("Logo", card.transform);
        SetField(card, "m_GalleryDefaultItem", logo.gameObject);
        SetField(card, "m_LogoSprite", logo);
        SetField(card, "m_GalleryPhotoRenderer", Quad(Make<Transform>("Photo", card.transform), "_MainTex"));
        SetField(card, "m_GallerySignatureRenderer", Quad(Make<Transform>("Signature", card.transform), "_MainTex"));
        var button = Make<ActionUIButton>("Open", card.transform, new Vector3(0f, 0f, -1f));
        button.m_Action = "GO_TO_GALLERY";
        Box(button, 300f, 400f);
        return card;
    }

    /// <summary>A popup view at depth z, over what is behind it: a blocker behind its parts takes the touches they miss.</summary>
    static T Popup<T>(string name, float z) where T : View
    {
        var view = Make<T>(name, null, new Vector3(0f, 0f, z));
        Box(Make<TouchBlocker>("Blocker", view.transform, new Vector3(0f, 0f, 1f)), 768f, 1024f);
        return view;
    }

    /// <summary>A popup's button, served before the popup's blocker.</summary>
    static T Button<T>(string name, Transform parent, Vector3 position) where T : UIButton
    {
        var button = Make<T>(name, parent, position);
        button.m_TouchPriority = TouchHandler.Priority.Interface1;
        Box(button, 120f, 120f);
        return button;
    }

    /// <summary>A framed photo (218 x 290 at scale 1) with its signature in a frame and a hidden watermark.</summary>
    static CustomGalleryScrollDataCellItem Photo(Transform parent, Vector3 position, float scale)
    {
        var photo = Make<CustomGalleryScrollDataCellItem>("Photo", parent, position);
        photo.transform.localScale = new Vector3(scale, scale, 1f);
        Box(photo, 218f, 290f);
        photo.m_BigRoot = photo.gameObject;
        photo.m_FrameBig = Quad(Make<Transform>("Frame", photo.transform)).gameObject;
        photo.m_PhotoRenderer = Quad(Make<Transform>("Picture", photo.transform), "_Color", "_MainTex");
        photo.m_PhotoBig = photo.m_PhotoRenderer.gameObject;
        photo.m_SignatureFrameBig = Quad(Make<Transform>("SignatureFrame", photo.transform)).gameObject;
        photo.m_SignatureRenderer = Quad(Make<Transform>("Signature", photo.transform), "_Color", "_MainTex");
        photo.m_SignatureBig = photo.m_SignatureRenderer.gameObject;
        photo.m_WaterMark = Quad(Make<Transform>("WaterMark", photo.transform)).gameObject;
        photo.m_WaterMark.SetActive(false);
        return photo;
    }

    /// <summary>Sets a private serialized field, as the scene file would.</summary>
    static void SetField(Object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
