/*
 * Shows one gallery photo at full resolution with delete, email, Facebook and download actions.
 * OnViewLoaded takes the item and a Kids or Parents restriction from the parameters, and returning
 * from the parent page raises it to Parents. Deletion runs through two popups whose results arrive
 * in OnFocusGain, and the item is removed from the gallery only when the view closes. Each sharing
 * action renders the photo, framed and watermarked, into a texture through a dedicated camera and
 * passes it to the sharing service, then listens once for the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LandanoStudios.Collections;
using LandanoStudios.Extensions;
using Fabrik.FlowManagement;
using Fabrik.Core;
using Fabrik.Core.Audio;
using Fabrik.Core.Localization;
using Fabrik.Core.Modules;
using Fabrik.Core.Popup;
using Fabrik.Core.Sharing;
using Fabrik.Core.UI;
using Fabrik.Core.Flow;
using TelraTia.Extensions;

public class GalleryPhotoView : View
{
	public const string ITEM_PARAM = "GALLERY_PHOTO_ITEM_PARAM";
	public const string RESTRICTION_PARAM = "GALLERY_PHOTO_RESTRICTION_PARAM";

	public UIButton m_ParentsCornerButton;
	public UIButton m_DeleteButton;
	public UIButton m_EmailButton;
	public UIButton m_FacebookButton;
	public UIButton m_DownloadButton;
	public CustomGalleryScrollDataCellItem m_Photo;
	public Camera m_RenderCamera;

	private GalleryItemData m_GalleryItem;

	private bool m_DeleteOnClose = false;

	public enum eRestrictionType
	{
		Kids,
		Parents
	}

	public GalleryItemData GalleryItem
	{
		get
		{
			return m_GalleryItem;
		}
		set
		{
			// Assigning the same item again does nothing, so the photo is reloaded only on a real
			// change.
			if(m_GalleryItem != value)
			{
				m_GalleryItem = value;
				HandleGalleryItemChanged();
			}
		}
	}

	/// <summary>
	/// Set only from the view parameters or on returning from the parent page;
	/// default(eRestrictionType) is Kids.
	/// </summary>
	public eRestrictionType Restriction
	{
		get;
		private set;
	}

	protected override void Awake ()
	{
		base.Awake ();
		RefreshSharing();
	}

	/// <summary>
	/// Unity calls this on both pause and resume; the sharing buttons are refreshed only on resume.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			RefreshSharing();
		}
	}

	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);

		// Hide the Parents Corner button
		if(m_ParentsCornerButton != null)
			m_ParentsCornerButton.gameObject.SetActive(false);

		// The property setter pushes a newly assigned item to m_Photo.
		GalleryItem = parameters.GetOrNull<GalleryItemData>(ITEM_PARAM);
		Restriction = parameters.GetOrDefault<eRestrictionType>(RESTRICTION_PARAM);
		RefreshSharing();
	}

	protected override void OnFocusGain ()
	{
		base.OnFocusGain ();
		// FROM and ACTION in m_Parameters tell which popup gave focus back and how it was closed.
		string from = m_Parameters.GetOrNull<string>("FROM");
		string action = m_Parameters.GetOrNull<string>("ACTION");

		// Delete Photo
		if(from == "DELETE_PHOTO_POPUP" && action == "CLOSE")
		{
			// The confirmation popup was accepted, which starts the second half of the delete
			// flow.
			HandleDeletePhotoConfirm();
		}
		// Photo has been deleted
		else if(from == "DELETED_PHOTO_POPUP" && action == "CLOSE")
		{
			// The notice popup was dismissed, so the view closes and OnViewClosed removes the
			// item.
			HandleDeletedPhoto();
		}
		// Parents Corner was unlocked
		else if(from == "PARENT_PAGE")
		{
			// At this point I don't need to know what view is next, assume it is the parent page
			// since it is the only view opened from this view.
			Restriction = eRestrictionType.Parents;
			RefreshSharing();
		}
	}

	protected override void OnViewClosed ()
	{
		base.OnViewClosed ();

		if (m_DeleteOnClose)
		{
			// Removal waits until the view has closed, so the photo stays shown while the popups
			// run; the item is identified by its ItemIndex.
			GalleryItemManager.Instance.RemoveFromGallery(m_GalleryItem.ItemIndex);
		}
	}

	protected override void OnViewOpened ()
	{
		base.OnViewOpened ();

		if (Restriction == eRestrictionType.Parents)
		{
			// Play the VO indicating what to do
			VOController.Instance.PlayVO(new VOController.sVOInfo("Gallery/RalvovikFF_ParentsGallery_PictureOptions", false, true, true));
		}
	}

	private void RefreshSharing()
	{
		// Delegates to DisableSharing, which hides the Facebook and email buttons and leaves the
		// download button as it is.
		DisableSharing();
	}

	private void EnableSharing()
	{
		m_FacebookButton.gameObject.SetActive(true);
		
		// The email button appears only when the device can send mail; the Facebook and download
		// buttons are shown in any case.
		if(SharingManager.Instance.CanSendEmail())
		{
			m_EmailButton.gameObject.SetActive(true);
		}

		m_DownloadButton.gameObject.SetActive(true);
	}

	private void DisableSharing()
	{
		m_FacebookButton.gameObject.SetActive(false);
		m_EmailButton.gameObject.SetActive(false);
	}

	private void HandleGalleryItemChanged()
	{
		// Forces the full-resolution image before the item is assigned to the display cell.
		m_Photo.m_UseFullResolution = true;
		m_Photo.SetGalleryItem(m_GalleryItem);
	}

	private void HandleParentsCornerPressed()
	{
		FlowManager.Instance.TriggerAction("GO_TO_PARENT_PAGE");
	}

	private void HandleDeleteButtonPressed()
	{
		// Opens the OK/Cancel confirmation; its outcome comes back through OnFocusGain.
		VOController.Instance.PlayVO(new VOController.sVOInfo("Gallery/RalvovikFF_Hall_DeletePicture", false, true, false));
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("MessageBoxText", LocalizationManager.Instance.GetLocalizedString("ALBUM_POPUP_DELETEPHOTO"));
		parameters.Add("MessageBoxType", MessageBoxPopup.eMessageBoxType.OkCancel);
		FlowManager.Instance.TriggerAction("GO_TO_DELETE_PHOTO_POPUP", parameters);
	}

	private void HandleDeletePhotoConfirm()
	{
		// Marks the item for removal on close, then shows the deleted notice, whose dismissal
		// closes the view.
		m_DeleteOnClose = true;
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("MessageBoxText", LocalizationManager.Instance.GetLocalizedString("ALBUM_POPUP_PHOTODELETED"));
		FlowManager.Instance.TriggerAction("GO_TO_DELETED_PHOTO_POPUP", parameters);
		RalvovikTelemetry.Album_Picture_Deleted();
	}

	private void HandleDeletedPhoto()
	{
		FlowManager.Instance.TriggerAction("CLOSE");
	}

	private IEnumerator HandleEmailButtonPressed()
	{
		// Take the picture on the current view by rendering it
		yield return new WaitForEndOfFrame();
		SendEmail(GetSharingImage());
	}

	private void HandleFacebookButtonPressed()
	{
		RalvovikTelemetry.Album_Picture_Facebook_Tap();
		FacebookTryPublishPhoto();
	}

	private IEnumerator HandleDownloadButtonPressed()
	{
		// Take the picture on the current view by rendering it
		yield return new WaitForEndOfFrame();

		// When the device photo library is restricted, a popup explains this and nothing is saved.
		if(!PhotoModule.IsDeviceLibraryResricted())
		{
			SaveImageToLibrary(GetSharingImage());
		}
		else
		{
			GenericFunctions.ShowPhotoRestrictionPopup();
		}
	}

	private void FacebookTryPublishPhoto()
	{
		// When the user is not logged in, login is requested and publishing continues in
		// HandleFacebookLogin.
		if(LandanoFacebookHelper.IsUserLoggedIn)
		{
			this.StartStoppableCoroutine(FacebookPublishPhoto());
		}
		else
		{
			LandanoFacebookHelper.FacebookLogin("email, user_location, user_likes, user_birthday, publish_actions");
			LandanoFacebookHelper.OnFacebookLogin += HandleFacebookLogin;
		}
	}

	private void HandleFacebookLogin()
	{
		// Unsubscribes first so this handler does not stay attached for later logins; a failed
		// login shows the failure message.
		LandanoFacebookHelper.OnFacebookLogin -= HandleFacebookLogin;
		if(LandanoFacebookHelper.IsUserLoggedIn)
		{
			this.StartStoppableCoroutine(FacebookPublishPhoto());
		}
		else
		{
			FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("SHARING_MESSAGE_FAILURE"));
		}
	}

	private IEnumerator FacebookPublishPhoto()
	{
		yield return new WaitForEndOfFrame();
		// The photo is sent as PNG bytes, and the message is the localized text, a blank line,
		// then the localized URL.
		byte[] bytes = GetSharingImage().EncodeToPNG();
		string fileName = "photo.png";
		string message = LocalizationManager.Instance.GetLocalizedString("SHARING_FACEBOOK_TEXT");
		string URL = LocalizationManager.Instance.GetLocalizedString("SHARING_FACEBOOK_URL");
		message = string.Format("{0}\n\n{1}", message, URL);
		// The spinner stays up until HandleFacebookPublishPhoto receives the result.
		Utils.ShowSpinner(true, true);
		LandanoFacebookHelper.PublishPhoto(bytes,
		                                 fileName,
		                                 message,
		                                 HandleFacebookPublishPhoto);
	}

	private void HandleFacebookPublishPhoto(FBResult result)
	{
		Utils.ShowSpinner(false, false);
		// If the error is null or empty then the publish was successful
		if(string.IsNullOrEmpty(result.Error))
		{
			FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("SHARING_MESSAGE_SUCCESS"));
			RalvovikTelemetry.Album_Picture_Facebook_Share("Success");
		}
		else
		{
			FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("SHARING_MESSAGE_FAILURE"));
			RalvovikTelemetry.Album_Picture_Facebook_Share("Fail");
		}
	}

	private void SaveImageToLibrary(Texture2D image)
	{
		// The result arrives through m_SharingResult, and HandleImageSaved removes itself on the
		// first result.
		SharingManager.Instance.SaveImageToLibrary(image, "Ralvovik");
		SharingManager.Instance.m_SharingResult += HandleImageSaved;
		RalvovikTelemetry.Album_Picture_Device_Saved("Success","Album");
	}

	private void HandleImageSaved(SharingManager.sSharingDelegate result)
	{
		SharingManager.Instance.m_SharingResult -= HandleImageSaved;
		// Only SAVED_TO_PHOTO_ALBUM counts as success; any other description is logged as a
		// failure and no message is shown.
		switch(result.description)
		{
		case SharingManager.eSharingDescription.SAVED_TO_PHOTO_ALBUM:
			FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("PHOTO_CONFIRMATION_TITLE"));
			RalvovikTelemetry.Album_Picture_Device_Saved("Success","Gallery");
			break;
		default:
			RalvovikTelemetry.Album_Picture_Device_Saved("Fail","Gallery");
			break;
		}
	}

	private void SendEmail(Texture2D image)
	{
		//get the localized email content
		string message = LocalizationManager.Instance.GetLocalizedString("EMAIL_MSG");
		string URL = LocalizationManager.Instance.GetLocalizedString("EMAIL_URL");
		// EMAIL_MSG is used as a format string, with {0} replaced by the localized URL.
		message = string.Format(message, URL);
		EmailData emailInfo = new EmailData();
		emailInfo.ImageAttachment = image;
		emailInfo.Subject = LocalizationManager.Instance.GetLocalizedString("EMAIL_SUBJECT");
		emailInfo.Body = message;
		emailInfo.IsHtml = true;
		// Without internet the email is not attempted and the no-wifi popup appears instead.
		if(LandanoInternetReachability.Instance.IsInternetReachable)
		{
			SharingManager.Instance.SendEmail(emailInfo);
			SharingManager.Instance.m_SharingResult += HandleEmailSent;
		}
		else
		{
			FlowManager.Instance.TriggerNoWifiPopup();
		}
	}

	private void HandleEmailSent(SharingManager.sSharingDelegate result)
	{
		SharingManager.Instance.m_SharingResult -= HandleEmailSent;
		// Only SENT shows a confirmation; other results just unsubscribe the handler.
		switch(result.description)
		{
		case SharingManager.eSharingDescription.SENT:
			FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("EMAIL_SUCCESS"));
			break;
		}
	}

	private Texture2D GetSharingImage()
	{
		int canvasLayer = LayerMask.NameToLayer("Canvas");
		int guiLayer = LayerMask.NameToLayer("GUI");

		// Prevent the "Camera render artifac-ing"
		m_Photo.m_FrameBig.layer = canvasLayer;
		m_Photo.m_PhotoBig.layer = canvasLayer;
		m_Photo.m_SignatureBig.layer = canvasLayer;
		m_Photo.m_SignatureFrameBig.layer = canvasLayer;
		m_Photo.m_WaterMark.SetActive(true);

		// Grab the dimensions of the photo
		float width = m_Photo.m_BigRoot.collider.bounds.size.x;
		// Sizes come from the large root's collider bounds and are truncated to whole numbers when
		// passed as texture dimensions; the orthographic size is set to the width.
		float height = m_Photo.m_BigRoot.collider.bounds.size.y;
		m_RenderCamera.orthographicSize = width;
		// Render the photo and it's surroundings
		Texture2D image = ImageManager.RenderToTexture(m_RenderCamera, (int)width, (int)height, TextureFormat.RGB24, RenderTextureFormat.Default);
		
		// Set everything back to the GUI layer
		m_Photo.m_FrameBig.layer = guiLayer;
		m_Photo.m_PhotoBig.layer = guiLayer;
		m_Photo.m_SignatureBig.layer = guiLayer;
		m_Photo.m_SignatureFrameBig.layer = guiLayer;
		m_Photo.m_WaterMark.SetActive(false);

		// Return the rendered photo
		return image;
	}

	public override void OnNotify (Fabrik.Core.ISubject subject, object args)
	{
		base.OnNotify (subject, args);
		// Only the Ended tap phase acts; email and download run as coroutines because they wait
		// for the end of the frame before rendering.
		if (subject == m_DeleteButton && (int)args == (int)eTapPhase.Ended)
		{
			HandleDeleteButtonPressed();
		}
		else if(subject == m_EmailButton && (int)args == (int)eTapPhase.Ended)
		{
			this.StartStoppableCoroutine(HandleEmailButtonPressed());
		}
		else if(subject == m_FacebookButton && (int)args == (int)eTapPhase.Ended)
		{
			HandleFacebookButtonPressed();
		}
		else if(subject == m_DownloadButton && (int)args == (int)eTapPhase.Ended)
		{
			this.StartStoppableCoroutine(HandleDownloadButtonPressed());
			RalvovikTelemetry.Album_Picture_Device_Tap();
		}
	}
}
