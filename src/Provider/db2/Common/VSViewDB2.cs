// The views folder of a DB2 LUW connection: the view list (narrowed by the connection's schema and name filters), one
// view's row, its columns and its source, from SYSCAT.TABLES, SYSCAT.COLUMNS and SYSCAT.VIEWS.
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSViewDB2 : VSView
    {
        public VSViewDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObject()
        {
            return GetSQLCommand("SELECT * FROM (SELECT TABSCHEMA, TABNAME, REMARKS FROM SYSCAT.TABLES WHERE TYPE = 'V') AS V"
                + Filter.GetFilterString(SchemaColumnName, NameColumnName) + " ORDER BY TABSCHEMA, TABNAME");
        }

        public override VSCommand GetDbObject(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT TABSCHEMA, TABNAME, REMARKS FROM SYSCAT.TABLES WHERE TYPE = 'V' AND TABSCHEMA = ? AND TABNAME = ?"),
                schemaName, uniqueName);
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(VSTableDB2.ColumnsSql), schemaName, uniqueName);
        }

        public override VSCommand GetSourceSQL(string owner, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT TEXT FROM SYSCAT.VIEWS WHERE VIEWSCHEMA = ? AND VIEWNAME = ?"), owner, uniqueName);
        }
    }
}
