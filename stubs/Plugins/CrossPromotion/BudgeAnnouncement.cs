// Stand-in for the cross-promotion service's announcement (another app announced on the hub): a
// tap opens the age gate first; once the gate is passed the announced app would open, which is
// logged here.
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class BudgeAnnouncement : UIButton
{
    protected bool m_OpeningBudgeAnnouncement;
    protected string m_GateSuccessAction = "SUCCESS";

    /// <summary>The announcement is shown.</summary>
    public virtual void OnFocusGain()
    {
    }

    /// <summary>Back from the age gate: passed, the announced app opens.</summary>
    public virtual void GainFocus(Dictionary<string, object> parameters)
    {
        if (m_OpeningBudgeAnnouncement && parameters.ValueEquals("ACTION", m_GateSuccessAction))
            Debug.Log("[Announcement] the announced app opens");

        m_OpeningBudgeAnnouncement = false;
        OnFocusGain();
    }

    public override void OnButtonFire()
    {
        base.OnButtonFire();
        OpenAgeGate();
    }

    protected virtual void OpenAgeGate()
    {
        m_OpeningBudgeAnnouncement = true;
        FlowManager.Instance.TriggerParentPage();
    }
}
