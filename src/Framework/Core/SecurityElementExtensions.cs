using System.Collections;
using System.Security;

public static class SecurityElementExtensions
{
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
