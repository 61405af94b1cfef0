// The foreign keys of a DB2 LUW table: one row per key column with the referenced table, key and column and the key's
// rules, from SYSCAT.REFERENCES and SYSCAT.KEYCOLUSE; their clauses in a CREATE TABLE.
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSForeignKeyDB2 : VSForeignKey
    {
        public VSForeignKeyDB2(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT R.CONSTNAME, R.TABSCHEMA, R.TABNAME, K.COLNAME, K.COLSEQ, R.REFTABSCHEMA, R.REFTABNAME, R.REFKEYNAME,"
                + " P.COLNAME AS REFCOLNAME, R.DELETERULE, R.UPDATERULE FROM SYSCAT.REFERENCES R"
                + " JOIN SYSCAT.KEYCOLUSE K ON K.CONSTNAME = R.CONSTNAME AND K.TABSCHEMA = R.TABSCHEMA AND K.TABNAME = R.TABNAME"
                + " LEFT JOIN SYSCAT.KEYCOLUSE P ON P.CONSTNAME = R.REFKEYNAME AND P.TABSCHEMA = R.REFTABSCHEMA AND P.TABNAME = R.REFTABNAME AND P.COLSEQ = K.COLSEQ"
                + " WHERE R.TABSCHEMA = ? AND R.TABNAME = ? ORDER BY R.CONSTNAME, K.COLSEQ"), schemaName, uniqueName);
        }

        // the catalog's delete rule: C CASCADE, N SET NULL, and the update rules
        public override string ConvertOnDeleteRuleToString(string catalogStr)
        {
            return catalogStr == "C" ? "CASCADE" : catalogStr == "N" ? "SET NULL" : ConvertOnUpdateRuleToString(catalogStr);
        }

        // the catalog's update rule: A NO ACTION, R RESTRICT
        public override string ConvertOnUpdateRuleToString(string catalogStr)
        {
            return catalogStr == "A" ? "NO ACTION" : catalogStr == "R" ? "RESTRICT" : null;
        }

        // CONSTRAINT name FOREIGN KEY (columns) REFERENCES table (columns) ON DELETE rule ON UPDATE rule, a clause of
        // the CREATE TABLE
        public override string GetCreateDDL(IForeignKey dbObject)
        {
            string ddl = VSPrimaryKeyDB2.KeyClause(dbObject.Name, "FOREIGN KEY", dbObject.ListOfColumns) + " REFERENCES "
                + SQLIdentifierFormatter.CombineTheNames(dbObject.RefSchemaName, dbObject.RefTableName, null) + " (" + VSPrimaryKeyDB2.Columns(dbObject.ListOfRefColumns) + ")";
            string rule = ConvertOnDeleteRuleToString(dbObject.DeleteRule);
            if (rule != null)
                ddl += " ON DELETE " + rule;
            rule = ConvertOnUpdateRuleToString(dbObject.UpdateRule);
            return rule != null ? ddl + " ON UPDATE " + rule : ddl;
        }
    }
}
