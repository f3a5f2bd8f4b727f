using System.Collections.Generic;
using System.IO;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// The gallery: the photos the game took, newest last, each kept with its full-resolution picture
/// and its signature as PNG files in the game's Gallery folder, so that they are there on the next
/// run.
/// </summary>
public class GalleryItemManager : MonoSingleton<GalleryItemManager>
{
    public const string FULL_RESOLUTION_PARAM = "FULL_RESOLUTION_PARAM";

    private readonly List<GalleryItemData> m_GalleryItems = new List<GalleryItemData>();

    public static string Folder
    {
        get { return Path.Combine(Application.persistentDataPath, "Gallery"); }
    }

    public List<GalleryItemData> GalleryItems
    {
        get { return m_GalleryItems; }
    }

    /// <summary>Reads the photos back from the folder, in the order they were taken.</summary>
    protected void Awake()
    {
        List<int> ids = new List<int>();

        foreach (string file in Directory.GetFiles(Directory.CreateDirectory(Folder).FullName, "*.png"))
        {
            int id;
            if (int.TryParse(Path.GetFileNameWithoutExtension(file), out id))
                ids.Add(id);
        }

        ids.Sort();

        foreach (int id in ids)
            m_GalleryItems.Add(new GalleryItemData(id, null, null));
    }

    /// <summary>The photo at that place of GalleryItems; null past either end.</summary>
    public GalleryItemData GetGalleryItem(int index)
    {
        return index >= 0 && index < m_GalleryItems.Count ? m_GalleryItems[index] : null;
    }

    /// <summary>Adds the photo as the newest and saves it; its full-resolution picture comes in FULL_RESOLUTION_PARAM.</summary>
    public void AddToGallery(Texture2D image, Dictionary<string, object> parameters)
    {
        int id = m_GalleryItems.Count == 0 ? 0 : m_GalleryItems[m_GalleryItems.Count - 1].Id + 1;
        GalleryItemData item = new GalleryItemData(id, image, parameters.GetOrNull<Texture2D>(FULL_RESOLUTION_PARAM));
        item.SaveImage();
        m_GalleryItems.Add(item);
    }

    /// <summary>Takes the photo out of the gallery and deletes its files.</summary>
    public void RemoveFromGallery(int index)
    {
        m_GalleryItems[index].Delete();
        m_GalleryItems.RemoveAt(index);
    }
}

/// <summary>
/// One photo of the gallery: the picture, its full-resolution picture and its signature, each read
/// from its file when first asked for.
/// </summary>
public class GalleryItemData
{
    private const string FULL_RESOLUTION_SUFFIX = "_Full";
    private const string SIGNATURE_SUFFIX = "_Signature";

    private Texture2D m_Image;
    private Texture2D m_FullResolution;
    private Texture2D m_Signature;

    public GalleryItemData(int id, Texture2D image, Texture2D fullResolution)
    {
        Id = id;
        m_Image = image;
        m_FullResolution = fullResolution;
    }

    /// <summary>The number its files are named after; a later photo has a greater one.</summary>
    public int Id { get; private set; }

    /// <summary>Its place in GalleryItemManager.GalleryItems.</summary>
    public int ItemIndex
    {
        get { return GalleryItemManager.Instance.GalleryItems.IndexOf(this); }
    }

    public Texture2D Image
    {
        get { return Load(ref m_Image, string.Empty); }
    }

    public Texture2D FullResolution
    {
        get { return Load(ref m_FullResolution, FULL_RESOLUTION_SUFFIX); }
    }

    public Texture2D Signature
    {
        get { return Load(ref m_Signature, SIGNATURE_SUFFIX); }
    }

    public void SaveFullResImage()
    {
        Save(m_FullResolution, FULL_RESOLUTION_SUFFIX);
    }

    public void SaveSignature(Texture2D signature)
    {
        m_Signature = signature;
        Save(signature, SIGNATURE_SUFFIX);
    }

    internal void SaveImage()
    {
        Save(m_Image, string.Empty);
    }

    internal void Delete()
    {
        foreach (string suffix in new[] { string.Empty, FULL_RESOLUTION_SUFFIX, SIGNATURE_SUFFIX })
            File.Delete(PathOf(suffix));
    }

    private string PathOf(string suffix)
    {
        return Path.Combine(GalleryItemManager.Folder, Id + suffix + ".png");
    }

    private void Save(Texture2D texture, string suffix)
    {
        File.WriteAllBytes(PathOf(suffix), texture.EncodeToPNG());
    }

    private Texture2D Load(ref Texture2D texture, string suffix)
    {
        if (texture == null && File.Exists(PathOf(suffix)))
        {
            texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(PathOf(suffix)));
        }

        return texture;
    }
}
