// The functions folder of an Informix connection: the function list (narrowed by the connection's owner and name
// filters; the routine table aliased p), one function's row by specific name, its parameters and result (ROWTYPE P
// in, B in-out, O out, C a returned value or column), the columns of a function returning rows and its source, from
// informix.sysprocedures, informix.sysproccolumns and informix.sysprocbody.
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSFuncIfx : VSFunc
    {
        const string FuncSql = "SELECT OWNER AS FUNCSCHEMA, PROCNAME AS FUNCNAME, SPECIFICNAME, PROCID, LANGUAGE, TYPE, PARM_COUNT, OWNER FROM (" + VSProcIfx.RoutineSql + ") AS R";
        const string ParmsSql = "SELECT ROUTINESCHEMA AS FUNCSCHEMA, ROUTINENAME AS FUNCNAME, SPECIFICNAME,"
            + " CASE PARAMATTR WHEN 1 THEN 'P' WHEN 2 THEN 'B' WHEN 4 THEN 'O' ELSE 'C' END AS ROWTYPE, ORDINAL, PARMNAME, TYPENAME, LENGTH, SCALE"
            + " FROM (" + VSProcIfx.ParmsSql + ") AS R";

        public VSFuncIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_FunctionIfx_GetDbObject);
            return DB2VSProvider.Bind(GetSQLCommand("SELECT * FROM (" + FuncSql + ") AS p" + Filter.GetFilterString(SchemaColumnName, NameColumnName)
                + " ORDER BY FUNCSCHEMA, FUNCNAME"), "f");
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(FuncSql + " WHERE OWNER = ? AND SPECIFICNAME = ?"), "f", schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_FunctionIfx_GetDbObjectDetails);
            return GetFunctionDetails(schemaName, uniqueName);
        }

        public override VSCommand GetFunctionDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(ParmsSql + " ORDER BY ROWTYPE, ORDINAL"), schemaName, uniqueName);
        }

        public override VSCommand GetTableFunctionColumns(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_FunctionIfx_GetTableFunctionColumns);
            return DB2VSProvider.Bind(GetSQLCommand(ParmsSql + " WHERE PARAMATTR = 3 ORDER BY ORDINAL"), schemaName, uniqueName);
        }

        public override VSCommand GetSourceSQL(string owner, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(VSProcIfx.SourceSql), owner, uniqueName);
        }
    }
}
