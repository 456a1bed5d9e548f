using System.Xml;

namespace Telegreeting.Utils
{
    public static class XmlNodeExtensions
    {
        /// <summary>
        /// The value of the named attribute, or defaultValue when the node has no such attribute
        /// </summary>
        public static string GetAttribute(this XmlNode node, string name, string defaultValue)
        {
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }
    }
}
