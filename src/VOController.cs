/*
 * Plays voice-over clips one at a time through AudioManager from a singleton that is created on
 * first use. PlayVO either starts a clip at once, queues it or drops it, and PlayQueuedVO marks
 * the controller busy. Each frame, Update waits for AudioManager to report no voice playing, then
 * starts the next queued clip; once the queue is empty it frees the controller and fires
 * m_OnQueuedVOsEnded. Limited clips get a cooldown in m_CurrentDoNotPlays, which Update also
 * counts down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VOController : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Seconds to wait after a clip ends before the next queued one starts; with 0, it starts on
    /// the first frame the previous clip is over.
    /// </summary>
    protected const float DELAY_BETWEEN_VOS = 0f;
    /// <summary>
    /// Seconds a limited clip stays blocked after it starts playing, that is five minutes.
    /// </summary>
    protected const float DEFAULT_DO_NOT_PLAY_TIME = 300f;
    #endregion

    #region Public delegates
    public delegate void OnQueuedVOEnded();
    #endregion

    #region Public variables
    public OnQueuedVOEnded m_OnQueuedVOsEnded;
    #endregion

    #region Protected variables
    protected float m_Delay = 0f;
    protected Dictionary<string, float> m_CurrentDoNotPlays = new Dictionary<string, float>();
    #endregion

    #region Private variables
    private static VOController m_Instance = null;

    // keep track whether a new vo can be played right away
    private bool m_CanPlayVO = true;
    // keep track whether vo is playing or not
    private bool m_IsVOPlaying = false;
    private List<sVOInfo> m_QueuedVOs = new List<sVOInfo>();
    #endregion

    #region Public structs
    public struct sVOInfo
    {
        public string m_VOPath;

        public bool m_IsQueued;
        public bool m_IsForced;

        public bool m_IsLimited;

        public sVOInfo(string voPath, bool isQueued, bool isForced, bool isLimited = false)
        {
            m_VOPath = voPath;
            m_IsQueued = isQueued;
            m_IsForced = isForced;

            m_IsLimited = isLimited;
        }
    }
    #endregion

    #region Properties
    public static bool IsInstanceNull
    {
        get
        {
            return m_Instance == null;
        }
    }

    /// <summary>
    /// Creates a GameObject with this component on first access if none exists; IsInstanceNull
    /// checks without creating one.
    /// </summary>
    public static VOController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("VOController");
                m_Instance = go.AddComponent<VOController>();
            }

            return m_Instance;
        }
    }

    public bool CanPlayVO
    {
        get
        {
            return m_CanPlayVO;
        }
    }
    #endregion

    #region MonoBehaviour methods
    protected virtual void Update()
    {
        // If we can't say anything then wait until the current vo is over
        if (m_CanPlayVO == false)
        {
            if (m_IsVOPlaying ||
                m_QueuedVOs.Count > 0)
            {
                // A paused voice counts as still playing, so the queue holds while the voice audio
                // is paused.
                if (!AudioManager.Instance.IsVOSFXPlaying() &&
                    !AudioManager.Instance.IsPausedVOSFX)
                {
                    m_IsVOPlaying = false;

                    // play queued vo if available
                    if (m_QueuedVOs.Count > 0)
                    {
                        if (m_Delay <= 0f)
                        {
                            PlayQueuedVO(m_QueuedVOs[0]);
                            m_QueuedVOs.RemoveAt(0);
                            m_Delay = DELAY_BETWEEN_VOS;
                        }
                        else
                        {
                            m_Delay -= Time.deltaTime;
                        }
                    }
                    else
                    {
                        m_CanPlayVO = true;

                        if (m_OnQueuedVOsEnded != null)
                        {
                            m_OnQueuedVOsEnded();
                        }
                    }
                }
            }
            else
            {
                // A clip that didn't sound left nothing playing and nothing queued.
                m_CanPlayVO = true;
            }
        }

        // The keys are copied first because changing or removing dictionary entries while
        // enumerating its Keys would throw.
        string[] dictionaryKeys = new string[m_CurrentDoNotPlays.Keys.Count];
        m_CurrentDoNotPlays.Keys.CopyTo(dictionaryKeys, 0);
        foreach(var key in dictionaryKeys)
        {
            if (!string.IsNullOrEmpty(key))
            {
                m_CurrentDoNotPlays[key] -= Time.deltaTime;
                if (m_CurrentDoNotPlays[key] <= 0)
                {
                    m_CurrentDoNotPlays.Remove(key);
                }
            }
        }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// A limited clip still in cooldown is dropped. A forced clip, or any clip while the controller
    /// is idle, clears the queue and plays at once; otherwise a queued clip waits its turn and any
    /// other clip is discarded.
    /// </summary>
    public void PlayVO(sVOInfo vo)
    {
        if (vo.m_IsLimited && m_CurrentDoNotPlays.ContainsKey(vo.m_VOPath)) 
        {
            return;
        }
        
        if (vo.m_IsForced ||
            m_CanPlayVO)
        {
            // if we can play the vo or it is the forced vo, play it instantly
            m_QueuedVOs.Clear();
            PlayQueuedVO(vo);
        }
        else if (vo.m_IsQueued)
        {
            // if we can't add queued
            m_QueuedVOs.Add(vo);
        }
    }
    
    public void StopVO()
    {
        m_QueuedVOs.Clear();
        m_CanPlayVO = true;
        m_IsVOPlaying = false;

        if (AudioManager.IsInstanceNull == false)
        {
            AudioManager.Instance.StopVOSFX();
        }

        // Fires even when nothing was playing.
        if (m_OnQueuedVOsEnded != null)
        {
            m_OnQueuedVOsEnded();
        }
    }

    #endregion

    #region Private methods
    private void PlayQueuedVO(sVOInfo queuedVO)
    {
        // Set before any check, so even a clip that cannot sound hands control to Update, which
        // frees the controller on its next frame.
        m_CanPlayVO = false;
        if (AudioManager.IsInstanceNull == false &&
            !string.IsNullOrEmpty(queuedVO.m_VOPath))
        {
            m_IsVOPlaying = true;

            // play VO only if the save manager exists and VO is turned on
            if (SaveManager.IsInstanceNull == false &&
                SaveManager.Instance.IsVOSFXOn)
            {
                AudioManager.Instance.PlayVOSFXWithCallback(queuedVO.m_VOPath);

                // The cooldown starts only when the clip actually plays, so with voice turned off,
                // limited clips are never blocked.
                if (queuedVO.m_IsLimited)
                {
                    m_CurrentDoNotPlays[queuedVO.m_VOPath] = DEFAULT_DO_NOT_PLAY_TIME;
                }
            }
        }
    }
    #endregion
}
