using UnityEngine;

/// <summary>
/// The player's saved values, kept in PlayerPrefs: the audio settings and the game's counters.
/// </summary>
public class SaveManager : MonoSingleton<SaveManager>
{
    public const string MUSIC_ON_KEY = "SaveKeyIsMusicOn";
    public const string SFX_ON_KEY = "SaveKeyIsSFXOn";
    public const string VO_ON_KEY = "SaveKeyIsVOOn";

    public bool IsMusicOn
    {
        get { return LoadBool(MUSIC_ON_KEY); }
        set { SaveToCloud(MUSIC_ON_KEY, value); }
    }

    public bool IsSFXOn
    {
        get { return LoadBool(SFX_ON_KEY); }
        set { SaveToCloud(SFX_ON_KEY, value); }
    }

    /// <summary>The voice-over setting, the one value that the settings toggle saves and the voice-over player reads.</summary>
    public bool IsVOSFXOn
    {
        get { return LoadBool(VO_ON_KEY); }
        set { SaveToCloud(VO_ON_KEY, value); }
    }

    public int Load(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>Settings are saved on the device; there is no cloud copy.</summary>
    public void SaveToCloud(string key, bool value)
    {
        Save(key, value ? 1 : 0);
    }

    /// <summary>A setting never saved is on.</summary>
    private bool LoadBool(string key)
    {
        return Load(key, 1) == 1;
    }
}
