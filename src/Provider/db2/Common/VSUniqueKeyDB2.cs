// The unique keys of a DB2 LUW table: one row per key column, from SYSCAT.TABCONST and SYSCAT.KEYCOLUSE; their clauses
// in a CREATE TABLE.
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSUniqueKeyDB2 : VSUniqueKey
    {
        public VSUniqueKeyDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand(VSPrimaryKeyDB2.KeySql), "U", schemaName, uniqueName);
        }

        public override string GetCreateDDL(IUniqueKey dbObject)
        {
            return VSPrimaryKeyDB2.KeyClause(dbObject.Name, "UNIQUE", dbObject.ListOfColumns);
        }
    }
}
