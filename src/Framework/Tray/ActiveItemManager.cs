using System.Collections.Generic;

/// <summary>The items taken out of the game for now (a season's items out of season): the trays leave them out.</summary>
public class ActiveItemManager : MonoSingleton<ActiveItemManager>
{
    public List<string> m_InactiveItemIds = new List<string>();

    public bool IsInactive(string itemId)
    {
        return m_InactiveItemIds.Contains(itemId);
    }
}
