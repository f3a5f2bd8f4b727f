using System.Collections.Generic;
using Fabrik.Core;
using UnityEngine;
using Xunit;

/// <summary>Moves the flow on past steps a test does not play, leaving what they would leave.</summary>
static class Walk
{
    /// <summary>
    /// The next step, with the player's choices, after the step's end actions have run as its Next
    /// would run them; the dress colour is there as the dress step writes it.
    /// </summary>
    public static void Next(Dictionary<string, object> choices)
    {
        Dictionary<string, object> customizations = StepManager.Instance.GameFlow.FlowCustomizations;
        if (!customizations.ContainsKey("DressColor"))
            customizations["DressColor"] = Color.white;
        foreach (StepAction action in StepManager.Instance.GetCurrentStep().Actions)
            if (action.ActionTime == StepAction.eActionTime.END)
                StepManager.Instance.LoadPersistentObject(action.ItemID)?.ExecuteAction(action);
        StepManager.Instance.GoToNextStep(choices);
    }

    /// <summary>The flow walked on with these choices to the next step of this name, each step on the way given this long.</summary>
    public static void To(string stepName, Dictionary<string, object> choices, float wait = 0f)
    {
        Next(choices);
        while (StepManager.Instance.GetCurrentStep().StepName != stepName)
        {
            Player.Wait(wait);
            Next(choices);
        }
    }

    /// <summary>
    /// The same walk, each step's view given half a second to open; then that step's view of this
    /// type (under any popup it opens) once it is in and has had this long.
    /// </summary>
    public static T To<T>(string stepName, Dictionary<string, object> choices, float wait = 0.5f) where T : View
    {
        To(stepName, choices, 0.5f);
        T view = null;
        Assert.True(Host.RunUntil(() => (view = Object.FindObjectOfType<T>()) != null, 120));
        Player.Wait(wait);
        return view;
    }
}

/// <summary>What the tests read off the game.</summary>
static class Seen
{
    /// <summary>The clip on the voice-over source: the last voice-over played.</summary>
    public static string Voice()
    {
        return AudioManager.Instance.GetComponent<AudioSource>().clip?.name;
    }

    public static T Current<T>() where T : View
    {
        return Assert.IsType<T>(FlowManager.Instance.CurrentView);
    }

    /// <summary>How many of the item the current step holds.</summary>
    public static float Added(string id)
    {
        return StepManager.Instance.GetCurrentStep().AddedItems.GetValueOrDefault(id);
    }
}

/// <summary>What a subject notified, in order.</summary>
class Heard : List<object>, IObserver
{
    public void OnNotify(ISubject subject, object args)
    {
        Add(args);
    }
}

/// <summary>The age gate, answered as a parent would, or not.</summary>
static class Gate
{
    /// <summary>Works out the gate's product and types it, or a wrong number of as many digits.</summary>
    public static void Answer(bool right)
    {
        ParentPageView gate = Seen.Current<ParentPageView>();
        string[] factors = gate.m_Question.text.Split(" x ");
        string answer = (int.Parse(factors[0]) * int.Parse(factors[1])).ToString();

        foreach (char digit in right ? answer : new string('1', answer.Length))
            Player.Tap(gate.m_Digits[digit - '0']);
    }
}
