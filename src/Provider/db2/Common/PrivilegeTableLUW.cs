// The privileges on a DB2 LUW table, a row a grantor and grantee from SYSCAT.TABAUTH, and the GRANT statements that
// give them.
using System.Collections;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class PrivilegeTableLUW : VSPrivilegeTable
    {
        public PrivilegeTableLUW(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            return DB2VSProvider.Bind(GetSQLCommand("SELECT GRANTOR, GRANTEE, GRANTEETYPE, TABSCHEMA, TABNAME, CONTROLAUTH, ALTERAUTH, DELETEAUTH, INDEXAUTH,"
                + " INSERTAUTH, REFAUTH, SELECTAUTH, UPDATEAUTH FROM SYSCAT.TABAUTH WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY GRANTEE, GRANTOR"),
                schemaName, uniqueName);
        }

        // GRANT privileges ON TABLE table TO USER|GROUP|ROLE grantee (or TO PUBLIC), after a separator: one statement
        // for the privileges held, one WITH GRANT OPTION for those the grantee may pass on.
        public override string GetGrantRevokeStatement(IPrivilege obj)
        {
            IServerCore table = (IServerCore)obj.Parent;
            string to = obj.GranteeType == "G" && obj.Grantee == "PUBLIC" ? "PUBLIC"
                : (obj.GranteeType == "U" ? "USER " : obj.GranteeType == "R" ? "ROLE " : "GROUP ") + SQLIdentifierFormatter.FormatUserIdentifier(obj.Grantee);
            return Grants(obj, " ON TABLE " + SQLIdentifierFormatter.CombineTheNames(table.SchemaName, table.Name, null) + " TO " + to);
        }

        // The GRANT statements of the privileges held, then of the grantable ones WITH GRANT OPTION, each after a
        // separator; on: what follows the privileges (ON object TO grantee).
        internal static string Grants(IPrivilege obj, string on)
        {
            string held = "", grantable = "";
            foreach (DictionaryEntry authority in obj.ListOfAuthorities)
            {
                string name = (string)authority.Key == "REF" ? "REFERENCES" : (string)authority.Key;
                if ((string)authority.Value == "G")
                    grantable += ", " + name;
                else
                    held += ", " + name;
            }
            string statements = held.Length == 0 ? "" : VSIndexDB2.Separator + "GRANT " + held.Substring(2) + on;
            return grantable.Length == 0 ? statements : statements + VSIndexDB2.Separator + "GRANT " + grantable.Substring(2) + on + " WITH GRANT OPTION";
        }
    }
}
