/*
 * Holds fixed strings for DADX documents: element names, attribute names and parameter modes. It
 * also holds string resource key names, so callers share one spelling of each.
 */
namespace IBM.Data.Tools.WebService.Common
{
    public class DadxConstants
    {
        /// <summary>
        /// The element names below are qualified with the dadx prefix that xmlnsDadx declares.
        /// </summary>
        public const string operation = "dadx:operation";
        public const string dadxDadx = "dadx:DADX";
        public const string query = "dadx:query";
        public const string call = "dadx:call";
        /// <summary>
        /// insert, update and delete all hold the same element name, so a comparison against any
        /// one of them also matches the other two. SQL_insert, SQL_update and SQL_delete work the
        /// same way.
        /// </summary>
        public const string insert = "dadx:update";
        public const string update = "dadx:update";
        public const string delete = "dadx:update";
        public const string SQL_query = "dadx:SQL_query";
        public const string documentation = "dadx:documentation";
        public const string SQL_insert = "dadx:SQL_update";
        public const string SQL_update = "dadx:SQL_update";
        public const string SQL_delete = "dadx:SQL_update";
        public const string SQL_call = "dadx:SQL_call";
        public const string result_set_metadata = "dadx:result_set_metadata";
        public const string result_set = "dadx:result_set";
        public const string column = "dadx:column";


        /// <summary>
        /// These names have no prefix, unlike the element names above.
        /// </summary>
        public const string name = "name";
        public const string type = "type";
        public const string parameter = "parameter";
        public const string rowName = "rowName";
        public const string metadata = "metadata";
        public const string nullable = "nullable";
        public const string kind = "kind";

        public const string parmMode_in = "in";
        public const string parmMode_out = "out";
        public const string parmMode_inout = "inout";
        public const string parmMode_retval = "retval";

        public const string dadx = "dadx";
        public const string xmlnsDadx = "xmlns:dadx";
    }

    /// <summary>
    /// These are key names only, and each constant's value is the same as its own identifier.
    /// </summary>
    public class DAStringResources
    {
        public const string DATA_ADAPTERS = "DATA_ADAPTERS";
        public const string DATA_ADAPTER = "DATA_ADAPTER";
        public const string WSDL_Location = "WSDL_Location";
        public const string TestUrl = "TestUrl";
        public const string WSDoc = "WSDoc";
        public const string OperationDoc = "OperationDoc";
        public const string WebServices = "WebServices";
    }
}
