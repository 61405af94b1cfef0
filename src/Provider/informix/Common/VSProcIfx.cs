// The procedures folder of an Informix connection: the procedure list (narrowed by the connection's owner and name
// filters; the routine table is aliased p, as the filter of the IDS routine folders names it), one procedure's row
// by specific name, its parameters and its source (the rows of its text in order), from informix.sysprocedures,
// informix.sysproccolumns and informix.sysprocbody. The source paths hand the names folded to upper case, as DB2
// folds them, where Informix keeps them in lower case: the source query compares them in upper case.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSProcIfx : VSProc
    {
        // the routines of one kind (isproc t procedures, f functions)
        internal const string RoutineSql = "SELECT P.OWNER, P.PROCNAME, P.SPECIFICNAME, P.PROCID, P.NUMARGS AS PARM_COUNT,"
            + " CASE P.LANGID WHEN 1 THEN 'C' WHEN 2 THEN 'SPL' WHEN 3 THEN 'JAVA' ELSE 'BUILTIN' END AS LANGUAGE,"
            + " CASE P.ITERATOR WHEN 't' THEN 'T' ELSE 'S' END AS TYPE FROM informix.sysprocedures P WHERE P.ISPROC = ?";
        const string ProcSql = "SELECT OWNER AS PROCSCHEMA, PROCNAME, SPECIFICNAME, PROCID, LANGUAGE, PARM_COUNT, OWNER FROM (" + RoutineSql + ") AS R";
        internal const string SourceSql = "SELECT B.DATA FROM informix.sysprocbody B JOIN informix.sysprocedures P ON P.PROCID = B.PROCID"
            + " WHERE B.DATAKEY = 'T' AND UPPER(P.OWNER) = UPPER(?) AND UPPER(P.SPECIFICNAME) = UPPER(?) ORDER BY B.SEQNO";
        // the parameters, their type name and mode (paramattr 1 IN, 2 INOUT, 4 OUT; 3 and 5 what a function returns)
        internal const string ParmsSql = "SELECT P.OWNER AS ROUTINESCHEMA, P.PROCNAME AS ROUTINENAME, P.SPECIFICNAME, C.PARAMID AS ORDINAL, C.PARAMNAME AS PARMNAME,"
            + " " + VSTableIfx.TypeName + " AS TYPENAME, C.PARAMLEN AS LENGTH, 0 AS SCALE, C.PARAMATTR"
            + " FROM informix.sysprocedures P JOIN (SELECT PROCID, PARAMID, PARAMNAME, PARAMTYPE AS COLTYPE, PARAMLEN, PARAMATTR FROM informix.sysproccolumns) C"
            + " ON C.PROCID = P.PROCID WHERE P.OWNER = ? AND P.SPECIFICNAME = ?";

        public VSProcIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_ProcedureIfx_GetDbObject);
            return DB2VSProvider.Bind(GetSQLCommand("SELECT * FROM (" + ProcSql + ") AS p" + Filter.GetFilterString(SchemaColumnName, "PROCNAME")
                + " ORDER BY PROCSCHEMA, PROCNAME"), "t");
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(ProcSql + " WHERE OWNER = ? AND SPECIFICNAME = ?"), "t", schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_ProcedureIfx_GetDbObjectDetails);
            return DB2VSProvider.Bind(GetSQLCommand("SELECT ROUTINESCHEMA AS PROCSCHEMA, ROUTINENAME AS PROCNAME, SPECIFICNAME, ORDINAL, PARMNAME, TYPENAME, LENGTH, SCALE,"
                + " CASE PARAMATTR WHEN 2 THEN 'INOUT' WHEN 4 THEN 'OUT' ELSE 'IN' END AS PARM_MODE FROM (" + ParmsSql + ") AS R WHERE PARAMATTR IN (1, 2, 4) ORDER BY ORDINAL"),
                schemaName, uniqueName);
        }

        public override VSCommand GetSourceSQL(string owner, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(SourceSql), owner, uniqueName);
        }
    }
}
