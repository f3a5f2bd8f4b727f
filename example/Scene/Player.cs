using UnityEngine;

/// <summary>A scripted player: touches fed to the engine at world points, seen through the GUI camera.</summary>
public static class Player
{
    public static Vector2 ToScreen(Vector3 world)
    {
        return CameraManager.Instance.GUICamera.WorldToScreenPoint(world);
    }

    public static void Tap(Component target)
    {
        Tap(target.transform.position);
    }

    public static void Tap(Vector3 world)
    {
        Vector2 screen = ToScreen(world);
        Host.Touch(0, TouchPhase.Began, screen);
        Host.Frame();
        Host.Touch(0, TouchPhase.Ended, screen);
        Host.Frame();
    }

    /// <summary>Presses at from, moves to to in steps, and lifts there.</summary>
    public static void Drag(Vector3 from, Vector3 to, int steps = 8)
    {
        Host.Touch(0, TouchPhase.Began, ToScreen(from));
        Host.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Host.Touch(0, TouchPhase.Moved, ToScreen(Vector3.Lerp(from, to, (float)i / steps)));
            Host.Frame();
        }
        Host.Touch(0, TouchPhase.Ended, ToScreen(to));
        Host.Frame();
    }

    /// <summary>Runs frames for the given seconds of game time.</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 30f)
            Host.Frame();
    }
}
