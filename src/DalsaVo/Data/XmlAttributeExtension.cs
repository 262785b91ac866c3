/*
 * Reads an XML attribute by name, giving an empty string when the node, the name or the attribute
 * is absent.
 */
using System.Xml;

namespace DalsaVo.Data
{
    public static class XmlAttributeExtension
    {
        public static string getAttributeValue(this XmlNode node, string name)
        {
            if (node!= null &&  !string.IsNullOrWhiteSpace(name) && node.Attributes[name] != null)
            {
                return node.Attributes[name].Value;
            }
            return string.Empty;
        }
    }
}
