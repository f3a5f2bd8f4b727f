/*
 * Each frame, after the frame's updates, builds text summaries of the current step's added items,
 * the current achievement's requirements and the voice-over clip now playing. It prints a summary
 * only when it differs from the last one it kept, so the log shows changes rather than state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Prints what changes from frame to frame: the step's items, the achievement's requirements, the
/// voice-over. An object of the host's, looking on from the scene.
/// </summary>
public class Monitor : MonoBehaviour
{
    /// <summary>
    /// These hold the last summaries. Because they start empty, an empty first summary prints
    /// nothing; "none" appears only when something goes back to empty.
    /// </summary>
    string m_Items = "";
    string m_Requirements = "";
    string m_Voice = "";

    void LateUpdate()
    {
        Step step = StepManager.IsInstanceNull ? null : StepManager.Instance.GetCurrentStep();
        if (step != null)
        {
            // For example, Dress_01 added twice gives "Dress_01 x2".
            Report(ref m_Items, string.Join(", ", step.AddedItems.Select(i => i.Key + " x" + i.Value)), "items");
            Achievement achievement = StepManager.Instance.GameFlow.CurrentAchievement;
            if (achievement != null)
                Report(ref m_Requirements, achievement.Name + ": " + string.Join(", ", achievement.Requirements.Select(r => r.Item + (r.IsCompleted ? " done" : " to do"))), "achievement");
        }

        AudioSource voice = AudioManager.IsInstanceNull ? null : AudioManager.Instance.GetComponent<AudioSource>();
        string playing = voice != null && voice.isPlaying ? voice.clip.name : "";
        // Only a newly started clip prints. Silence resets m_Voice to empty, so the same clip
        // starting again prints again.
        if (playing != m_Voice && playing != "")
            Console.WriteLine("   voice-over: " + playing);
        m_Voice = playing;
    }

    static void Report(ref string last, string now, string label)
    {
        if (now != last)
            Console.WriteLine("   " + label + ": " + (now == "" ? "none" : now));
        last = now;
    }
}
