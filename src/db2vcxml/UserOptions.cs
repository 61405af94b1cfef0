/*
 * Reads settings from one shared XML options document and keeps tools settings in a cache document
 * passed in by the caller. Every getter in UserOptions, Options390Values, TableBrowseSettings and
 * QueryStmt goes through UserOptions.getValue. It looks up the first element of the setting's name
 * in the document given to setUserOptions, or in the one getUserOptions creates. Until one of
 * those has run, every setting reads as absent. The typed getters parse the trimmed text and
 * return false when it doesn't parse, except GetMaxRows and isRemoveAllPassword, which fall back
 * to a default and always return true.
 */
using System.Xml;

namespace IBM.Data.Tools.db2vcxml
{
    /// <summary>
    /// The user options (userOptions.xml) and the settings read from them. A setting is the text of
    /// the element of its name; a getter returns false when the setting is absent or empty.
    /// </summary>
    public class UserOptions
    {
        /// <summary>
        /// Shared by every getter. It stays null until it is set or first requested.
        /// </summary>
        private static XmlDocument userOptions;

        public static XmlDocument getUserOptions()
        {
            // The document is created empty on first request so a caller can load options into it,
            // and the getters then read whatever was loaded.
            if (userOptions == null)
                userOptions = new XmlDocument();
            return userOptions;
        }

        /// <summary>
        /// Passing null makes every getter report its setting as absent again.
        /// </summary>
        public static void setUserOptions(XmlDocument options) { userOptions = options; }

        internal static bool getValue(string name, out string value)
        {
            // "//" + name matches the first element of that name at any depth, so name must be a
            // valid XPath name; for Options390 keys it is the enum member's name, e.g. SSLV3.
            XmlNode node = userOptions == null ? null : userOptions.SelectSingleNode("//" + name);
            value = node == null ? null : node.InnerText.Trim();
            // Text made only of white space counts as absent, just as a missing element does.
            return value != null && value.Length > 0;
        }

        internal static bool getValue(string name, out bool value)
        {
            string s;
            value = false;
            // bool.TryParse accepts only true or false in any case. Text such as "1" or "yes"
            // gives false with value false, exactly as when the setting is absent.
            return getValue(name, out s) && bool.TryParse(s, out value);
        }

        /// <summary>Table types of the table filter.</summary>
        public static bool getTableTypes(out string tableTypes) { return getValue("TABLETYPES", out tableTypes); }
        public static bool getSslv3(out bool sslv3) { return getValue(Options390.SSLV3.ToString(), out sslv3); }
        /// <summary>Whether the object folders are refreshed right after a connection is added.</summary>
        public static bool getRefreshAfterConnection(out bool afterConnection) { return getValue("REFRESHAFTERCONNECTION", out afterConnection); }
        public static bool getBuildUtility(out string buildUtility) { return getValue(Options390.BUILDUTILITY.ToString(), out buildUtility); }
        public static bool getBuildOwner(out string buildOwner) { return getValue(Options390.BUILDOWNER.ToString(), out buildOwner); }
        public static bool getWlmEnvironment(out string wlmEnvironment) { return getValue(Options390.WLMENVIRONMENT.ToString(), out wlmEnvironment); }
        /// <summary>Command timeout in seconds.</summary>
        public static bool getCommandTimeout(out int commandTimeout)
        {
            string s;
            commandTimeout = 0;
            // For example, "30" gives 30 and true, while "30s" gives false and 0, because TryParse
            // zeroes its output on failure.
            return getValue("COMMANDTIMEOUT", out s) && int.TryParse(s, out commandTimeout);
        }
        public static bool getCollectionId(out string collectionId) { return getValue(Options390.COLLECTIONID.ToString(), out collectionId); }
        public static bool getSchemaGroup(out string schemaGroup) { return getValue(Options390.SCHEMAGROUP.ToString(), out schemaGroup); }
        public static bool getDb2Port(out string db2Port) { return getValue(Options390.DB2PORT.ToString(), out db2Port); }
        public static bool getDb2HostCcsid(out string db2HostCcsid) { return getValue(Options390.DB2HOSTCCSID.ToString(), out db2HostCcsid); }
        public static bool getLocalHostCcsid(out string localHostCcsid) { return getValue(Options390.LOCALHOSTCCSID.ToString(), out localHostCcsid); }
        public static bool getLocationName(out string locationName) { return getValue(Options390.LOCATIONNAME.ToString(), out locationName); }
        public static bool getHostName(out string hostName) { return getValue(Options390.HOSTNAME.ToString(), out hostName); }
        public static bool getPackageOwner(out string packageOwner) { return getValue(Options390.PACKAGEOWNER.ToString(), out packageOwner); }
        /// <summary>Statement separator of scripts.</summary>
        public static bool getStatementSeparator(out string separator) { return getValue("STATEMENTSEPARATOR", out separator); }
    }

