using System.Collections.Generic;
using System.Linq;
using System.Security;
using UnityEngine;

/// <summary>
/// The packs sold in the store and the items each holds, read from Resources/XML/Packs; without
/// that file no item could be told locked, so it must be there.
/// </summary>
public class PackDefinition : MonoSingleton<PackDefinition>
{
    private const string PACKS_PATH = "XML/Packs";
    private const string NO_PACK_NAME = "NoPack";

    public class Pack
    {
        public string m_Name;
        public List<string> m_Items = new List<string>();
    }

    private List<Pack> m_Packs;

    protected void Awake()
    {
        if (Resources.Load(PACKS_PATH) == null)
            return;

        m_Packs = new List<Pack>();

        foreach (SecurityElement element in SecurityElementExtensions.LoadElements(PACKS_PATH, "Pack"))
        {
            Pack pack = new Pack { m_Name = element.Attribute("name") };

            foreach (SecurityElement item in element.GetElementsByTagName("Item"))
                pack.m_Items.Add(item.Attribute("id"));

            m_Packs.Add(pack);
        }
    }

    /// <summary>The pack that holds the item; null for a free item.</summary>
    public Pack GetPackForItem(string itemId)
    {
        if (m_Packs == null)
            throw new System.InvalidOperationException("Resources/" + PACKS_PATH + " is missing: no item can be told free.");

        return m_Packs.FirstOrDefault(p => p.m_Items.Contains(itemId));
    }

    /// <summary>The pack's name; a free item's (no pack) is that of GameEnums.ePack.NO_PACK.</summary>
    public static string GetPackName(Pack pack)
    {
        return pack == null ? NO_PACK_NAME : pack.m_Name;
    }
}
