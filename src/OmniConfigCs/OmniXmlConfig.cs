using System.Xml;

namespace OmniConfigCs
{
    /// <summary>
    /// Reads and writes one element's text. In the XPaths the prefix "ns" stands for the
    /// namespace of the document's root element, as in a Task Scheduler task file.
    /// </summary>
    public class OmniXmlConfig
    {
        public void SetXmlElementValue(string file, string xpath, string value)
        {
            XmlDocument document = Load(file, out XmlNamespaceManager namespaces);
            document.SelectSingleNode(xpath, namespaces)!.InnerText = value;
            document.Save(file);
        }

        public string GetXmlElementValue(string file, string xpath)
        {
            return Load(file, out XmlNamespaceManager namespaces).SelectSingleNode(xpath, namespaces)!.InnerText;
        }

        private static XmlDocument Load(string file, out XmlNamespaceManager namespaces)
        {
            XmlDocument document = new XmlDocument { PreserveWhitespace = true };
            document.Load(file);
            namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("ns", document.DocumentElement!.NamespaceURI);
            return document;
        }
    }
}
