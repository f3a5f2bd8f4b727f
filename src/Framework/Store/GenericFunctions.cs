using UnityEngine;

/// <summary>Checks and small actions the game's scripts share.</summary>
public static class GenericFunctions
{
    public const string BUNDLE_PACK_NAME = "3PackBundle";

    private static readonly string[] FEEDBACK_VO_PATHS =
    {
        "InGame/RalvovikFF_InGame_Feedback_01",
        "InGame/RalvovikFF_InGame_Feedback_02",
        "InGame/RalvovikFF_InGame_Feedback_03"
    };

    /// <summary>A free item, or one whose pack (or the bundle of all packs) was bought.</summary>
    public static bool IsItemUnlocked(string itemId)
    {
        PackDefinition.Pack pack = PackDefinition.Instance.GetPackForItem(itemId);
        return pack == null || IsPackUnlocked(pack.m_Name);
    }

    public static bool IsPackUnlocked(string packName)
    {
        return InAppStore.Instance.IsProductUnlocked(packName) || InAppStore.Instance.IsProductUnlocked(BUNDLE_PACK_NAME);
    }

    /// <summary>A word of praise, picked at random.</summary>
    public static void PlayFeedbackVO()
    {
        string path = FEEDBACK_VO_PATHS[Random.Range(0, FEEDBACK_VO_PATHS.Length)];
        VOController.Instance.PlayVO(new VOController.sVOInfo(path, false, false));
    }

    public static void ShowPhotoRestrictionPopup()
    {
        FlowManager.Instance.TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("PHOTO_RESTRICTION"));
    }
}
