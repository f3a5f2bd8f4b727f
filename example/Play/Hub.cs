using System;
using UnityEngine;

public static partial class Play
{
    /// <summary>The hub: the selected card's play button starts its makeover.</summary>
    public static void Hub(View hub)
    {
        Host.Frame();
        ScrollDataItem card = hub.GetComponentInChildren<ScrollItemController>().GetSelectedComponent();
        Console.WriteLine("   card: " + card.m_ItemId);
        Player.Tap(card.m_ToBeDisplayed.GetComponentInChildren<CharacterPlayButton>());
    }
}
