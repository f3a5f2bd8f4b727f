/*
 * Each achievement is read from one XML element: its name and category attributes, every
 * Requirement with an item and a type, and every Reward with a name. Requirement progress lives
 * only in memory. Whether the achievement itself is completed is saved through SaveManager and
 * read back on each access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using UnityEngine;

/// <summary>An item of a given type that an achievement asks for.</summary>
public class AchievementRequirement
{
    public AchievementRequirement(string item, string type)
    {
        Item = item;
        Type = type;
    }

    public string Item { get; private set; }

    public string Type { get; private set; }

    /// <summary>
    /// Held in memory only, so it starts false for every newly built achievement.
    /// </summary>
    public bool IsCompleted { get; set; }
}

/// <summary>What completing an achievement earns: a tray item.</summary>
public class AchievementReward
{
    public string m_RewardName;
}

/// <summary>
/// A goal of one character's makeovers: items to use, and the rewards it gives once completed. Its
/// completion is saved.
/// </summary>
public class Achievement
{
    /// <summary>
    /// With a name of "Star", the key is "AchievementCompleted_Star". Achievements that share a
    /// name across categories share one saved flag.
    /// </summary>
    private const string COMPLETED_SAVE_KEY_PREFIX = "AchievementCompleted_";

    private readonly List<AchievementRequirement> m_Requirements = new List<AchievementRequirement>();
    private readonly List<AchievementReward> m_Rewards = new List<AchievementReward>();

    public Achievement(SecurityElement element)
    {
        Name = element.Attribute("name");
        Category = element.Attribute("category");

        // GetElementsByTagName searches every descendant, not only direct children, in document
        // order.
        foreach (SecurityElement requirement in element.GetElementsByTagName("Requirement"))
            m_Requirements.Add(new AchievementRequirement(requirement.Attribute("item"), requirement.Attribute("type")));

        foreach (SecurityElement reward in element.GetElementsByTagName("Reward"))
            m_Rewards.Add(new AchievementReward { m_RewardName = reward.Attribute("name") });
    }

    public string Name { get; private set; }

    public string Category { get; private set; }

    public List<AchievementRequirement> Requirements { get { return m_Requirements; } }

    public List<AchievementReward> Rewards { get { return m_Rewards; } }

    public bool IsCompleted
    {
        // The value is read from the save on every call. A missing key defaults to 0, and any
        // stored value other than 1 reads as not completed.
        get { return SaveManager.Instance.Load(COMPLETED_SAVE_KEY_PREFIX + Name, 0) == 1; }
        set { SaveManager.Instance.Save(COMPLETED_SAVE_KEY_PREFIX + Name, value ? 1 : 0); }
    }

    public bool ContainsRequirement(string item, string type)
    {
        return FindRequirement(item, type) != null;
    }

    /// <summary>
    /// A pair that no requirement matches is silently ignored.
    /// </summary>
    public void SetRequirementCompleted(string item, string type, bool isCompleted)
    {
        AchievementRequirement requirement = FindRequirement(item, type);

        if (requirement != null)
            requirement.IsCompleted = isCompleted;
    }

    public bool AreAllRequirementsMet()
    {
        // An achievement with no requirements counts as met, since All is true on an empty list.
        return m_Requirements.All(r => r.IsCompleted);
    }

    private AchievementRequirement FindRequirement(string item, string type)
    {
        // Both strings must match exactly. With duplicate pairs, only the first is found and
        // updated.
        return m_Requirements.FirstOrDefault(r => r.Item == item && r.Type == type);
    }
}
