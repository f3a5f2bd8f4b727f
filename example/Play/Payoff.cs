/*
 * Plays the last step and then checks the hub's gallery. PayoffStepView waits for Confirm, takes
 * the newest gallery item as the step's photo, picks an ink, signs with one stroke and confirms.
 * Gallery must run after the makeover is back at the hub. It compares the texture objects shown on
 * the hub card, in the gallery and in the photo view with the newest item's own textures.
 */
using System;
using System.Linq;
using UnityEngine;

public static partial class Play
{
    /// <summary>The payoff: once the photo is taken and the signature panel is in, an ink is picked, a stroke signs, confirm ends the flow.</summary>
    public static void PayoffStepView(PayoffStepView view)
    {
        // Passing true includes inactive buttons, since Confirm stays hidden until the signature
        // panel comes in.
        UIButton confirm = view.GetComponentsInChildren<UIButton>(true).First(b => b.name == "Confirm");
        Host.RunUntil(() => confirm.gameObject.activeSelf, 100);
        // Last takes the most recently added item as this step's photo. It throws if the gallery
        // is empty.
        GalleryItemData photo = GalleryItemManager.Instance.GalleryItems.Last();
        Console.WriteLine("   photo: " + photo.Image.width + "x" + photo.Image.height + ", full " + photo.FullResolution.width + "x" + photo.FullResolution.height);

        Player.Tap(Tile(view, "Ink_Purple"));
        ColoringCanvas canvas = view.GetComponentInChildren<ColoringCanvas>();
        Player.Drag(canvas.transform.position + new Vector3(-200f, -20f), canvas.transform.position + new Vector3(100f, 40f));
        Texture2D ink = (Texture2D)canvas.m_Renderer.material.mainTexture;
        // Any texel with alpha above zero counts as inked, so a stroke that misses the canvas
        // prints 0.
        Console.WriteLine("   signed in " + canvas.BrushColor + ": " + ink.GetPixels().Count(c => c.a > 0f) + " texels");
        Player.Tap(confirm);
        // The signature is read after Confirm, from the same item as the photo.
        Console.WriteLine("   signature: " + photo.Signature.width + "x" + photo.Signature.height);
    }

    /// <summary>Back at the hub: the gallery card shows the new photo, the gallery opens on it, then the photo opens; true if each showed the new photo.</summary>
    public static bool Gallery()
    {
        GalleryItemData newest = GalleryItemManager.Instance.GalleryItems.Last();
        Host.Frame();
        var card = UnityEngine.Object.FindObjectOfType<CharacterSelectionGalleryController>();
        // This compares references, so it holds only if the card shows the very texture object of
        // the newest item.
        bool onCard = card.transform.Find("Photo").renderer.material.mainTexture == newest.FullResolution;
        Console.WriteLine("   gallery card: " + (onCard ? "the new photo" : "not the new photo"));

        var gallery = (CustomGalleryView)FlowManager.Instance.CurrentView;
        // The new photo counts as shown large when a gallery cell sits directly under the view
        // rather than inside the scroll list.
        bool reveal = gallery.GetComponentsInChildren<CustomGalleryScrollDataCellItem>().Any(c => c.transform.parent == gallery.transform);
        Console.WriteLine("   gallery: opened by the hub on " + GalleryItemManager.Instance.GalleryItems.Count + " photo(s)" + (reveal ? ", the new one shown large" : ""));
        Host.RunUntil(() => gallery.m_HomeButton.gameObject.activeSelf, 300);
        // This taps the first cell's first item, expected to be the newest photo.
        Player.Tap(gallery.m_ScrollData.Cells[0].CellItems[0]);
        var view = (GalleryPhotoView)FlowManager.Instance.CurrentView;
        Texture shown = view.m_Photo.m_PhotoRenderer.material.mainTexture;
        bool signed = view.m_Photo.m_SignatureRenderer.material.mainTexture == newest.Signature;
        Console.WriteLine("   photo view: " + (shown == newest.FullResolution ? "the new photo" : "another photo") + ", " + shown.width + "x" + shown.height + ", signed " + signed);
        // The result is true only if all four checks pass.
        return onCard && reveal && shown == newest.FullResolution && signed;
    }
}
