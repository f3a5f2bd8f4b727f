using System.Collections.Generic;
using System.Security;

/// <summary>
/// One list of a tray, from a ScrollData element of the flow file: its items (an id, and a colour
/// from 0 to 255 when the item has one), the prefab of their tiles and the atlas of their icons.
/// </summary>
public class StepScrollData
{
    public struct sScrollItem
    {
        public string m_ItemId;
        public int m_R;
        public int m_G;
        public int m_B;
    }

    private readonly List<sScrollItem> m_ScrollItems = new List<sScrollItem>();

    public StepScrollData(SecurityElement element)
    {
        ID = element.Attribute("ID") ?? string.Empty;
        IconAtlasPath = element.Attribute("iconAtlasPath") ?? string.Empty;
        ScrollItemPrefab = element.Attribute("scrollItemPrefab") ?? string.Empty;

        foreach (SecurityElement item in element.GetElementsByTagName("ScrollItem"))
        {
            m_ScrollItems.Add(new sScrollItem
            {
                m_ItemId = item.Attribute("id"),
                m_R = ParseChannel(item.Attribute("r")),
                m_G = ParseChannel(item.Attribute("g")),
                m_B = ParseChannel(item.Attribute("b"))
            });
        }
    }

    public string ID { get; private set; }

    public string IconAtlasPath { get; private set; }

    public string ScrollItemPrefab { get; private set; }

    public List<sScrollItem> ScrollItems { get { return m_ScrollItems; } }

    /// <summary>An item without a colour is white.</summary>
    private static int ParseChannel(string value)
    {
        int channel;
        return int.TryParse(value, out channel) ? channel : 255;
    }
}
