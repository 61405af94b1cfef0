// The views folder of an Informix connection: the view list (narrowed by the connection's owner and name filters),
// one view's row, its columns and its source (the rows of its text in order), from informix.systables,
// informix.syscolumns and informix.sysviews. The source path hands the names folded to upper case, as DB2 folds them:
// the source query compares them in upper case.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSViewIfx : VSView
    {
        public VSViewIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            return GetSQLCommand("SELECT * FROM (SELECT OWNER AS TABSCHEMA, TABNAME, TABID FROM informix.systables WHERE TABTYPE = 'V') AS V"
                + Filter.GetFilterString(SchemaColumnName, NameColumnName) + " ORDER BY TABSCHEMA, TABNAME");
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT OWNER AS TABSCHEMA, TABNAME, TABID FROM informix.systables WHERE TABTYPE = 'V' AND OWNER = ? AND TABNAME = ?"),
                schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_ViewIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand(VSTableIfx.ColumnsSql), schemaName, uniqueName);
        }

        public override VSCommand GetSourceSQL(string owner, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT V.VIEWTEXT FROM informix.sysviews V JOIN informix.systables T ON T.TABID = V.TABID"
                + " WHERE UPPER(T.OWNER) = UPPER(?) AND UPPER(T.TABNAME) = UPPER(?) ORDER BY V.SEQNO"), owner, uniqueName);
        }
    }
}
