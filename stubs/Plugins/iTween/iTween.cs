// Stand-in for the iTween tweening plug-in: MoveTo and ScaleTo move an object to a position or
// scale over "time" seconds, eased, then send the "oncomplete" message to "oncompletetarget"
// (the moved object by default).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutQuad
    }

    private Hashtable m_Arguments;
    private bool m_IsScale;
    private Vector3 m_From;
    private Vector3 m_To;
    private float m_Duration;
    private float m_Elapsed;

    public static void MoveTo(GameObject target, Hashtable arguments)
    {
        Launch(target, arguments, false, target.transform.position, (Vector3)arguments["position"]);
    }

    public static void ScaleTo(GameObject target, Hashtable arguments)
    {
        Launch(target, arguments, true, target.transform.localScale, (Vector3)arguments["scale"]);
    }

    private static void Launch(GameObject target, Hashtable arguments, bool isScale, Vector3 from, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Arguments = arguments;
        tween.m_IsScale = isScale;
        tween.m_From = from;
        tween.m_To = to;
        tween.m_Duration = arguments.ContainsKey("time") ? (float)arguments["time"] : 1f;
    }

    protected void Update()
    {
        m_Elapsed += Time.deltaTime;
        float t = m_Duration > 0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f;

        // Any "easetype" value gives ease-in-out quad here, and with none the motion is linear;
        // iTween reads the named ease and defaults to easeOutExpo.
        if (m_Arguments.ContainsKey("easetype"))
            t = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);

        Vector3 value = Vector3.Lerp(m_From, m_To, t);

        if (m_IsScale)
            transform.localScale = value;
        else
            transform.position = value;

        if (m_Elapsed < m_Duration)
            return;

        Destroy(this);

        if (m_Arguments.ContainsKey("oncomplete"))
        {
            GameObject target = m_Arguments.ContainsKey("oncompletetarget") ? (GameObject)m_Arguments["oncompletetarget"] : gameObject;
            // The message always carries null here, where iTween passes the "oncompleteparams"
            // value.
            target.SendMessage((string)m_Arguments["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
