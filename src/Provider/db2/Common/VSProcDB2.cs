// The procedures folder of a DB2 LUW connection: the procedure list (narrowed by the connection's schema, module and
// name filters), one procedure's row by specific name, its parameters and its source, from SYSCAT.ROUTINES and
// SYSCAT.PROCPARMS.
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSProcDB2 : VSProc
    {
        const string ProcSql = "SELECT ROUTINESCHEMA AS PROCSCHEMA, ROUTINENAME AS PROCNAME, SPECIFICNAME, ROUTINEMODULENAME, LANGUAGE, PARM_COUNT, REMARKS"
            + " FROM SYSCAT.ROUTINES WHERE ROUTINETYPE = 'P'";
        internal const string SourceSql = "SELECT TEXT FROM SYSCAT.ROUTINES WHERE ROUTINESCHEMA = ? AND SPECIFICNAME = ?";

        public VSProcDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            return GetSQLCommand("SELECT * FROM (" + ProcSql + ") AS P" + Filter.GetFilterString(SchemaColumnName, "PROCNAME") + " ORDER BY PROCSCHEMA, PROCNAME");
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(ProcSql + " AND ROUTINESCHEMA = ? AND SPECIFICNAME = ?"), schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT PROCSCHEMA, PROCNAME, SPECIFICNAME, ORDINAL, PARMNAME, TYPENAME, LENGTH, SCALE, PARM_MODE, SOURCETYPE, ARRAY_LENGTH"
                + " FROM SYSCAT.PROCPARMS WHERE PROCSCHEMA = ? AND SPECIFICNAME = ? ORDER BY ORDINAL"), schemaName, uniqueName);
        }

        public override VSCommand GetSourceSQL(string owner, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(SourceSql), owner, uniqueName);
        }
    }
}
