using System;
using System.Security;
using System.Globalization;

public class WingsPayoffStep : WingsSelectionStep {

    protected const string WAITING_TIME_ATTRIBUTE = "waitingTime";
    protected float m_WaitingTime;

    public WingsPayoffStep(SecurityElement child) : base(child) {}

    public float WaitingTime {
        get {
            return m_WaitingTime;
        }
    }

    public override bool CanShowMoreApps {
        get {
            return false;
        }
    }

    protected override void LoadStep(SecurityElement child) {
        base.LoadStep(child);

        if(child.Attributes != null && child.Attributes.ContainsKey(WAITING_TIME_ATTRIBUTE)) {
            // Parsed with the invariant culture, as the XML writes it; without the attribute the
            // wait stays 0, so the step finishes on the first Update.
            m_WaitingTime = float.Parse(child.Attribute(WAITING_TIME_ATTRIBUTE), CultureInfo.InvariantCulture);
        }
    }
}