    /// <summary>The z/OS build options of the user options, by their ServerOptions names.</summary>
    public class Options390Values
    {
        public static bool CollectionID(out string s) { return UserOptions.getCollectionId(out s); }
        public static bool BuildOwner(out string s) { return UserOptions.getBuildOwner(out s); }
        public static bool WLMEnvironment(out string s) { return UserOptions.getWlmEnvironment(out s); }
        public static bool BuildUtility(out string s) { return UserOptions.getBuildUtility(out s); }
        public static bool ExternalSecurity(out string s) { return UserOptions.getValue(Options390.ExternalSecurity.ToString(), out s); }
        public static bool PrecompileOptions(out string s) { return UserOptions.getValue(Options390.PrecompileOptions.ToString(), out s); }
        public static bool CompileOptions(out string s) { return UserOptions.getValue(Options390.CompileOptions.ToString(), out s); }
        public static bool PrelinkOptions(out string s) { return UserOptions.getValue(Options390.PrelinkOptions.ToString(), out s); }
        public static bool LinkOptions(out string s) { return UserOptions.getValue(Options390.LinkOptions.ToString(), out s); }
        public static bool BindOptions(out string s) { return UserOptions.getValue(Options390.BindOptions.ToString(), out s); }
        public static bool RuntimeOptions(out string s) { return UserOptions.getValue(Options390.RuntimeOptions.ToString(), out s); }
        public static bool VerboseBuild(out bool b)
        {
            string s;
            b = false;
            // Uses the same parsing rule as the bool overload of getValue, so only true or false
            // text counts.
            return UserOptions.getValue(Options390.VerboseBuild.ToString(), out s) && bool.TryParse(s, out b);
        }
    }

    public class TableBrowseSettings
    {
        /// <summary>Most rows shown when a table's data is browsed; 100 when not set.</summary>
        public static bool GetMaxRows(out int maxRows)
        {
            string s;
            // Absent or non-integer text such as "abc" yields 100. "0" or a negative number parses
            // and is returned as it is, not replaced by the default.
            if (!UserOptions.getValue("MAXROWS", out s) || !int.TryParse(s, out maxRows))
                maxRows = 100;
            // Always true, so callers can't tell the default from a stored value.
            return true;
        }
    }

    public class QueryStmt
    {
        /// <summary>Whether passwords are saved apart from the cache (REMOVEALLPASSWORDS option; true when not set).</summary>
        public static bool isRemoveAllPassword(out bool removeAll)
        {
            // An absent or unparsable value defaults to true; a stored "false" gives false.
            if (!UserOptions.getValue("REMOVEALLPASSWORDS", out removeAll))
                removeAll = true;
            return true;
        }
    }

    /// <summary>The tools settings kept in the cache document: ToolsSettings/TAG under its root.</summary>
    public class ToolsSettingUtil
    {
        public static bool setToolsSetting(string tag, string val, ref XmlDocument doc)
        {
            // Without a root element nothing is written and false is returned.
            if (doc == null || doc.DocumentElement == null)
                return false;
            XmlNode settings = doc.DocumentElement.SelectSingleNode("ToolsSettings");
            if (settings == null)
                settings = doc.DocumentElement.AppendChild(doc.CreateElement("ToolsSettings"));
            // tag is used both as an XPath step and as an element name, so it must be a plain
            // element name.
            XmlNode setting = settings.SelectSingleNode(tag);
            if (setting == null)
                setting = settings.AppendChild(doc.CreateElement(tag));
            // Setting InnerText replaces any children the element already had.
            setting.InnerText = val;
            return true;
        }

        public static bool getToolsSetting(string tag, XmlDocument doc, out string val)
        {
            // Unlike UserOptions.getValue, the text is neither trimmed nor required to be
            // non-empty.
            XmlNode setting = doc == null || doc.DocumentElement == null ? null : doc.DocumentElement.SelectSingleNode("ToolsSettings/" + tag);
            val = setting == null ? null : setting.InnerText;
            // True means the element exists, even when its text is empty.
            return setting != null;
        }
    }
}
