// The privileges on an Informix table, a row a grantor and grantee from informix.systabauth (tabauth: a position a
// privilege, s u * i d x a r, upper case when grantable, - when not held) read into ...AUTH columns (Y held, G
// grantable, N not held), and the GRANT statements that give them.
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.db2.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class PrivilegeTableIfx : VSPrivilegeTable
    {
        // The privilege of each tabauth position (the column-level mark * is none).
        static readonly string[] Privileges = { "SELECT", "UPDATE", null, "INSERT", "DELETE", "INDEX", "ALTER", "REF" };
        const string Codes = "su*idxar";

        public PrivilegeTableIfx(VSConnection vsConnection) : base(vsConnection)
        {
        }

        public override VSCommand GetDbObjectDetails(string schemaName, string uniqueName)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_PrivilegeTableIfx_GetDbObjectDetails);
            string sql = "SELECT A.GRANTOR, A.GRANTEE, CASE WHEN A.GRANTEE = 'public' THEN 'G' ELSE 'U' END AS GRANTEETYPE, T.OWNER AS TABSCHEMA, T.TABNAME";
            for (int i = 0; i < Privileges.Length; i++)
                if (Privileges[i] != null)
                    sql += ", CASE SUBSTR(A.TABAUTH, " + (i + 1) + ", 1) WHEN '" + Codes[i] + "' THEN 'Y' WHEN '" + char.ToUpper(Codes[i])
                        + "' THEN 'G' ELSE 'N' END AS " + Privileges[i] + "AUTH";
            return DB2VSProvider.Bind(GetSQLCommand(sql + " FROM informix.systabauth A JOIN informix.systables T ON T.TABID = A.TABID"
                + " WHERE T.OWNER = ? AND T.TABNAME = ? ORDER BY GRANTEE, GRANTOR"), schemaName, uniqueName);
        }

        // GRANT privileges ON owner.table TO grantee (or TO PUBLIC), after a separator: one statement for the privileges
        // held, one WITH GRANT OPTION for those the grantee may pass on.
        public override string GetGrantRevokeStatement(IPrivilege obj)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_PrivilegeTableIfx_GenerateGrantRevokeStatement);
            IServerCore table = (IServerCore)obj.Parent;
            return PrivilegeTableLUW.Grants(obj, " ON " + SQLIdentifierFormatter.CombineTheNames(table.SchemaName, table.Name, null)
                + " TO " + (obj.Grantee == "public" ? "PUBLIC" : SQLIdentifierFormatter.FormatUserIdentifier(obj.Grantee)));
        }
    }
}
