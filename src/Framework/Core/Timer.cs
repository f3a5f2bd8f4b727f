using System;
using UnityEngine;

/// <summary>
/// A countdown moved on by its owner's Update: m_OnUpdate runs each running frame, m_OnDone once
/// when the time is up (the timer has stopped by then, so m_OnDone may start it again).
/// </summary>
public class Timer
{
    public Action m_OnUpdate;
    public Action m_OnDone;

    private float m_Duration;
    private float m_TimeLeft;
    private bool m_IsRunning;

    public Timer(float duration)
    {
        m_Duration = duration;
    }

    public float TimeLeft
    {
        get { return m_TimeLeft; }
    }

    /// <summary>The part of the duration gone by: 0 at start, 1 at the end.</summary>
    public float Ratio
    {
        get { return m_Duration > 0f ? 1f - m_TimeLeft / m_Duration : 1f; }
    }

    public void Start()
    {
        m_TimeLeft = m_Duration;
        m_IsRunning = true;
    }

    public void Start(float duration)
    {
        m_Duration = duration;
        Start();
    }

    public void Stop()
    {
        m_IsRunning = false;
    }

    public void Update()
    {
        if (!m_IsRunning)
            return;

        m_TimeLeft = Mathf.Max(0f, m_TimeLeft - Time.deltaTime);

        if (m_OnUpdate != null)
            m_OnUpdate();

        if (m_TimeLeft <= 0f && m_IsRunning)
        {
            m_IsRunning = false;

            if (m_OnDone != null)
                m_OnDone();
        }
    }
}
