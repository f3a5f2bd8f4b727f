using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: does Unity's part and no more. It boots the engine stand-in, creates what the scenes
/// hold, runs frames, feeds a scripted player's touches and prints what happens. It ends with 0
/// once the makeover has come back to the hub.
/// </summary>
public static class Program
{
    public static int Main()
    {
        return Run() ? 0 : 1;
    }

    public static bool Run()
    {
        Scene.Boot();
        Scene.Hub();
        FlowManager.Instance.TriggerAction("GO_TO_CHARACTER_SELECTION");

        var card = new Dictionary<string, object> { { "CharacterType", "STANDARD" } };
        StepManager.Instance.LoadGameFlow("Standard", card);

        for (int frame = 0; frame < 10000; frame++)
        {
            Host.Frame();

            if (FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.name.StartsWith("CharacterSelection"))
            {
                Console.WriteLine("Back at the hub.");
                return Host.Exceptions.Count == 0;
            }

            Step step = StepManager.Instance.GetCurrentStep();
            Console.WriteLine("Step " + StepManager.Instance.CurrentStepIndex + ": " + step.StepName);
            StepManager.Instance.GoToNextStep(step.StepParameters);
        }

        return false;
    }
}
