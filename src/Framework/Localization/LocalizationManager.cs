using System.Collections;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

/// <summary>
/// The game's texts in the device's language, read from Resources/XML/Localization/&lt;Language&gt;;
/// English when the language has no file. A key without a text gives the key itself.
/// </summary>
public class LocalizationManager : MonoSingleton<LocalizationManager>
{
    private const string LOCALIZATION_PATH = "XML/Localization/";
    private const string DEFAULT_LANGUAGE = "English";

    private readonly Dictionary<string, string> m_Strings = new Dictionary<string, string>();

    public string Language { get; private set; }

    protected void Awake()
    {
        Language = Application.systemLanguage.ToString();
        ArrayList strings = SecurityElementExtensions.LoadElements(LOCALIZATION_PATH + Language, "String");

        if (strings.Count == 0)
        {
            Language = DEFAULT_LANGUAGE;
            strings = SecurityElementExtensions.LoadElements(LOCALIZATION_PATH + Language, "String");
        }

        foreach (SecurityElement element in strings)
            m_Strings[element.Attribute("key")] = element.Attribute("value") ?? string.Empty;
    }

    public string GetLocalizedString(string key)
    {
        string text;
        return m_Strings.TryGetValue(key, out text) ? text : key;
    }
}
