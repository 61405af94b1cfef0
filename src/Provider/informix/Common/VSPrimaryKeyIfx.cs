// The primary key of an Informix table: one row per key column, from informix.sysconstraints and the key parts of the
// index that holds the constraint (informix.sysindexes over informix.syscolumns);
// its clause in a CREATE TABLE, as DB2's.
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSPrimaryKeyIfx : VSPrimaryKey
    {
        // the key columns of the constraints of one type (P primary, U unique, R foreign) of one table
        internal static readonly string KeySql = "SELECT K.CONSTRID, K.CONSTRNAME AS CONSTNAME, T.OWNER AS TABSCHEMA, T.TABNAME, C.COLNAME, "
            + VSTableIfx.KeySeq("I", "C") + " AS COLSEQ FROM informix.sysconstraints K JOIN informix.systables T ON T.TABID = K.TABID"
            + " JOIN informix.sysindexes I ON I.TABID = K.TABID AND I.IDXNAME = K.IDXNAME JOIN informix.syscolumns C ON " + VSTableIfx.KeyColumns("I", "C")
            + " WHERE K.CONSTRTYPE = ? AND T.OWNER = ? AND T.TABNAME = ?";

        public VSPrimaryKeyIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_PrimaryKeyIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand(KeySql + " ORDER BY CONSTNAME, COLSEQ"), "P", schemaName, uniqueName);
        }

        public override string GetCreateDDL(IPrimaryKey dbObject)
        {
            return VSPrimaryKeyDB2.KeyClause(dbObject.Name, "PRIMARY KEY", dbObject.ListOfColumns);
        }
    }
}
