using System.Collections;
using System.Security;
using Mono.Xml;
using UnityEngine;

public static class SecurityElementExtensions
{
    /// <summary>The elements with the tag in the XML file under Resources; an empty list if there is no file.</summary>
    public static ArrayList LoadElements(string resourcePath, string tag)
    {
        TextAsset text = Resources.Load(resourcePath) as TextAsset;

        if (text == null)
            return new ArrayList();

        SecurityParser parser = new SecurityParser();
        parser.LoadXml(text.text);
        return parser.ToXml().GetElementsByTagName(tag);
    }

    /// <summary>Every element below this one with the tag, in document order; an empty list if none.</summary>
    public static ArrayList GetElementsByTagName(this SecurityElement element, string tag)
    {
        ArrayList found = new ArrayList();

        if (element.Children != null)
        {
            foreach (SecurityElement child in element.Children)
            {
                if (child.Tag == tag)
                    found.Add(child);

                found.AddRange(child.GetElementsByTagName(tag));
            }
        }

        return found;
    }
}
