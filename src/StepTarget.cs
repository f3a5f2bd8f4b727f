/*
 * Marks a scene object with a target tag string, editable in the inspector.
 */
using UnityEngine;

public class StepTarget : MonoBehaviour {
    public string m_TargetTag = string.Empty;

}
