// The schema and tablespace lists of a DB2 LUW connection, from SYSCAT.SCHEMATA and SYSCAT.TABLESPACES.
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    /// <summary>
    /// VSConnectionDB2.InitializeConnection creates one of these and one VSTablespaceDB2 for each
    /// connection, passing itself in.
    /// </summary>
    public class VSSchemaDB2 : VSSchema
    {
        public VSSchemaDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            // Lists every schema with no schema or name filter, unlike the procedure and function
            // lists, ordered by schema name.
            return GetSQLCommand("SELECT SCHEMANAME, OWNER, REMARKS FROM SYSCAT.SCHEMATA ORDER BY SCHEMANAME");
        }
    }

    public class VSTablespaceDB2 : VSTablespace
    {
        public VSTablespaceDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            // Only the tablespace names, ordered by name.
            return GetSQLCommand("SELECT TBSPACE FROM SYSCAT.TABLESPACES ORDER BY TBSPACE");
        }
    }
}
