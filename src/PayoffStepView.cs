/*
 * Runs the final payoff. When the view opens it puts the character view on the photo layer, waits
 * for the frame to finish, and renders a full-size photo and a thumbnail into the gallery; it then
 * completes the base opening, checks the current achievement and opens the signature panel.
 * Finishing the signature closes the tray and fades in the flash, after which the step ends.
 * Pressing next records completion and increments a saved play counter.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class PayoffStepView : StepView<PayoffStep, StepComponent>
{
	protected const string CHARACTER_PHOTO_LAYER = "Character";
	protected const string PHOTO_TARGET_VIEW = "FullView";
	
	// Camera stuff.
	protected const int DEFAULT_PHOTO_HEIGHT = 768;
	protected const float DEFAULT_ASPECT_RATIO = 0.75f;
	private const string PAYOFF_MUSIC_PATH = "Ralvovik_InGame_Jingle_FinalPayoffSequence";

	public Camera m_PhotoCamera;
	public Flash m_Flash;
	protected float m_Timer;
	
	[SerializeField]
	private SignatureController m_SignatureController;

	protected override void Update()
	{
		base.Update();
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if (m_NextButton != null && m_NextButton.IsFired(subject, args))
		{
			RalvovikTelemetry.InGameStep13_Ralvovik_Complete();
			// The counter defaults to 1, so the first press saves 2.
			int counter = SaveManager.Instance.Load("RalvovikCounter", 1);
			SaveManager.Instance.Save("RalvovikCounter", counter + 1);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		
		// Hide flash initially.
		if (m_Flash != null)
		{
			m_Flash.FadeOut(0f);
		}
	}
	
	protected override void OnViewClosed ()
	{
		base.OnViewClosed ();
		RalvovikTelemetry.InGameTime13_Ralvovik_End();
	}

	protected override void OnViewOpened()
	{
		// base.OnViewOpened is held back until OnPhotoTaken, so the photo is taken before the base
		// opening runs.
		RalvovikTelemetry.InGameTime13_Ralvovik_Start();
        
		// Set all view where the photo will be taken to the right layer.
		StepItem item = StepManager.Instance.LoadPersistentObject(PHOTO_TARGET_VIEW);
		GameUtils.SetLayerRecursively(CHARACTER_PHOTO_LAYER, item.transform);
		
		this.StartStoppableCoroutine(TakeCharacterPicture(), true);
	}

	protected override void OnPastilleSelected(ItemContainer itemContainer)
	{
		base.OnPastilleSelected(itemContainer);
		m_SignatureController.SelectColor(itemContainer.ScrollDataItem as ColoringStepScrollDataItem);
	}

	protected virtual IEnumerator TakeCharacterPicture()
	{		
		yield return new WaitForEndOfFrame();
	
		TakePhoto();
	}

	protected virtual void TakePhoto()
	{		
		int photoResolutionHeight = DEFAULT_PHOTO_HEIGHT;
		// 768 × 4/3 gives a width of 1024.
		int photoResolutionWidth = (int)(photoResolutionHeight * (4f / 3f));
		m_PhotoCamera.aspect = DEFAULT_ASPECT_RATIO;
		Texture2D fullResTexture = ImageManager.RenderToTexture(m_PhotoCamera, photoResolutionHeight, photoResolutionWidth, TextureFormat.RGB24, RenderTextureFormat.Default, null, true, false);
		Texture2D imageTexture = ImageManager.RenderToTexture(m_PhotoCamera, 218, 290, TextureFormat.RGB24, RenderTextureFormat.Default, null, true, false);
        
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("FULL_RESOLUTION_PARAM", fullResTexture);
		// The full-resolution texture travels in the parameters, while the thumbnail becomes the
		// gallery image itself.
		GalleryItemManager.Instance.AddToGallery(imageTexture, parameters);
        
		OnPhotoTaken();
	}

	protected virtual void OnPhotoTaken()
	{
		// Relies on the entry that TakePhoto just added being the last gallery item.
		GalleryItemManager.Instance.GalleryItems[GalleryItemManager.Instance.GalleryItems.Count - 1].SaveFullResImage();
        
		base.OnViewOpened();
		CheckAchievementCompleted();
		OpenSignaturePanel();
	}

    protected virtual void OnSignatureOver()
    {
	    TrayController trayController = RetrieveSelectionTray();
	    if (trayController != null)
	    {
		    trayController.CloseTray();
	    }
	    if (m_Flash != null)
		{
			// With a flash, the step ends when its one-second fade-in completes; without one, it
			// ends at once.
			m_Flash.FadeIn(1f, OnFadeInEnded);
		}
		else
		{
			OnFadeInEnded();
		}
    }

	protected virtual void OpenSignaturePanel()
	{
		if (m_SignatureController != null)
        {
			// OnSignatureOver is the callback that later closes the tray and ends the step.
			m_SignatureController.OpenSignaturePanel(OnSignatureOver);
		}
		OpenTrays();
	}

	protected virtual void OnFadeInEnded()
	{
        OnStepFinish();
	}

	protected virtual void CheckAchievementCompleted()
	{
		Achievement currentAchievement = StepManager.Instance.GameFlow.CurrentAchievement;
		if (currentAchievement != null && currentAchievement.AreAllRequirementsMet())
		{
			currentAchievement.IsCompleted = true;
			// Only the first reward's name is sent to telemetry.
			if (currentAchievement.Rewards != null && currentAchievement.Rewards.Count > 0)
			{
				RalvovikTelemetry.InGameGift_Received(currentAchievement.Rewards[0].m_RewardName);
			}
		}
	}
}
