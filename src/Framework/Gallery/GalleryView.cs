using System.Collections.Generic;

/// <summary>
/// A view that lists the gallery's photos in the scroll data of its GalleryTray when it loads, and
/// again when it takes the focus back, since a popup over it may have removed one.
/// </summary>
public class GalleryView : View
{
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        ListPhotos();
    }

    protected override void OnFocusGain()
    {
        base.OnFocusGain();
        ListPhotos();
    }

    private void ListPhotos()
    {
        GetComponentInChildren<GalleryTray>(true).m_ScrollData.Fill(GalleryItemManager.Instance.GalleryItems);
    }
}
