using System.Collections.Generic;
using System.Security;
using Mono.Xml;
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
        TextAsset text = Resources.Load(LOCALIZATION_PATH + Language) as TextAsset;

        if (text == null)
        {
            Language = DEFAULT_LANGUAGE;
            text = Resources.Load(LOCALIZATION_PATH + Language) as TextAsset;
        }

        if (text == null)
            return;

        SecurityParser parser = new SecurityParser();
        parser.LoadXml(text.text);

        foreach (SecurityElement element in parser.ToXml().GetElementsByTagName("String"))
            m_Strings[element.Attribute("key")] = element.Attribute("value") ?? string.Empty;
    }

    public string GetLocalizedString(string key)
    {
        string text;
        return m_Strings.TryGetValue(key, out text) ? text : key;
    }
}
