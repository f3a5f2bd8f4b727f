/*
 * Drives a settings toggle for one of three audio channels, picked by m_AudioType. Toggling flips
 * that channel in AudioManager, saves the new on state through SaveManager under a key for that
 * channel, reports it to telemetry, and then redraws the button. IsEnabled reads the same
 * AudioManager state, so the button follows the live audio setting.
 */
using UnityEngine;

public class AudioToggleSetting : ToggleSetting {

	public enum eSettingsAudioTypes
	{
		MUSIC,
		SFX,
		VO,
	}

	public eSettingsAudioTypes m_AudioType;

	/* 
	 * ToggleSetting implementation
	 */ 
	protected override void ToggleStatus() 
	{
		base.ToggleStatus();
		if (m_AudioType == eSettingsAudioTypes.MUSIC) {
			AudioManager.Instance.MuteMusic(!AudioManager.Instance.IsMusicMuted);
			SaveManager.Instance.SaveToCloud("SaveKeyIsMusicOn", !AudioManager.Instance.IsMusicMuted);
			RalvovikTelemetry.ParentsCornersettings_Music(SaveManager.Instance.IsMusicOn.ToString());
		} else if (m_AudioType == eSettingsAudioTypes.SFX) {
			AudioManager.Instance.MuteSFX(!AudioManager.Instance.IsSFXMuted);
			SaveManager.Instance.SaveToCloud("SaveKeyIsSFXOn", !AudioManager.Instance.IsSFXMuted);
			RalvovikTelemetry.ParentsCornersettings_Soundeffects(SaveManager.Instance.IsSFXOn.ToString());
		} else if (m_AudioType == eSettingsAudioTypes.VO) {
			AudioManager.Instance.EnableVO(!AudioManager.Instance.IsVOEnabled);
			// VO is tracked as enabled rather than muted, so the flag is saved as it is; for every
			// channel the saved value is true when that audio is on.
			SaveManager.Instance.SaveToCloud("SaveKeyIsVOOn", AudioManager.Instance.IsVOEnabled);
			RalvovikTelemetry.ParentsCornersettings_Voiceovers(SaveManager.Instance.IsVOSFXOn.ToString());
		}
		
		UpdateButton();
	}

	protected override bool IsEnabled ()
	{
		bool result = false;
		if (m_AudioType == eSettingsAudioTypes.MUSIC) {
			result = !AudioManager.Instance.IsMusicMuted;
		} else if (m_AudioType == eSettingsAudioTypes.SFX) {
			result = !AudioManager.Instance.IsSFXMuted;
		} else if (m_AudioType == eSettingsAudioTypes.VO) {
			result = AudioManager.Instance.IsVOEnabled;
		}
		
		return result;
	}
}
