using System.Collections.Generic;
using System.Reflection;
using Fabrik.Core;
using UnityEngine;
using Xunit;

/// <summary>Moves the flow on past steps a test does not play, leaving what they would leave.</summary>
static class Walk
{
    /// <summary>
    /// The next step, left as its player would leave it: a choice popup answered with the free Wings,
    /// the player's choices put in the step's parameters, then the step's Next (shown as when the
    /// step is done) tapped, so that its listeners and end actions run; a transition ends by itself.
    /// The dress colour is there as the dress step writes it.
    /// </summary>
    public static void Next(Dictionary<string, object> choices)
    {
        Step step = StepManager.Instance.GetCurrentStep();
        Dictionary<string, object> customizations = StepManager.Instance.GameFlow.FlowCustomizations;
        if (!customizations.ContainsKey("DressColor"))
            customizations["DressColor"] = Color.white;
        View view = null;
        Assert.True(Host.RunUntil(() => (view = FlowManager.Instance.CurrentView) is MultipleChoicePopup || view?.GetType().GetField("m_Step", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(view) == step, 120));
        if (view is MultipleChoicePopup)
        {
            Player.Tap(view.transform.Find("Wings"));
            view = FlowManager.Instance.CurrentView;
        }
        foreach (KeyValuePair<string, object> choice in choices)
            step.StepParameters[choice.Key] = choice.Value;
        view.GetType().GetMethod("ShowNextButton")?.Invoke(view, null);
        Play.Next(view);
        Assert.True(Host.RunUntil(() => StepManager.Instance.GetCurrentStep() != step, 300), step.StepName + " " + view + " " + string.Join(",", Host.Exceptions));
    }

    /// <summary>Loads, with the card, a copy of the Standard flow that the test changed, under a name of its own.</summary>
    public static void Load(string name, System.Func<string, string> change, Dictionary<string, object> card)
    {
        string flows = System.IO.Path.Combine(Resources.Root, "XML/InGameFlow/");
        System.IO.File.WriteAllText(flows + name + ".xml", change(System.IO.File.ReadAllText(flows + "Standard.xml")));
        StepManager.Instance.LoadGameFlow(name, card);
        System.IO.File.Delete(flows + name + ".xml");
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
