using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves the game from screen to screen on the actions it is asked for.</summary>
public class FlowManager : MonoSingleton<FlowManager>
{
    public string CurrentAction { get; private set; }

    public Dictionary<string, object> CurrentParameters { get; private set; }

    public void TriggerAction(string action, Dictionary<string, object> parameters = null, object sender = null)
    {
        CurrentAction = action;
        CurrentParameters = parameters ?? new Dictionary<string, object>();
        Debug.Log("[Flow] " + action);
    }
}
