using System.Collections.Generic;
using UnityEngine;

/// <summary>The names of the sprites an atlas holds, in order.</summary>
public class BudgeSpriteAtlasData : Object
{
    public List<string> m_SpriteNames = new List<string>();
}

/// <summary>
/// A sprite shown by the renderer beside it: one sprite of its atlas, by index or by name. The art
/// is not shipped, so only the choice of sprite is kept.
/// </summary>
public class BudgeSprite : MonoBehaviour
{
    public BudgeSpriteAtlasData m_Collection;
    public string m_SpriteName = string.Empty;

    public int SpriteId
    {
        get { return m_Collection != null ? m_Collection.m_SpriteNames.IndexOf(m_SpriteName) : -1; }
        set
        {
            if (m_Collection != null && value >= 0 && value < m_Collection.m_SpriteNames.Count)
                m_SpriteName = m_Collection.m_SpriteNames[value];
        }
    }

    public void SwitchSprite(string spriteName)
    {
        m_SpriteName = spriteName;
    }

    public void SwitchCollectionAndSprite(BudgeSpriteAtlasData collection, string spriteName)
    {
        m_Collection = collection;
        SwitchSprite(spriteName);
    }
}
