// The functions folder of a DB2 LUW connection: the function list (narrowed by the connection's schema and name
// filters), one function's row by specific name, its parameters and result (ROWTYPE P, C, ...), a table function's
// columns and its source, from SYSCAT.ROUTINES and SYSCAT.FUNCPARMS.
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSFuncDB2 : VSFunc
    {
        const string FuncSql = "SELECT ROUTINESCHEMA AS FUNCSCHEMA, ROUTINENAME AS FUNCNAME, SPECIFICNAME, ROUTINEMODULENAME, LANGUAGE, FUNCTIONTYPE AS TYPE, PARM_COUNT, REMARKS"
            + " FROM SYSCAT.ROUTINES WHERE ROUTINETYPE = 'F'";
        const string ParmsSql = "SELECT FUNCSCHEMA, FUNCNAME, SPECIFICNAME, ROWTYPE, ORDINAL, PARMNAME, TYPENAME, LENGTH, SCALE"
            + " FROM SYSCAT.FUNCPARMS WHERE FUNCSCHEMA = ? AND SPECIFICNAME = ?";

        public VSFuncDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            return GetSQLCommand("SELECT * FROM (" + FuncSql + ") AS F" + Filter.GetFilterString(SchemaColumnName, NameColumnName) + " ORDER BY FUNCSCHEMA, FUNCNAME");
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(FuncSql + " AND ROUTINESCHEMA = ? AND SPECIFICNAME = ?"), schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return GetFunctionDetails(schemaName, uniqueName);
        }

        public override VSCommand GetFunctionDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(ParmsSql + " ORDER BY ROWTYPE, ORDINAL"), schemaName, uniqueName);
        }

        public override VSCommand GetTableFunctionColumns(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(ParmsSql + " AND ROWTYPE = 'C' ORDER BY ORDINAL"), schemaName, uniqueName);
        }

        public override VSCommand GetSourceSQL(string owner, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(VSProcDB2.SourceSql), owner, uniqueName);
        }
    }
}
