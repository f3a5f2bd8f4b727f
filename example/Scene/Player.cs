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

    /// <summary>Presses at the first point, moves through the others in steps, and lifts at the last.</summary>
    public static void Drag(params Vector3[] path)
    {
        Drag(8, path);
    }

    /// <summary>Presses at the first point, moves through the others in the given steps a leg, and lifts at the last.</summary>
    public static void Drag(int steps, params Vector3[] path)
    {
        Host.Touch(0, TouchPhase.Began, ToScreen(path[0]));
        Host.Frame();
        for (int leg = 1; leg < path.Length; leg++)
        {
            for (int i = 1; i <= steps; i++)
            {
                Host.Touch(0, TouchPhase.Moved, ToScreen(Vector3.Lerp(path[leg - 1], path[leg], (float)i / steps)));
                Host.Frame();
            }
        }
        Host.Touch(0, TouchPhase.Ended, ToScreen(path[path.Length - 1]));
        Host.Frame();
    }

    /// <summary>Runs frames for the given seconds of game time.</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 30f)
            Host.Frame();
    }
}
