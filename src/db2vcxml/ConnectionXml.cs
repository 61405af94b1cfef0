using System.Xml;

namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>
    /// Moves a connection (DB2ConnectionInfo) to and from the attributes of its cache node, and
    /// merges the passwords kept apart from the cache XML back into it.
    /// </summary>
    public class ConnectionXml
    {
        internal const string DBCONNNAME = "DBCONNNAME";
        private const string DBALIAS = "DBALIAS";

        private static string attributeValue(XmlNode node, object name)
        {
            XmlAttribute attr = node.Attributes[name.ToString()];
            return attr == null ? null : attr.Value;
        }

        /// <summary>The connection held by a cache node, or null when the node is no connection.</summary>
        public static DB2ConnectionInfo readConnection(XmlNode node)
        {
            if (node == null || node.Attributes == null || attributeValue(node, DBCONNNAME) == null)
                return null;
            DB2ConnectionInfo info = new DB2ConnectionInfo();
            info.setName(attributeValue(node, DBCONNNAME));
            info.setConnString(attributeValue(node, CacheElem.CONNSTRING));
            info.setAlias(attributeValue(node, DBALIAS));
            info.setInvariantName(attributeValue(node, CacheElem.PROVIDER));
            info.setUserName(attributeValue(node, CacheElem.USERID));
            info.setPassword(attributeValue(node, CacheElem.PASSWORD));
            string platform = attributeValue(node, CacheElem.SERVER_TYPE);
            DbPlatformName p;
            if (platform != null && System.Enum.TryParse(platform, out p))
                info.setPlatform(p);
            return info;
        }

        /// <summary>Writes the connection's values as attributes of node.</summary>
        public static void writeConnection(XmlDocument doc, DB2ConnectionInfo info, ref XmlNode node)
        {
            XmlElement elem = (XmlElement)node;
            elem.SetAttribute(DBCONNNAME, info.getName() ?? "");
            elem.SetAttribute(CacheElem.CONNSTRING.ToString(), info.getConnString() ?? "");
            elem.SetAttribute(DBALIAS, info.Alias ?? "");
            elem.SetAttribute(CacheElem.PROVIDER.ToString(), info.InvariantName ?? "");
            elem.SetAttribute(CacheElem.USERID.ToString(), info.UserName ?? "");
            elem.SetAttribute(CacheElem.PASSWORD.ToString(), info.Password ?? "");
            elem.SetAttribute(CacheElem.SERVER_TYPE.ToString(), info.getPlatform().ToString());
        }

        /// <summary>
        /// Puts back the passwords of the passwords file ("dummypassword", then one
        /// "name;password" line per connection) onto the connections of doc and into their
        /// connection strings.
        /// </summary>
        public static bool restorePasswords(string passwords, ref XmlDocument doc)
        {
            XmlNodeList conns = doc.SelectNodes("//*[@" + DBCONNNAME + "]");
            foreach (string line in passwords.Split('\n'))
            {
                int i = line.LastIndexOf(';');
                if (i <= 0)
                    continue;
                foreach (XmlElement conn in conns)
                {
                    if (conn.GetAttribute(DBCONNNAME) != line.Substring(0, i))
                        continue;
                    conn.SetAttribute(CacheElem.PASSWORD.ToString(), line.Substring(i + 1).TrimEnd('\r'));
                    string connStr = conn.GetAttribute(CacheElem.CONNSTRING.ToString());
                    if (connStr.Length > 0)
                        conn.SetAttribute(CacheElem.CONNSTRING.ToString(), XMLHandler.setPassword(connStr, line.Substring(i + 1).TrimEnd('\r')));
                }
            }
            return true;
        }

        /// <summary>The completion entry named by the text of childName under node.</summary>
        public static CompletionEntry readCompletionEntry(XmlNode node, string childName)
        {
            XmlNode child = node.SelectSingleNode(childName);
            return child == null ? null : new CompletionEntry(child.InnerText);
        }
    }

    /// <summary>One entry of a completion list.</summary>
    public class CompletionEntry
    {
        internal readonly string Name;
        internal CompletionEntry(string name) { Name = name; }
        public override string ToString() { return Name; }
    }

    public class DbObjectNameComparer : System.Collections.IComparer
    {
        public int Compare(object o1, object o2)
        {
            return string.Compare(o1 == null ? null : o1.ToString(), o2 == null ? null : o2.ToString(), System.StringComparison.Ordinal);
        }
    }

    /// <summary>Sorts completion entries with the given comparer.</summary>
    public class DbObjectSortComparer : System.Collections.IComparer
    {
        private System.Collections.IComparer comparer;
        public DbObjectSortComparer(System.Collections.IComparer c) { comparer = c; }
        public int Compare(object o1, object o2) { return comparer.Compare(o1, o2); }
    }

    /// <summary>Platform and password handling of whole cache documents.</summary>
    public class XMLHandler
    {
        /// <summary>The platform name stored on a connection node, or null.</summary>
        public static string getPlatformName(XmlNode node)
        {
            XmlAttribute attr = node.Attributes == null ? null : node.Attributes[CacheElem.SERVER_TYPE.ToString()];
            return attr == null ? null : attr.Value;
        }

        /// <summary>
        /// Takes the passwords out of every connection of doc (its PASSWORD and the value of its
        /// connection string's password) and gives them in the passwords-file form that
        /// ConnectionXml.restorePasswords(string, ref XmlDocument) reads back.
        /// </summary>
        public static void removePasswordsFromXml(ref XmlDocument doc, out string passwords)
        {
            passwords = "dummypassword\n";
            foreach (XmlElement conn in doc.SelectNodes("//*[@" + ConnectionXml.DBCONNNAME + "]"))
            {
                string pwd = conn.GetAttribute(CacheElem.PASSWORD.ToString());
                if (pwd.Length > 0)
                    passwords += conn.GetAttribute(ConnectionXml.DBCONNNAME) + ";" + pwd + "\n";
                conn.RemoveAttribute(CacheElem.PASSWORD.ToString());
                if (conn.HasAttribute(CacheElem.CONNSTRING.ToString()))
                    conn.SetAttribute(CacheElem.CONNSTRING.ToString(), setPassword(conn.GetAttribute(CacheElem.CONNSTRING.ToString()), ""));
            }
        }

        /// <summary>
        /// The connection string with the value of its password key (PWD or Password) set; with a
        /// null password, the string in the form the builder writes, without that key (a string
        /// that doesn't parse comes back as it is).
        /// </summary>
        public static string setPassword(string connStr, string password)
        {
            if (password != null)
                return System.Text.RegularExpressions.Regex.Replace(connStr, @"(^|;)(\s*(pwd|password)\s*=)[^;]*",
                    m => m.Groups[1].Value + m.Groups[2].Value + password, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder();
            try
            {
                builder.ConnectionString = connStr;
            }
            catch (System.ArgumentException)
            {
                return connStr;
            }
            builder.Remove("PWD");
            builder.Remove("Password");
            return builder.ConnectionString;
        }

        public static ServerFileMemory readServerFileMemory(XmlNode node)
        {
            return new ServerFileMemory(node.OuterXml);
        }

        /// <summary>Stamps a server node with its platform and version.</summary>
        public static void fillDBAttr(XmlDocument doc, string type, string version, ref XmlNode node)
        {
            ((XmlElement)node).SetAttribute(CacheElem.SERVER_TYPE.ToString(), type);
            ((XmlElement)node).SetAttribute("SERVER_VERSION", version);
        }
    }

    /// <summary>The server_files list of a cache node.</summary>
    public class ServerFileMemory
    {
        internal readonly string Xml;
        public ServerFileMemory() { }
        internal ServerFileMemory(string xml) { Xml = xml; }
    }
}
