using System.Security;

/// <summary>A wheel's tray: whether its items turn with it, how many demo spins it makes and whether it starts on a random item.</summary>
public class CircularTrayData : TrayData
{
    public CircularTrayData(SecurityElement trayElement) : base(trayElement)
    {
        if (trayElement.Attributes == null)
            return;

        if (trayElement.Attributes.ContainsKey("trayItemRotation"))
            TrayItemRotation = bool.Parse(trayElement.Attribute("trayItemRotation"));

        if (trayElement.Attributes.ContainsKey("trayDemoSpins"))
            TrayDemoSpins = int.Parse(trayElement.Attribute("trayDemoSpins"));

        if (trayElement.Attributes.ContainsKey("trayRandomSelection"))
            TrayRandomSelection = bool.Parse(trayElement.Attribute("trayRandomSelection"));
    }

    public bool TrayItemRotation { get; private set; }

    public int TrayDemoSpins { get; private set; }

    public bool TrayRandomSelection { get; private set; }
}
