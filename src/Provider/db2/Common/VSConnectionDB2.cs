// The tools connection of a DB2 for Linux/Unix/Windows server (the extension catalogue names it for the DB2/LUW
// server signatures): the base connection plus its connection record and the DB2 folder and object providers, whose
// catalog queries read SYSCAT; the cast text and parameter types of the server's type names.
using System;
using System.Data;
using System.Data.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.db2.Common
{
    public class VSConnectionDB2 : VSConnection
    {
        public override void InitializeConnection(VSProvider vsProvider, DbConnection dbConnection)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSConnectionDB2_InitializeConnection);
            base.InitializeConnection(vsProvider, dbConnection);
            DataConn = vsProvider.CreateDataConn(dbConnection);
            DataConn.VsConnInst = this;
            schemaObjectProvider = new VSSchemaDB2(this);
            tablespaceObjectProvider = new VSTablespaceDB2(this);
            tablesFolderProvider = new VSTableDB2(this);
            viewsFolderProvider = new VSViewDB2(this);
            procFolderProvider = new VSProcDB2(this);
            funcFolderProvider = new VSFuncDB2(this);
            indexObjectProvider = new VSIndexDB2(this);
            triggerObjectProvider = new VSTriggerDB2(this);
            primaryKeysObjectProvider = new VSPrimaryKeyDB2(this);
            foreignKeysObjectProvider = new VSForeignKeyDB2(this);
            uniqueKeysObjectProvider = new VSUniqueKeyDB2(this);
            constraintsObjectProvider = new VSConstraintDB2(this);
            privilegeTableObjectProvider = new PrivilegeTableLUW(this);
        }

        /// <summary>
        /// The DB2 type a routine argument is cast to, from the parameter's type and size.
        /// </summary>
        public override string GetCastAsStringForType(VSParameter param)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSConnectionDB2_GetCastAsStringForType);
            DbParameter p = param.DbParameterInst;
            switch (p.DbType)
            {
                case DbType.Int16: return "SMALLINT";
                case DbType.Int32: return "INTEGER";
                case DbType.Int64: return "BIGINT";
                case DbType.Decimal: return p.Size > 0 ? "DECIMAL(" + p.Size + "," + p.Scale + ")" : "DECIMAL";
                case DbType.Double: return "DOUBLE";
                case DbType.Single: return "REAL";
                case DbType.Date: return "DATE";
                case DbType.Time: return "TIME";
                case DbType.DateTime: return "TIMESTAMP";
                case DbType.Binary: return p.Size > 0 ? "BLOB(" + p.Size + ")" : "BLOB";
                case DbType.Xml: return "XML";
                case DbType.Boolean: return "BOOLEAN";
                default: return "VARCHAR(" + (p.Size > 0 ? p.Size : 32672) + ")";
            }
        }

        /// <summary>
        /// DB2 type names the base map lacks: the binary forms of character data, XML, DECFLOAT and the graphic
        /// strings; the rest as the base maps them.
        /// </summary>
        public override void SetParameterTypeFromDatabaseType(string databaseTypeStr, ref VSParameter vsParam)
        {
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_VSConnectionDB2_SetParameterTypeFromDatabaseType);
            if (vsParam == null || vsParam.DbParameterInst == null || databaseTypeStr == null)
                throw new ArgumentException("SetParameterTypeFromDatabaseType");
            switch (databaseTypeStr.ToUpper())
            {
                case "BINARY": case "VARBINARY": case "LONGVARBINARY": vsParam.DbParameterInst.DbType = DbType.Binary; break;
                case "XML": vsParam.DbParameterInst.DbType = DbType.Xml; break;
                case "BOOLEAN": vsParam.DbParameterInst.DbType = DbType.Boolean; break;
                case "DECFLOAT": case "NUMERIC": vsParam.DbParameterInst.DbType = DbType.Decimal; break;
                case "VARGRAPHIC": case "LONG VARCHAR": case "LONG VARGRAPHIC": case "DBCLOB": vsParam.DbParameterInst.DbType = DbType.String; break;
                default: base.SetParameterTypeFromDatabaseType(databaseTypeStr, ref vsParam); break;
            }
        }
    }
}
