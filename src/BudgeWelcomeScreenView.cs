using System;
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class BudgeWelcomeScreenView : View
{
    /// <summary>
    /// Callback delegate that is fired when age gate related actions are successfully processed and completed
    /// </summary>
    public delegate void AgeGateSuccess();

    public UIButton m_UnlockAllButton;

    protected override void Start()
    {
        base.Start();
        // Subscribed on Start and removed in OnDestroy only while the store instance still exists.
        InAppStore.Instance.m_PurchaseSucceeded += OnPurchaseSucceeded;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (InAppStore.IsInstanceNull == false)
        {
            InAppStore.Instance.m_PurchaseSucceeded -= OnPurchaseSucceeded;
        }
    }

    /// <summary>
    /// Called when this view gains focus
    /// </summary>
    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus(parameters);

        // If parameters were passed, it means Age Gate was passed successfully. Invoke the AgeGateSuccess callback
        if (parameters.ContainsKey("PARAMETER") && parameters["PARAMETER"] != null)
        {
            ((AgeGateSuccess)parameters["PARAMETER"])();
        }
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();
    }

    protected override void OnFocusGain()
    {
        base.OnFocusGain();

        string from = m_Parameters.GetOrNull<string>("FROM");
        string action = m_Parameters.GetOrNull<string>("ACTION");

        // Closing the message box, such as the purchase success box, returns to the main menu.
        if (from == "MESSAGE_BOX" && action == "CLOSE")
        {
            FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU", null, null);
        }
    }

    private void UnlockAll()
    {
        InAppStoreController.Instance.BuyPack("3PackBundle");
    }

    private void OnPurchaseSucceeded(string packName)
    {
        // Only this bundle's purchase is acknowledged; other packs are ignored.
        if (packName == "3PackBundle")
        {
            FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("STORE_PURCHASE_SUCCESS"));
        }
    }

    /// <summary>
    /// Called whenever a subject that this controller is observing sends a notification
    /// </summary>
    public override void OnNotify(ISubject subject, System.Object args)
    {
        base.OnNotify(subject, args);

        // If the subject was the unlock all button and it was clicked, buy the bundle
        if (null != m_UnlockAllButton &&
            subject == m_UnlockAllButton &&
            args is ButtonComponent.ButtonState &&
            (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Clicked)
        {
            UnlockAll();
        }
    }
}
