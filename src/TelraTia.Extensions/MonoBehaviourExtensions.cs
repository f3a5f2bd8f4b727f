using System.Collections;
using UnityEngine;

namespace TelraTia.Extensions
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Starts a coroutine that can be stopped from outside, and waited on by yielding it. A
        /// pausable one holds still while the game is paused.
        /// </summary>
        public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour behaviour, IEnumerator routine, bool pausable = false)
        {
            var coroutine = new StoppableCoroutine(routine, pausable);
            behaviour.StartCoroutine(coroutine.Run());
            return coroutine;
        }
    }
}

/// <summary>A coroutine that Stop ends at its next step; yield it to wait until it is over.</summary>
public class StoppableCoroutine : CustomYieldInstruction
{
    readonly IEnumerator m_Routine;
    readonly bool m_Pausable;
    bool m_IsRunning = true;

    public StoppableCoroutine(IEnumerator routine, bool pausable)
    {
        m_Routine = routine;
        m_Pausable = pausable;
    }

    public override bool keepWaiting { get { return m_IsRunning; } }

    public void Stop()
    {
        m_IsRunning = false;
    }

    internal IEnumerator Run()
    {
        while (m_IsRunning)
        {
            if (m_Pausable && !PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused)
            {
                yield return null;
                continue;
            }
            if (!m_Routine.MoveNext())
                break;
            yield return m_Routine.Current;
        }
        m_IsRunning = false;
    }
}
