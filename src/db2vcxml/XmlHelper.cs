using System.Xml;

namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>XPath quoting and small XML helpers of the cache.</summary>
    public class XmlHelper
    {
        /// <summary>
        /// The quote that can delimit value in an XPath literal: a double quote, or a single quote
        /// when value holds a double quote.
        /// </summary>
        public static bool getValidQuotationMarks(string value, out string quote)
        {
            quote = value != null && value.IndexOf('"') >= 0 ? "'" : "\"";
            return true;
        }

        /// <summary>Parses xml without resolving external entities; false when it is no XML.</summary>
        public static bool tryLoadXml(string xml, out XmlDocument doc)
        {
            doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(xml);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        /// <summary>Carries the values of oldOptions into the same elements of newOptions.</summary>
        public static void mergeOptions(XmlDocument oldOptions, XmlDocument newOptions)
        {
            mergeOptions(oldOptions.DocumentElement, newOptions.DocumentElement);
        }

        private static void mergeOptions(XmlNode from, XmlNode to)
        {
            if (from == null || to == null)
                return;
            foreach (XmlNode child in to.ChildNodes)
            {
                XmlNode old = child is XmlElement ? from.SelectSingleNode(child.Name) : null;
                if (old == null)
                    continue;
                if (child.SelectSingleNode("*") == null)
                    child.InnerText = old.InnerText;
                else
                    mergeOptions(old, child);
            }
        }

        public static XmlNodeList selectNodes(XmlDocument doc, string xpath)
        {
            return doc.SelectNodes(xpath);
        }

        /// <summary>The nodes at xpath copied under a CACHE root, or null when there are none.</summary>
        public static string exportNodes(XmlDocument doc, string xpath)
        {
            XmlNodeList nodes = doc.SelectNodes(xpath);
            if (nodes.Count == 0)
                return null;
            XmlDocument export = new XmlDocument();
            XmlNode root = export.AppendChild(export.CreateElement(CacheElem.CACHE.ToString()));
            foreach (XmlNode node in nodes)
                root.AppendChild(export.ImportNode(node, true));
            return export.OuterXml;
        }
    }

    public class XmlUtil
    {
        public static bool isValidXml(string xml)
        {
            XmlDocument doc;
            return xml != null && XmlHelper.tryLoadXml(xml, out doc);
        }

        /// <summary>A list of strings as XML, read back by unserializeList.</summary>
        internal static string serializeList(System.Collections.IEnumerable list)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.AppendChild(doc.CreateElement("LIST"));
            foreach (object item in list)
                root.AppendChild(doc.CreateElement("ITEM")).InnerText = item.ToString();
            return doc.OuterXml;
        }

        public static System.Collections.ArrayList unserializeList(string xml)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            XmlDocument doc;
            if (XmlHelper.tryLoadXml(xml, out doc))
            {
                foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                    list.Add(item.InnerText);
            }
            return list;
        }

        /// <summary>The platform state kept on a connection node, or null.</summary>
        public static string getSerializedState(XmlNode node)
        {
            XmlNode state = node.SelectSingleNode("STATE");
            return state == null ? null : state.InnerXml;
        }

        public static object unserialize(string state)
        {
            return state;
        }
    }

    /// <summary>The database platform a cache lookup is made for, with the state it was read in.</summary>
    public class PlatformAdaptor
    {
        private DbPlatformName platform;
        private object state;

        public DbPlatformName getDatabaseType() { return platform; }
        public void setCurrentState(object currentState) { state = currentState; }
    }
}
