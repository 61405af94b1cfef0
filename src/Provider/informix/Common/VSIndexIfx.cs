// The indexes of an Informix table: one row per index (GetDbObject) or per index column (GetDbObjectDetails), from
// informix.sysindexes and its key parts over informix.syscolumns. The index that holds a primary key is unique rule P;
// the indexes the server makes for foreign keys (names starting with a blank) are left out. Their create and drop
// statements are DB2's.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSIndexIfx : VSIndexDB2
    {
        const string IndexSql = "SELECT I.OWNER AS INDSCHEMA, I.IDXNAME AS INDNAME, T.OWNER AS TABSCHEMA, T.TABNAME,"
            + " CASE WHEN EXISTS (SELECT 1 FROM informix.sysconstraints K WHERE K.TABID = I.TABID AND K.IDXNAME = I.IDXNAME AND K.CONSTRTYPE = 'P') THEN 'P'"
            + " ELSE I.IDXTYPE END AS UNIQUERULE, CASE I.CLUSTERED WHEN 'C' THEN 'CLUS' ELSE 'REG' END AS INDEXTYPE";
        const string FromSql = " FROM informix.sysindexes I JOIN informix.systables T ON T.TABID = I.TABID";
        const string WhereSql = " WHERE T.OWNER = ? AND T.TABNAME = ? AND I.IDXNAME NOT LIKE ' %'";

        public VSIndexIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_IndexIfx_GetDbObject);
            return DB2VSProvider.Bind(GetSQLCommand(IndexSql + FromSql + WhereSql + " ORDER BY INDSCHEMA, INDNAME"), schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_IndexIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand(IndexSql + ", C.COLNAME, " + VSTableIfx.KeySeq("I", "C") + " AS COLSEQ,"
                + " CASE WHEN -C.COLNO IN (" + VSTableIfx.Parts("I", "{0}.PART{1}", ", ") + ") THEN 'D' ELSE 'A' END AS COLORDER"
                + FromSql + " JOIN informix.syscolumns C ON " + VSTableIfx.KeyColumns("I", "C") + WhereSql + " ORDER BY INDSCHEMA, INDNAME, COLSEQ"),
                schemaName, uniqueName);
        }
    }
}
