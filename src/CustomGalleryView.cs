/*
 * Shows the gallery and, when opened with a payoff item code, first plays a short presentation of
 * that photo before the normal opening. OnViewLoaded finds the matching cell item, hides it and
 * places an enlarged full-resolution clone in front of it. StartOpeningSequence then runs
 * PayoffSequence instead of the base sequence. The clone scales and fades in, stays on screen,
 * then shrinks and slides back onto the hidden cell, which is shown again as the clone is
 * destroyed. Taps on gallery items open the photo view with a Kids or Parents restriction, and the
 * home button closes the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LandanoStudios.Reflection;
using LandanoStudios.Collections;
using LandanoStudios.Extensions;
using Fabrik.FlowManagement;
using Fabrik.Core;
using Fabrik.Core.Apps;
using Fabrik.Core.Audio;
using Fabrik.Core.Localization;
using Fabrik.Core.Flow;
using Fabrik.Core.Modules;
using Fabrik.Core.Popup;
using Fabrik.Core.Sharing;
using TelraTia.Extensions;

public class CustomGalleryView : GalleryView
{
	public const string PAYOFF_PARAM = "GALLERY_PAYOFF_PARAM";
	public const string PAYOFF_YOU_PARAM = "GALLERY_PAYOFF_YOU_PARAM";

	private const string FLOW_PARENT_GALLERY_VIEW_KEY = "GALLERY";
	private const float TRANSITION_OUT_SECONDS = 0.8f;
	/// <summary>
	/// The 6 second wait starts together with the 1 second transition in, so the photo rests at
	/// full size for about 5 seconds before the 0.8 second exit.
	/// </summary>
	private const float SHOW_PHOTO_SECONDS = 6f;

	private const float TRANSITION_IN_SECONDS = 1f;
	private const float PHOTO_PAYOFF_START_SCALE = 2f;
	private const float PHOTO_PAYOFF_SCALE = 1f;
	/// <summary>
	/// This is the clone's scale as it lands on its cell; it starts at 2 times size and rests at 1.
	/// </summary>
	private const float PHOTO_PAYOFF_END_SCALE = 0.46f;

	public UIButton m_HomeButton;
	public UIButton m_ParentsCornerButton;
	public GalleryTray m_GalleryTray;
	public GalleryScrollData m_ScrollData;
	public List<RepositionToResizeCam> m_AnchoredObjects = new List<RepositionToResizeCam>();

	private CustomGalleryScrollDataCellItem m_Photo;
	private CustomGalleryScrollDataCellItem m_TargetItem;

	private bool m_StartPayoffSequence = false;
	private bool m_IsParentGallery = false;

	private void Update()
	{
		foreach(RepositionToResizeCam anchoredObject in m_AnchoredObjects)
		{
			anchoredObject.Refresh();
		}
	}

	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);

		// Hide the Parents Corner button
		if(m_ParentsCornerButton != null)
			m_ParentsCornerButton.gameObject.SetActive(false);

		// The payoff code is unboxed as an int, so the parameter must hold a boxed int.
		if(parameters.ContainsKey(PAYOFF_PARAM))
		{
			int payoffCode = (int)parameters[PAYOFF_PARAM];
			GalleryItemData item = GalleryItemManager.Instance.GetGalleryItem(payoffCode);

			// Searches the cells for the item whose GalleryItem is the same reference as the
			// looked-up data.
			foreach(GalleryScrollDataCell cell in m_ScrollData.Cells)
			{
				foreach(GalleryScrollDataCellItem cellItem in cell.CellItems)
				{
					if(cellItem.GalleryItem == item)
					{
						m_TargetItem = cellItem as CustomGalleryScrollDataCellItem;
						break;
					}
				}
			}
			// The clone sits at local z -3 so it draws in front of the grid, and the original is
			// hidden so only one copy is visible during the payoff.
			m_Photo = Instantiate(m_TargetItem) as CustomGalleryScrollDataCellItem;
			m_Photo.transform.parent = transform;
			m_Photo.transform.localPosition = new Vector3(0, 0, -3f);
			m_Photo.m_UseFullResolution = true;
			m_Photo.SetGalleryItem(item);
			m_TargetItem.gameObject.SetActive(false);
			m_StartPayoffSequence = true;
		}
	}

	protected override void StartOpeningSequence ()
	{
		// With a payoff pending, the base opening sequence is deferred until PayoffSequence ends.
		if(m_StartPayoffSequence)
		{
			this.StartStoppableCoroutine(PayoffSequence());
		}
		else
		{
			base.StartOpeningSequence();
		}
	}

	protected override void OnViewOpened ()
	{
		base.OnViewOpened ();
		// The handler is added on open and removed on close, so taps are handled only while the
		// view is open and it is not added twice.
		m_GalleryTray.m_OnGalleryItemTapAction += HandleGalleryItemTap;

		if(m_IsParentGallery)
		{
			// Play the VO indicating what to do
			VOController.Instance.PlayVO(new VOController.sVOInfo("Gallery/RalvovikFF_ParentsGallery_TapPicture", false, true, true));
		}
		else
		{
			// Play the VO indicating what to do
			VOController.Instance.PlayVO(new VOController.sVOInfo("Gallery/RalvovikFF_Hall_HallIntro", false, true, true));
		}
	}

	protected override void OnViewClosed ()
	{
		base.OnViewClosed ();
		m_GalleryTray.m_OnGalleryItemTapAction -= HandleGalleryItemTap;
	}

	private void HandleHomeButtonPressed()
	{
		FlowManager.Instance.TriggerAction("CLOSE");
	}

	private void HandleParentsCornerPressed()
	{
		FlowManager.Instance.TriggerParentPage();
		RalvovikTelemetry.ParentsCornersettings_Tapped();
	}

	private void HandleGalleryItemTap(GalleryItemData galleryItem)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The photo view gets Parents rights only when this is the parents' gallery, otherwise
		// Kids.
		parameters.Add(GalleryPhotoView.RESTRICTION_PARAM, m_IsParentGallery ? GalleryPhotoView.eRestrictionType.Parents : GalleryPhotoView.eRestrictionType.Kids);
		parameters.Add(GalleryPhotoView.ITEM_PARAM, galleryItem);
		FlowManager.Instance.TriggerAction("GO_TO_GALLERY_PHOTO_VIEW", parameters);
		RalvovikTelemetry.Album_PictureTap("Gallery");
	}

	private IEnumerator PayoffSequence()
	{
		// Buttons stay hidden for the whole payoff; only the home button is shown again at the
		// end.
		m_HomeButton.gameObject.SetActive(false);
		if(m_ParentsCornerButton != null)
			m_ParentsCornerButton.gameObject.SetActive(false);
		TransitionPhotoIn(TRANSITION_IN_SECONDS);
		yield return new WaitForSeconds(SHOW_PHOTO_SECONDS);
		TransitionPhotoOut(TRANSITION_OUT_SECONDS);
		// Waits for the exit animations and the clone's removal before the normal opening resumes.
		yield return new WaitForSeconds(TRANSITION_OUT_SECONDS);
		m_HomeButton.gameObject.SetActive(true);
		base.StartOpeningSequence();
	}

	private void TransitionPhotoIn(float seconds)
	{
		this.StartStoppableCoroutine(Scale(PHOTO_PAYOFF_START_SCALE, PHOTO_PAYOFF_SCALE, seconds));
		this.StartStoppableCoroutine(Fade(0f, 1f, seconds));
	}

	private void TransitionPhotoOut(float seconds)
	{
		// Reposition, Scale and the delayed destroy share one duration, so the clone reaches its
		// cell at its end scale as it is removed.
		StartCoroutine(Reposition(m_Photo.transform.position, m_TargetItem.transform.position, seconds));
		this.StartStoppableCoroutine(Scale(PHOTO_PAYOFF_SCALE, PHOTO_PAYOFF_END_SCALE, seconds));
		StartCoroutine(TimedDestroy(m_Photo.gameObject, seconds));
	}

	private IEnumerator Scale(float from, float to, float duration)
	{
		float elapsed = 0f;
		while(elapsed < duration)
		{
			elapsed += Time.deltaTime;
			float progress = elapsed / duration;
			// Squaring progress eases in: halfway through, going from 2 to 1 gives Lerp(2, 1,
			// 0.25) = 1.75. Mathf.Lerp clamps its factor, so an overshooting last frame lands
			// exactly on the target.
			float size = Mathf.Lerp(from, to, progress * progress);
			m_Photo.transform.localScale = new Vector3(size, size, m_Photo.transform.localScale.z);
			yield return null;
		}
	}

	private IEnumerator Fade(float from, float to, float duration)
	{
		float elapsed = 0f;
		while(elapsed < duration)
		{
			elapsed += Time.deltaTime;
			m_Photo.Alpha = Mathf.Lerp(from, to, elapsed / duration);
			yield return null;
		}
	}

	private IEnumerator Reposition(Vector3 from, Vector3 to, float duration)
	{
		float elapsed = 0f;
		while(elapsed < duration)
		{
			elapsed += Time.deltaTime;
			Vector3 newPosition = Vector3.Lerp(from, to, elapsed / duration);
			// Keeps the starting z so the clone stays in front while it moves; the assignment
			// after the loop applies the target's z as well.
			newPosition.z = from.z;
			m_Photo.transform.position = newPosition;
			yield return null;
		}
		m_Photo.transform.position = to;
	}

	private IEnumerator TimedDestroy(GameObject go, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// The original cell item is shown again before the clone goes, so the slot is not left
		// empty.
		m_TargetItem.gameObject.SetActive(true);
		Destroy(go);
	}

	public override void OnNotify (Fabrik.Core.ISubject subject, object args)
	{
		base.OnNotify (subject, args);
		// Only the end of a tap on the home button closes the view; args must hold a value
		// castable to int.
		if (subject == m_HomeButton && (int)args == (int)eTapPhase.Ended)
		{
			HandleHomeButtonPressed();
		}
	}
}
