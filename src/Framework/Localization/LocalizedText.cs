using UnityEngine;

/// <summary>Shows the localised text of its key in the TextMesh beside it.</summary>
public class LocalizedText : MonoBehaviour
{
    public string m_Key = string.Empty;

    protected virtual void Start()
    {
        RefreshText();
    }

    public void RefreshText()
    {
        TextMesh textMesh = GetComponent<TextMesh>();

        if (textMesh != null)
            textMesh.text = LocalizationManager.Instance.GetLocalizedString(m_Key);
    }
}
