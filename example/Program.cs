using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: does Unity's part and no more. It boots the engine stand-in, creates what the scenes
/// hold, runs frames, feeds a scripted player's touches and prints what happens. It ends with 0
/// once the makeover has come back to the hub and the gallery has shown its photo.
/// </summary>
public static class Program
{
    public static int Main()
    {
        return Run() ? 0 : 1;
    }

    public static bool Run()
    {
        Scene.Game();
        new GameObject("Monitor", typeof(Monitor));
        FlowManager.Instance.TriggerAction("GO_TO_WELCOME_SCREEN");
        Host.Frame();
        Console.WriteLine("== Welcome screen");
        Play.View(FlowManager.Instance.CurrentView);
        if (!Host.RunUntil(AtHub, 300))
            return Fail("the welcome screen did not lead through the intro to the hub");

        Play.View(FlowManager.Instance.CurrentView, "Hub");
        if (AtHub())
            return Fail("the hub did not start a makeover");

        View played = null;
        for (int frame = 0; frame < 20000 && !AtHub(); frame++)
        {
            Host.Frame();
            View view = FlowManager.Instance.CurrentView;
            if (view == null || view == played || AtHub())
                continue;
            played = view;
            if (PauseManager.Instance.IsPaused)
                Console.WriteLine("== Popup " + view.GetType().Name);
            else
                Console.WriteLine("== Step " + StepManager.Instance.CurrentStepIndex + ": " + StepManager.Instance.GetCurrentStep().StepName + " (" + view.GetType().Name + ")");
            if (!Play.View(view))
                Play.Next(view);
        }
        if (!AtHub())
            return Fail("the makeover did not come back to the hub");
        Console.WriteLine("== Back at the hub");

        if (!Play.Gallery())
            return Fail("the gallery did not show the new photo");
        if (Host.Exceptions.Count > 0)
            return Fail(Host.Exceptions.Count + " exceptions in the scripts");
        Console.WriteLine("== Done");
        return true;
    }

    static bool AtHub()
    {
        View view = FlowManager.Instance.CurrentView;
        return view != null && view.name.StartsWith("CharacterSelection");
    }

    static bool Fail(string why)
    {
        Console.WriteLine("FAILED: " + why);
        return false;
    }
}
