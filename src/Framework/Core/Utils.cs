using UnityEngine;

/// <summary>Small helpers of the framework.</summary>
public static partial class Utils
{
    /// <summary>Shows or hides the busy spinner over the screen (its art is not shipped: the state is logged).</summary>
    public static void ShowSpinner(bool show, bool blockTouches)
    {
        Debug.Log("[Spinner] " + (show ? "shown" : "hidden"));
    }
}
