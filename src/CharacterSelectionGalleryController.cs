/*
 * Fills the gallery frame on the character customisation screen with the photo and signature of
 * the newest gallery item and hides the placeholder object. When the gallery is empty it hides the
 * photo instead and switches a logo sprite to the current language. The update runs once on Start
 * and again whenever UpdateImage is called.
 */
using UnityEngine;

/// <summary>
/// This controller is responsible for updating the gallery item in
/// <c>CharacterGallery</c> on the Character Customization screen.
/// </summary>
public class CharacterSelectionGalleryController : MonoBehaviour
{
    const string LOGO_SPRITE_NAME_PREFIX = "Logo";
    [SerializeField]
    UnityEngine.Renderer m_GalleryPhotoRenderer;
    [SerializeField]
    UnityEngine.GameObject m_GalleryDefaultItem;
    [SerializeField]
    UnityEngine.Renderer m_GallerySignatureRenderer;
    [SerializeField]
    BudgeSprite m_LogoSprite;

    private void Start()
    {
        UpdateImage();
    }

    /// <summary>
    /// Updates the image and signature gallery items on the Character Customization screen.
    /// </summary>
    public void UpdateImage()
    {
        // The newest item is the last index: with 3 gallery items, index 2 is read.
        if (GalleryItemManager.Instance.GalleryItems.Count >= 1)
        {
            if (m_GalleryDefaultItem != null)
            {
                m_GalleryDefaultItem.SetActive(false);
            }

            GalleryItemData galleryItem = GalleryItemManager.Instance.GetGalleryItem(GalleryItemManager.Instance.GalleryItems.Count - 1);

            // The photo and signature renderers are checked separately, so one can update while
            // the other is missing or left unchanged.
            if (galleryItem != null && m_GalleryPhotoRenderer != null && m_GalleryPhotoRenderer.material != null)
            {
                m_GalleryPhotoRenderer.material.mainTexture = galleryItem.FullResolution;
                m_GalleryPhotoRenderer.gameObject.SetActive(true);
            }

            if (galleryItem != null && m_GallerySignatureRenderer != null && m_GallerySignatureRenderer.material != null)
            {
                m_GallerySignatureRenderer.material.mainTexture = galleryItem.Signature;
                m_GallerySignatureRenderer.gameObject.SetActive(true);
            }
        }
        else if (m_GalleryPhotoRenderer != null)
        {
            m_GalleryPhotoRenderer.gameObject.SetActive(false);
            SetLogo();
        }
    }

    /// <summary>
    /// The sprite name is "Logo" followed by the language value, so each language needs a sprite
    /// with that name; nothing happens without a logo sprite.
    /// </summary>
    protected virtual void SetLogo()
    {
        if (m_LogoSprite != null)
        {
            this.m_LogoSprite.SwitchSprite(LOGO_SPRITE_NAME_PREFIX + LocalizationManager.Instance.Language);
        }
    }
}
