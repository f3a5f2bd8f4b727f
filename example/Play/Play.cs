using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scripted player's part of each screen: a method named after the view's class plays it, as
/// a child would, through taps and drags. A step without one is left with its Next button.
/// </summary>
public static partial class Play
{
    /// <summary>Plays the view with the method named after its class, or after the given name; false if there is none.</summary>
    public static bool View(Component view, string name = null)
    {
        MethodInfo script = typeof(Play).GetMethod(name ?? view.GetType().Name, BindingFlags.Public | BindingFlags.Static);
        if (script == null)
            return false;
        script.Invoke(null, script.GetParameters().Length == 0 ? null : new object[] { view });
        return true;
    }

    /// <summary>Taps the view's Next button once it shows; false if it never does.</summary>
    public static bool Next(Component view)
    {
        var field = view.GetType().GetField("m_NextButton");
        var next = field == null ? null : field.GetValue(view) as UIButton;
        if (next == null || !Host.RunUntil(() => next.gameObject.activeInHierarchy, 300))
            return false;
        Player.Tap(next);
        return true;
    }

    /// <summary>A tile of the view's tray, by item id.</summary>
    public static ItemContainer Tile(Component view, string itemId, string trayName = "SelectionTray")
    {
        return view.GetComponentsInChildren<TrayController>().First(t => t.TrayID == trayName)
            .GetComponentsInChildren<ItemContainer>().First(c => c.m_ItemId == itemId);
    }
}
