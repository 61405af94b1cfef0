/*
 * Holds the filter settings for browsing database objects as a plain XML-serializable bag: each
 * public property reads and writes one private field, and the XmlElement names set the element
 * each value is written under inside a Filter root. The constructors either start from defaults or
 * copy most filter values in at once. IsEqual compares two instances by serializing both and
 * matching the XML text, so its result depends only on what XmlObjectUtil.CreateXmlDocument writes
 * for each object. Properties marked XmlIgnore are kept in memory but are not written to XML.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using IBM.Data.Tools.Provider.SqlObject.UI;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>
    /// The root element is named Filter rather than after the class, and IsNullable = false means
    /// XmlSerializer writes no xsi:nil marker for a null root.
    /// </summary>
    [XmlRoot("Filter", IsNullable = false)]
    public class FilterInfo
    {
#region private members

        private folderOptionDataSet m_folderOptions;
        /// <summary>
        /// Defaults to true, so an instance from the parameterless constructor excludes system
        /// schemas, and so does one deserialized from XML that lacks an ExcludeSystemSchemas
        /// element.
        /// </summary>
        private bool m_excludeSystemSchemas = true;
        private string m_schemaFilter=null;        
        /// <summary>
        /// Backs the SchemasForUSERLBL property; neither constructor sets it, so it stays null
        /// until assigned.
        /// </summary>
        private string m_db2FunctionFilter;
        private string m_dbName;
        /// <summary>
        /// Backs the XmlSchemaFilter property.
        /// </summary>
        private string m_dbaSchemaFilter;
        private string m_tableTypesFilter;
        private string m_tableFilter ;
        private string m_viewFilter;
        private string m_procFilter;
        private string m_funcFilter;
        private bool m_refreshOnIDELoad;
        private bool m_discoverResultSets = false;
        /// <summary>
        /// Exposed as BIsModify; nothing else in this class raises or clears it, so callers must
        /// manage it themselves.
        /// </summary>
        private bool m_IsModified=false;
        /// <summary>
        /// This field, m_connStr and m_schemaList are not set by either constructor and stay null
        /// until assigned through their properties.
        /// </summary>
        private string m_passwordHack=null;
        private string m_connStr=null;
        private string m_schemaList=null;
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. This one also creates an empty
        /// folderOptionDataSet, so FolderOptions is non-null on an instance built this way, while
        /// every other field keeps its initializer.
        /// </summary>
        public FilterInfo()
        {
            m_folderOptions = new folderOptionDataSet();
        }

        /// <summary>
        /// Stores each argument as given, with no validation, so a null folderOptions or filter
        /// string is kept as null. SchemasForUSERLBL, SchemaList, ConnStr, PasswordHack and
        /// BIsModify are left at their defaults.
        /// </summary>
        public FilterInfo(folderOptionDataSet folderOptions,
            bool excludeSystemSchemas, string schemaFilter,
            string dbnameFilter, bool bRefreshOnIDELoad,
            bool bDiscoverResultSets,
            string tableTypesFilter,
            string tablesFilter,
            string viewsFilter,
            string procedureFilter,
            string functionFilter,
            string xmlSchemaFilter)
        {
            m_folderOptions = folderOptions;
            m_excludeSystemSchemas = excludeSystemSchemas;
            m_schemaFilter = schemaFilter;
            m_dbName = dbnameFilter;
            m_tableTypesFilter = tableTypesFilter;
            m_tableFilter = tablesFilter;
            m_viewFilter = viewsFilter;
            m_procFilter = procedureFilter;
            m_funcFilter = functionFilter;
            m_refreshOnIDELoad = bRefreshOnIDELoad;
            m_discoverResultSets = bDiscoverResultSets;
            // Goes through the property setter, which only assigns m_dbaSchemaFilter, so the
            // effect matches the direct field writes above.
            XmlSchemaFilter = xmlSchemaFilter;
        }

        #endregion
#region public properties

        [XmlElement("FolderOptions")]
        public folderOptionDataSet FolderOptions
        {
            get { return m_folderOptions; }
            set { m_folderOptions = value; }
        }
        [XmlElement("ExcludeSystemSchemas")]
        public bool ExcludeSystemSchemas { 
            get { return m_excludeSystemSchemas; }
            set { m_excludeSystemSchemas = value;}
        }

        [XmlElement("SchemaFilter")]
        public string SchemaFilter {
            get { return m_schemaFilter; }
            set { m_schemaFilter = value;}
        }


        [XmlElement("DbNameFilter")]
        public string DbNameFilter
        {
            get { return m_dbName; }
            set { m_dbName = value; }
        }

        [XmlElement("SchemasForUSERLBL")]
        public string SchemasForUSERLBL
        {
            get { return m_db2FunctionFilter; }
            set { m_db2FunctionFilter = value; }
        }

        [XmlElement("TableTypesFilter")]
        public string TableTypesFilter
        {
            get { return m_tableTypesFilter; }
            set { m_tableTypesFilter = value; }
        }

        [XmlElement("TablesFilter")]
        public string TablesFilter
        {
            get { return m_tableFilter; }
            set { m_tableFilter = value; }
        }

        [XmlElement("ViewsFilter")]
        public string ViewsFilter
        {
            get { return m_viewFilter; }
            set { m_viewFilter = value; }
        }

        [XmlElement("ProceduresFilter")]
        public string ProceduresFilter
        {
            get { return m_procFilter; }
            set { m_procFilter = value; }
        }

        [XmlElement("FunctionsFilter")]
        public string FunctionsFilter
        {
            get { return m_funcFilter; }
            set { m_funcFilter = value; }
        }

        [XmlElement("XmlSchemaFilter")]
        public string XmlSchemaFilter { 
            get { return m_dbaSchemaFilter; }
            set { m_dbaSchemaFilter = value; }
        }

        [XmlElement("RefreshOnIDELoad")]
        public bool RefreshOnIDELoad { 
            get { return m_refreshOnIDELoad; }
            set { m_refreshOnIDELoad = value;}
        }
        [XmlElement("DiscoverResultSets")]
        public bool DiscoverResultSets {
            get { return m_discoverResultSets; }
            set { m_discoverResultSets = value; }
        }
         /// <summary>
         /// XmlIgnore keeps this flag out of serialized XML, so after deserialization it reads
         /// false.
         /// </summary>
         [XmlIgnore]
         public bool BIsModify
         {
             get { return m_IsModified; }
             set { m_IsModified = value; }
         }

         /// <summary>
         /// Also XmlIgnore: the value is neither written to XML nor restored from it.
         /// </summary>
         [XmlIgnore]
         public string PasswordHack
         {
             get { return m_passwordHack; }
             set { m_passwordHack = value; }
         }

         [XmlIgnore]
         public string ConnStr
         {
             get { return m_connStr; }
             set { m_connStr = value; }
         }

         /// <summary>
         /// Unlike ConnStr and PasswordHack, this value is serialized, under SchemaList.
         /// </summary>
         [XmlElement("SchemaList")]
         public string SchemaList
         {
             get { return m_schemaList; }
             set { m_schemaList = value; }
         }

         #endregion
         /// <summary>
         /// Serializes this instance and f1 to XML documents and compares their OuterXml strings
         /// with string.Equals, which is ordinal. Only text that matches character for character
         /// counts as equal, so a SchemaFilter of "ABC" against "abc" gives false.
         /// </summary>
         public bool IsEqual(FilterInfo f1)
         {
             bool isEqual=false;
             // If either serialization throws for any reason, the empty catch swallows it and
             // isEqual stays false, so the method never throws.
             try
             {
                 XmlDocument xdocThis = XmlObjectUtil.CreateXmlDocument(this);
                 XmlDocument xdocf = XmlObjectUtil.CreateXmlDocument(f1);
                 if (xdocThis.OuterXml.Equals(xdocf.OuterXml))
                 {
                     isEqual = true;
                 }
             }
             catch
             {
             }
             return isEqual;
         }

    }
}
