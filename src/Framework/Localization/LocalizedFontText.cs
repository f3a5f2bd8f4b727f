using UnityEngine;

/// <summary>A localised text whose font follows the language: refreshing it sets its text again.</summary>
public class LocalizedFontText : MonoBehaviour
{
    public void ForceRefresh()
    {
        LocalizedText text = GetComponent<LocalizedText>();

        if (text != null)
            text.RefreshText();
    }
}
