using System.Collections.Generic;
using System.Linq;
using System.Security;
using UnityEngine;

/// <summary>
/// The achievements of every character category, read from Resources/XML/Achievements, in file
/// order; and which tray items are rewards, and earned.
/// </summary>
public class AchievementManager : MonoSingleton<AchievementManager>
{
    private const string ACHIEVEMENTS_PATH = "XML/Achievements";

    private readonly Dictionary<string, Dictionary<string, Achievement>> m_Categories = new Dictionary<string, Dictionary<string, Achievement>>();

    protected void Awake()
    {
        foreach (SecurityElement element in SecurityElementExtensions.LoadElements(ACHIEVEMENTS_PATH, "Achievement"))
        {
            Achievement achievement = new Achievement(element);

            if (!m_Categories.ContainsKey(achievement.Category))
                m_Categories.Add(achievement.Category, new Dictionary<string, Achievement>());

            m_Categories[achievement.Category].Add(achievement.Name, achievement);
        }
    }

    /// <summary>The category's achievements by name; null for an unknown category.</summary>
    public Dictionary<string, Achievement> GetAchievements(string category)
    {
        Dictionary<string, Achievement> achievements;
        return m_Categories.TryGetValue(category, out achievements) ? achievements : null;
    }

    /// <summary>The first achievement of the category not yet completed; null when all are.</summary>
    public Achievement FindNextIncompleteAchievement(string category)
    {
        Dictionary<string, Achievement> achievements = GetAchievements(category);
        return achievements == null ? null : achievements.Values.FirstOrDefault(a => !a.IsCompleted);
    }

    public bool IsReward(string itemId)
    {
        return AchievementsRewarding(itemId).Any();
    }

    /// <summary>A reward is earned once an achievement that gives it is completed.</summary>
    public bool IsRewardEarned(string itemId)
    {
        return AchievementsRewarding(itemId).Any(a => a.IsCompleted);
    }

    public bool IsRewardOfAchievement(string itemId, string achievementName)
    {
        return AchievementsRewarding(itemId).Any(a => a.Name == achievementName);
    }

    private IEnumerable<Achievement> AchievementsRewarding(string itemId)
    {
        return m_Categories.Values.SelectMany(c => c.Values).Where(a => a.Rewards.Any(r => r.m_RewardName == itemId));
    }
}
