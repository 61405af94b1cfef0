// The tables folder of an Informix connection: the table list (narrowed by the connection's owner and name filters),
// one table's row and its columns, from informix.systables and informix.syscolumns (an owner is the schema the tools
// show). Also the SQL pieces the other Informix providers share: a coded type's name, length and scale, and an
// index's key columns (part1..part16).
using System.Linq;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSTableIfx : VSTable
    {
        internal const string ColumnsSql = "SELECT T.OWNER AS TABSCHEMA, T.TABNAME, C.COLNAME, C.COLNO, " + TypeName + " AS TYPENAME,"
            + " CASE WHEN MOD(C.COLTYPE, 256) IN (5, 8) THEN TRUNC(C.COLLENGTH / 256) ELSE C.COLLENGTH END AS LENGTH,"
            + " CASE WHEN MOD(C.COLTYPE, 256) IN (5, 8) THEN MOD(C.COLLENGTH, 256) ELSE 0 END AS SCALE,"
            + " CASE WHEN C.COLTYPE >= 256 THEN 'N' ELSE 'Y' END AS NULLS, D.DEFAULT"
            + " FROM informix.systables T JOIN informix.syscolumns C ON C.TABID = T.TABID LEFT JOIN informix.sysdefaults D ON D.TABID = C.TABID AND D.COLNO = C.COLNO"
            + " WHERE T.OWNER = ? AND T.TABNAME = ? ORDER BY C.COLNO";

        // the name of the type coded in C.COLTYPE (NOT NULL adds 256)
        internal const string TypeName = "CASE MOD(C.COLTYPE, 256) WHEN 0 THEN 'CHAR' WHEN 1 THEN 'SMALLINT' WHEN 2 THEN 'INTEGER' WHEN 3 THEN 'FLOAT'"
            + " WHEN 4 THEN 'SMALLFLOAT' WHEN 5 THEN 'DECIMAL' WHEN 6 THEN 'SERIAL' WHEN 7 THEN 'DATE' WHEN 8 THEN 'MONEY' WHEN 10 THEN 'DATETIME'"
            + " WHEN 11 THEN 'BYTE' WHEN 12 THEN 'TEXT' WHEN 13 THEN 'VARCHAR' WHEN 14 THEN 'INTERVAL' WHEN 15 THEN 'NCHAR' WHEN 16 THEN 'NVARCHAR'"
            + " WHEN 17 THEN 'INT8' WHEN 18 THEN 'SERIAL8' WHEN 40 THEN 'LVARCHAR' WHEN 45 THEN 'BOOLEAN' WHEN 52 THEN 'BIGINT' WHEN 53 THEN 'BIGSERIAL' END";

        public VSTableIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        /// <summary>
        /// The columns C of the key of index I (C.COLNO one of its parts): the join condition.
        /// </summary>
        internal static string KeyColumns(string i, string c)
        {
            return c + ".TABID = " + i + ".TABID AND " + c + ".COLNO IN (" + Parts(i, "ABS({0}.PART{1})", ", ") + ")";
        }

        /// <summary>
        /// The position (1..16) of column C in the key of index I.
        /// </summary>
        internal static string KeySeq(string i, string c)
        {
            return "CASE " + c + ".COLNO" + Parts(i, " WHEN ABS({0}.PART{1}) THEN {1}", "") + " END";
        }

        internal static string Parts(string i, string format, string separator)
        {
            return string.Join(separator, Enumerable.Range(1, 16).Select(n => string.Format(format, i, n)).ToArray());
        }

        public override VSCommand GetDbObject()
        {
            return GetSQLCommand("SELECT * FROM (SELECT OWNER AS TABSCHEMA, TABNAME, TABTYPE AS TYPE, TABID FROM informix.systables WHERE TABTYPE = 'T') AS T"
                + Filter.GetFilterString(SchemaColumnName, NameColumnName) + " ORDER BY TABSCHEMA, TABNAME");
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT OWNER AS TABSCHEMA, TABNAME, TABTYPE AS TYPE, TABID FROM informix.systables WHERE OWNER = ? AND TABNAME = ?"),
                schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_TableIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand(ColumnsSql), schemaName, uniqueName);
        }
    }
}
