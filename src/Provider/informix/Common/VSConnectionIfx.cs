// The tools connection of an Informix (IDS) server (the extension catalogue names it for the INFORMIX and IDS server
// signatures): the base connection plus its connection record and the Informix folder and object providers, whose
// catalog queries read the Informix system catalog (informix.systables, syscolumns, ...); the cast text of the
// server's type names and the object identifier converter.
using System.Data;
using System.Data.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace IBM.Data.Tools.Provider.informix.Common
{
    public class VSConnectionIfx : VSConnection
    {
        public override void InitializeConnection(VSProvider vsProvider, DbConnection dbConnection)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSConnectionIfx_InitializeConnection);
            base.InitializeConnection(vsProvider, dbConnection);
            DataConn = vsProvider.CreateDataConn(dbConnection);
            DataConn.VsConnInst = this;
            tablesFolderProvider = new VSTableIfx(this);
            viewsFolderProvider = new VSViewIfx(this);
            procFolderProvider = new VSProcIfx(this);
            funcFolderProvider = new VSFuncIfx(this);
            indexObjectProvider = new VSIndexIfx(this);
            triggerObjectProvider = new VSTriggerIfx(this);
            primaryKeysObjectProvider = new VSPrimaryKeyIfx(this);
            foreignKeysObjectProvider = new VSForeignKeyIfx(this);
            uniqueKeysObjectProvider = new VSUniqueKeyIfx(this);
            constraintsObjectProvider = new VSConstraintIfx(this);
            privilegeTableObjectProvider = new PrivilegeTableIfx(this);
        }

        /// <summary>
        /// The Informix type a routine argument is cast to, from the parameter's type and size.
        /// </summary>
        public override string GetCastAsStringForType(VSParameter param)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSConnectionIfx_GetCastAsStringForType);
            DbParameter p = param.DbParameterInst;
            switch (p.DbType)
            {
                case DbType.Int16: return "SMALLINT";
                case DbType.Int32: return "INTEGER";
                case DbType.Int64: return "BIGINT";
                case DbType.Decimal: return p.Size > 0 ? "DECIMAL(" + p.Size + "," + p.Scale + ")" : "DECIMAL";
                case DbType.Double: return "FLOAT";
                case DbType.Single: return "SMALLFLOAT";
                case DbType.Date: return "DATE";
                case DbType.Boolean: return "BOOLEAN";
                default: return p.Size > 0 && p.Size <= 255 ? "VARCHAR(" + p.Size + ")" : "LVARCHAR";
            }
        }

        public override AdoDotNetObjectIdentifierConverter GetObjectIdentifierConvertor(DataConnection connection)
        {
            return new DB2ObjectIdentifierConverter(connection);
        }
    }
}
