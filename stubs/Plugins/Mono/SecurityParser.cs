// Stand-in for Mono's Mono.Xml.SecurityParser, the small XML reader Unity ships: .NET's
// System.Xml does the parsing, and the document becomes a tree of SecurityElements.
using System.Linq;
using System.Security;
using System.Xml.Linq;

namespace Mono.Xml
{
    public class SecurityParser
    {
        private SecurityElement m_Root;

        public void LoadXml(string xml)
        {
            m_Root = ToElement(XDocument.Parse(xml).Root);
        }

        public SecurityElement ToXml()
        {
            return m_Root;
        }

        private static SecurityElement ToElement(XElement source)
        {
            SecurityElement element = new SecurityElement(source.Name.LocalName);

            foreach (XAttribute attribute in source.Attributes())
                element.AddAttribute(attribute.Name.LocalName, SecurityElement.Escape(attribute.Value));

            foreach (XElement child in source.Elements())
                element.AddChild(ToElement(child));

            string text = string.Concat(source.Nodes().OfType<XText>().Select(t => t.Value)).Trim();

            if (text.Length > 0)
                element.Text = SecurityElement.Escape(text);

            return element;
        }
    }
}
