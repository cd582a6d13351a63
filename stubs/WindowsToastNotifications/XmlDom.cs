// Stand-in for the WinRT XML DOM (Windows.Data.Xml.Dom) that Windows toast notifications use;
// not served for net48 here. Backed by System.Xml.
namespace Windows.Data.Xml.Dom
{
    public interface IXmlNode
    {
        string InnerText { get; set; }

        IXmlNode AppendChild(IXmlNode newChild);
    }

    public class XmlElement : IXmlNode
    {
        internal readonly System.Xml.XmlNode m_Node;

        internal XmlElement(System.Xml.XmlNode node)
        {
            m_Node = node;
        }

        public string InnerText
        {
            get { return m_Node.InnerText; }
            set { m_Node.InnerText = value; }
        }

        public IXmlNode AppendChild(IXmlNode newChild)
        {
            m_Node.AppendChild(((XmlElement)newChild).m_Node);
            return newChild;
        }
    }

    public class XmlText : XmlElement
    {
        internal XmlText(System.Xml.XmlNode node) : base(node)
        {
        }
    }

    public class XmlNodeList
    {
        private readonly System.Xml.XmlNodeList m_Nodes;

        internal XmlNodeList(System.Xml.XmlNodeList nodes)
        {
            m_Nodes = nodes;
        }

        public IXmlNode this[int index]
        {
            get { return new XmlElement(m_Nodes[index]); }
        }
    }

    public class XmlDocument
    {
        private readonly System.Xml.XmlDocument m_Document = new System.Xml.XmlDocument();

        internal void LoadXml(string xml)
        {
            m_Document.LoadXml(xml);
        }

        public XmlNodeList GetElementsByTagName(string tagName)
        {
            return new XmlNodeList(m_Document.GetElementsByTagName(tagName));
        }

        public XmlText CreateTextNode(string data)
        {
            return new XmlText(m_Document.CreateTextNode(data));
        }
    }
}
