using System;
using UnityEngine;

public static partial class Play
{
    /// <summary>The welcome screen: Unlock All is tried (the store answers unpaid), then Play goes on to the intro.</summary>
    public static void BudgeWelcomeScreenView(BudgeWelcomeScreenView view)
    {
        Player.Tap(view.m_UnlockAllButton);
        Console.WriteLine("   unlock all: " + (InAppStore.Instance.IsProductUnlocked("3PackBundle") ? "bought" : "unpaid, nothing unlocked"));
        Player.Tap(view.transform.Find("Play"));
    }
}
