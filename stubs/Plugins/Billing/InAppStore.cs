// Stand-in for the app store's billing service. Nothing can be bought here: every purchase
// answers unpaid and every product stays locked. Only a test's own call may record a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppStore : MonoSingleton<InAppStore>
{
    /// <summary>Told the product id of each purchase that goes through.</summary>
    public Action<string> m_PurchaseSucceeded;

    private readonly HashSet<string> m_PurchasedProducts = new HashSet<string>();

    public bool IsProductUnlocked(string productId)
    {
        return m_PurchasedProducts.Contains(productId);
    }

    /// <summary>Whether the device's owner forbids purchases.</summary>
    public bool IsPurchaseRestricted()
    {
        return PurchaseRestrictedOnDevice;
    }

    /// <summary>The device's setting that IsPurchaseRestricted reports; the host sets it.</summary>
    public bool PurchaseRestrictedOnDevice { get; set; }

    /// <summary>A purchase made in a test: the product unlocks and the game is told.</summary>
    internal void CompletePurchaseForTest(string productId)
    {
        m_PurchasedProducts.Add(productId);

        if (m_PurchaseSucceeded != null)
            m_PurchaseSucceeded(productId);
    }
}

public class InAppStoreController : MonoSingleton<InAppStoreController>
{
    /// <summary>Asks the store for the pack; it answers unpaid.</summary>
    public void BuyPack(string packName)
    {
        Debug.Log("[Store] " + packName + ": not bought");
    }

    /// <summary>Asks the store for earlier purchases; there are none.</summary>
    public void RestoreButtonPressed()
    {
        Debug.Log("[Store] no purchases to restore");
    }
}
