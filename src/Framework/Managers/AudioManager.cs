/*
 * Keeps one fixed source each for voice-over, game music and interface music, all made in Awake,
 * plus a pool of effect sources that only grows and one added source per looping key. The mute and
 * voice-over flags start from the saved settings. The play calls check these flags, so muting
 * stops what is playing and also turns later requests away. Update handles the timed parts: it
 * pauses the voice-over when a pause begins and moves each looping effect on to its loop clip.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds on its own AudioSources: one voice-over at a time, sound effects side by
/// side, looping effects by key, and the music channels. Clips load from Resources/Audio/VO/ and
/// Resources/Audio/SFX/. A voice-over playing when the game pauses waits until it goes on.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    private const string VO_PATH = "Audio/VO/";
    private const string SFX_PATH = "Audio/SFX/";

    private AudioSource m_VOSource;
    private AudioSource m_MusicSource;
    private AudioSource m_UIMusicSource;
    private readonly List<AudioSource> m_SFXSources = new List<AudioSource>();
    /// <summary>
    /// Each looping key owns its own source, kept apart from m_SFXSources so that StopSFX leaves it
    /// alone. The loop and end clips are stored under the same key.
    /// </summary>
    private readonly Dictionary<string, AudioSource> m_LoopingSFXSources = new Dictionary<string, AudioSource>();
    private readonly Dictionary<string, AudioClip> m_LoopingSFXEndClips = new Dictionary<string, AudioClip>();
    private readonly Dictionary<string, AudioClip> m_LoopingSFXLoopClips = new Dictionary<string, AudioClip>();

    public bool IsMusicMuted { get; private set; }
    public bool IsSFXMuted { get; private set; }
    public bool IsVOEnabled { get; private set; }

    public bool IsPausedVOSFX { get; private set; }

    /// <summary>
    /// Holds last frame's pause state, so the voice-over is paused on the frame the pause starts
    /// and not on every frame after it.
    /// </summary>
    private bool m_WasPaused;

    protected void Awake()
    {
        m_VOSource = gameObject.AddComponent<AudioSource>();
        m_MusicSource = gameObject.AddComponent<AudioSource>();
        m_UIMusicSource = gameObject.AddComponent<AudioSource>();

        IsMusicMuted = !SaveManager.Instance.IsMusicOn;
        IsSFXMuted = !SaveManager.Instance.IsSFXOn;
        IsVOEnabled = SaveManager.Instance.IsVOSFXOn;
    }

    protected void Update()
    {
        // With no PauseManager, the game counts as unpaused.
        bool isPaused = !PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused;

        // IsPausedVOSFX marks a voice-over that this code paused, so only that one is unpaused
        // when the pause ends. Playing or stopping a voice-over in the meantime clears the mark.
        if (isPaused && !m_WasPaused && m_VOSource.isPlaying)
        {
            m_VOSource.Pause();
            IsPausedVOSFX = true;
        }
        else if (!isPaused && IsPausedVOSFX)
        {
            m_VOSource.UnPause();
            IsPausedVOSFX = false;
        }

        m_WasPaused = isPaused;

        // A looping effect moves from its start clip to its loop clip once the start is over.
        foreach (KeyValuePair<string, AudioSource> looping in m_LoopingSFXSources)
        {
            // A source whose loop is false is still on its start clip. Once that clip has stopped,
            // the source restarts on the loop clip with looping on, and this test no longer holds
            // for it.
            if (!looping.Value.isPlaying && !looping.Value.loop)
            {
                looping.Value.clip = m_LoopingSFXLoopClips[looping.Key];
                looping.Value.loop = true;
                looping.Value.Play();
            }
        }
    }

    #region Voice-overs

    public void PlayVOSFXWithCallback(string path)
    {
        if (!IsVOEnabled)
            return;

        m_VOSource.clip = Resources.Load(VO_PATH + path, typeof(AudioClip)) as AudioClip;
        m_VOSource.Play();
        IsPausedVOSFX = false;
    }

    public bool IsVOSFXPlaying()
    {
        return m_VOSource.isPlaying;
    }

    public void StopVOSFX()
    {
        m_VOSource.Stop();
        IsPausedVOSFX = false;
    }

    public void EnableVO(bool enable)
    {
        IsVOEnabled = enable;

        if (!enable)
            StopVOSFX();
    }

    #endregion

    #region Sound effects

    public void PlaySFX(string name, bool loop = false, float volume = 1f)
    {
        PlaySFX(Resources.Load(SFX_PATH + name, typeof(AudioClip)) as AudioClip, loop, volume);
    }

    /// <summary>A missing clip plays nothing.</summary>
    public void PlaySFX(AudioClip clip, bool loop = false, float volume = 1f)
    {
        if (clip == null || IsSFXMuted)
            return;

        // The first idle source is reused. For example, with three sources all playing, a fourth
        // is added and kept for later calls.
        AudioSource source = m_SFXSources.Find(s => !s.isPlaying);

        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            m_SFXSources.Add(source);
        }

        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    public void StopSFX()
    {
        foreach (AudioSource source in m_SFXSources)
            source.Stop();
    }

    /// <summary>Plays the start clip, then the loop clip until StopLoopingSFX plays the end clip.</summary>
    public void PlayLoopingSFX(string key, AudioClip startClip, AudioClip loopClip, AudioClip endClip)
    {
        if (IsSFXMuted || loopClip == null)
            return;

        // Replacing a key first stops its old sound, which plays the old end clip, so a key never
        // has two sources.
        StopLoopingSFX(key);

        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = startClip != null ? startClip : loopClip;
        // Without a start clip, the loop clip plays looping from the start and Update leaves it
        // alone.
        source.loop = startClip == null;
        source.Play();

        m_LoopingSFXSources[key] = source;
        m_LoopingSFXLoopClips[key] = loopClip;
        m_LoopingSFXEndClips[key] = endClip;
    }

    public void StopLoopingSFX(string key)
    {
        AudioSource source;

        if (!m_LoopingSFXSources.TryGetValue(key, out source))
            return;

        m_LoopingSFXSources.Remove(key);
        Destroy(source);
        // The end clip goes through PlaySFX, so a null end clip or muted effects play nothing.
        PlaySFX(m_LoopingSFXEndClips[key]);
    }

    public void StopAllLoopingSFX()
    {
        // The keys are copied because StopLoopingSFX removes entries, which would break a loop
        // over the dictionary itself.
        foreach (string key in new List<string>(m_LoopingSFXSources.Keys))
            StopLoopingSFX(key);
    }

    public void MuteSFX(bool mute)
    {
        // The flag is set before stopping, so PlaySFX turns away the end clips that
        // StopAllLoopingSFX plays.
        IsSFXMuted = mute;

        if (mute)
        {
            StopSFX();
            StopAllLoopingSFX();
        }
    }

    #endregion

    #region Music

    public void MuteMusic(bool mute)
    {
        IsMusicMuted = mute;
        m_MusicSource.mute = mute;
        m_UIMusicSource.mute = mute;
    }

    public void StopMusic(bool fade)
    {
        m_MusicSource.Stop();
    }

    public void StopUIMusic(bool fade)
    {
        m_UIMusicSource.Stop();
    }

    #endregion
}
