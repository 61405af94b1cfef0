// The check constraints of a DB2 LUW table, from SYSCAT.CHECKS; their clauses in a CREATE TABLE.
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSConstraintDB2 : VSConstraint
    {
        public VSConstraintDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT CONSTNAME, TABSCHEMA, TABNAME, TEXT FROM SYSCAT.CHECKS WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY CONSTNAME"),
                schemaName, uniqueName);
        }

        // CONSTRAINT name CHECK (condition), a clause of the CREATE TABLE
        public override string GetCreateDDL(IConstraint dbObject)
        {
            return "\r\n\tCONSTRAINT " + SQLIdentifierFormatter.FormatUserIdentifier(dbObject.Name) + " CHECK (" + dbObject.Text + ")";
        }
    }
}
