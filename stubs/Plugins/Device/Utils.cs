// Stand-in for the native device plug-in: the device's Android level and the app's version are
// read here; the native alert and the busy spinner are written to the log.
using UnityEngine;

/// <summary>Calls to the device: its Android level, the app's version, its native alert and spinner.</summary>
public static class Utils
{
    /// <summary>The Android API level; off Android every feature is there, as from level 11.</summary>
    public static int GetAndroidAPILevel()
    {
        return 11;
    }

    /// <summary>The version the app is built as.</summary>
    public static string GetNativeApplicationVersion()
    {
        return typeof(Utils).Assembly.GetName().Version.ToString(3);
    }

    /// <summary>The device's alert with its buttons; here it is written to the log.</summary>
    public static void ShowNativePopup(string title, string message, string cancelButton, string otherButton, System.Action<int> onClosed)
    {
        Debug.Log("[Native popup] " + title + ": " + message + " [" + cancelButton + "]");
    }

    /// <summary>Shows or hides the busy spinner over the screen (its art is not shipped: the state is logged).</summary>
    public static void ShowSpinner(bool show, bool blockTouches)
    {
        Debug.Log("[Spinner] " + (show ? "shown" : "hidden"));
    }
}
