/*
 * Moves a target to a set position, rotation and scale over a duration. InterpolateObject only
 * creates a host object and stores the targets. StartAnimation takes the target's current
 * transform as the start. Update then eases from start to target each frame. When the duration is
 * reached, Update destroys the host and passes the target to the callback. A destroyed target ends
 * the animation without a callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Moves, turns and scales an object to a target over a duration, on a GameObject of its own that
/// goes away when the animation ends or stops; the callback hears the end.
/// </summary>
public class InterpolationAnimation : MonoBehaviour
{
    public enum EaseInOutType
    {
        Linear,
        Quad
    }

    /// <summary>
    /// Only the position uses this setting; rotation and scale are always local. It must be set
    /// before StartAnimation, which reads the start position.
    /// </summary>
    public bool _IsLocal;

    private GameObject m_Target;
    private Vector3 m_FromPosition, m_ToPosition;
    private Vector3 m_FromEuler, m_ToEuler;
    private Vector3 m_FromScale, m_ToScale;
    private float m_Duration;
    private float m_Elapsed;
    private EaseInOutType m_EaseType;
    private Action<GameObject> m_OnComplete;
    private bool m_IsRunning;

    public static InterpolationAnimation InterpolateObject(GameObject target, Vector3 position, Vector3 eulerAngles, Vector3 scale, float duration, EaseInOutType easeType, Action<GameObject> onComplete)
    {
        InterpolationAnimation animation = new GameObject("InterpolationAnimation").AddComponent<InterpolationAnimation>();
        animation.m_Target = target;
        animation.m_ToPosition = position;
        animation.m_ToEuler = eulerAngles;
        animation.m_ToScale = scale;
        animation.m_Duration = duration;
        animation.m_EaseType = easeType;
        animation.m_OnComplete = onComplete;
        return animation;
    }

    /// <summary>The eased progress, from 0 at start to 1 at end.</summary>
    public static float GetInterpolationRatio(float start, float end, float current, EaseInOutType easeType)
    {
        // With start 0, end 2 and current 0.5, t is 0.25, and Quad gives 0.125. With current 1.5,
        // t is 0.75, and Quad gives 0.875. A duration of zero or less gives 1, so the target jumps
        // straight to the end.
        float t = end > start ? Mathf.Clamp01((current - start) / (end - start)) : 1f;

        if (easeType == EaseInOutType.Quad)
            return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);

        return t;
    }

    public void StartAnimation()
    {
        Transform target = m_Target.transform;
        m_FromPosition = _IsLocal ? target.localPosition : target.position;
        // The angles are interpolated component by component, so 350 to 10 turns back through 180
        // rather than across 0.
        m_FromEuler = target.localEulerAngles;
        m_FromScale = target.localScale;
        m_Elapsed = 0f;
        m_IsRunning = true;
        Apply(0f);
    }

    public void StopAnimation()
    {
        m_IsRunning = false;
        Destroy(gameObject);
    }

    protected void Update()
    {
        if (!m_IsRunning)
            return;

        if (m_Target == null)
        {
            StopAnimation();
            return;
        }

        m_Elapsed += Time.deltaTime;
        Apply(GetInterpolationRatio(0f, m_Duration, m_Elapsed, m_EaseType));

        // The frame that reaches the duration has already applied a ratio of 1, so the target
        // lands exactly on its destination.
        if (m_Elapsed >= m_Duration)
        {
            StopAnimation();

            // The callback runs after destruction was requested. The host goes away at the end of
            // the frame, and no later Update moves the target.
            if (m_OnComplete != null)
                m_OnComplete(m_Target);
        }
    }

    private void Apply(float ratio)
    {
        Transform target = m_Target.transform;
        Vector3 position = Vector3.Lerp(m_FromPosition, m_ToPosition, ratio);

        if (_IsLocal)
            target.localPosition = position;
        else
            target.position = position;

        target.localEulerAngles = Vector3.Lerp(m_FromEuler, m_ToEuler, ratio);
        target.localScale = Vector3.Lerp(m_FromScale, m_ToScale, ratio);
    }
}
