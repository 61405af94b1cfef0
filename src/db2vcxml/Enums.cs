/*
 * Enums for cache XML names, settings keys and platform, object and routine kinds; because
 * ToString keeps the exact spelling, case matters in every name.
 */
namespace IBM.Data.Tools.db2vcxml
{
    // The member names are written into the cache XML with ToString(): they are the element and
    // attribute names themselves.

    public enum ObjectType
    {
        /// <summary>
        /// Upper-case and mixed-case members such as TABLE and Table are distinct values that give
        /// different names.
        /// </summary>
        UNKNOWN, NULL, TABLE, VIEW, PROCEDURE, FUNCTION, TRIGGER, INDEX, SEQUENCE, SCHEMA, DB, SERVER, NODEGROUP, BUFFERPOOL,
        Table, View, Procedure, Function, Trigger, Index, Constraint, ForeignKey, PrimaryKey, UniqueKey, Project, Schema,
        Tablespace, PrivilegeTable, ViewPriv, PRIVILEGEROUTINE, FUNCTIONPRIV, PRIVILEGE_TABLE, PRIVILEGE_VIEW,
        PRIVILEGE_ROUTINE, PRIVILEGE_USER, PRIVILEGE_GROUP, XMLSCHEMA, XmlSchemaComponent, WebService,
        ObjectProcedure, ObjectScalarUDF, ObjectTableUDF, CONSTRAINT, FOREIGNKEY, PRIMARYKEY, UNIQUEKEY, PRIVILEGETABLE, PRIVILEGEVIEW
    }

    /// <summary>
    /// CONNSTRING, PASSWORD, USERID, PROVIDER and SERVER_TYPE are the connection attributes that
    /// ConnectionXml reads and writes.
    /// </summary>
    public enum CacheElem
    {
        root, cacheFileVersion, toolName, xmlNamespace, OptOutCacheMsg, CONNECTION, TABLES, VIEWS, PROCEDURES, FUNCTIONS,
        LASTMODIFYTSTAMP, DBCONNS, DataConnectionsNode, ConStringAtb, ConnectionObject, ShowLargeDataConnectionsMsg,
        /// <summary>
        /// Filename and filename are separate members that differ only in case.
        /// </summary>
        Filename, filename, procextn, funcextn, connection, CACHE, IIP, DBCONXML, FILTERINFO, FILTER,
        VSDB_DBOBJECT_CACHING_FILE, server_filesS, TIMEOFLASTREFRESH, CACHECONNECTION, CATALOGNAME, SCHEMANAME,
        STOREDPROCSCHEMANAME, WINDOWSUSERSANDGROUPS, Connnode, SERVER_TYPE, DB2TABLECOLS, COLUMN, DB2_ALIAS_ELEM,
        CONNSTRING, Columns, BODY, CMDRES, RSLN, ROW, CONN, CONNNAME, CONNSTR, PASSWORD, USERID, CacheElem_UDF, PROVIDER
    }

    public enum Options390
    {
        ServerOptions, CollectionID, BuildOwner, ExternalSecurity, WLMEnvironment, VerboseBuild, BuildUtility,
        PrecompileOptions, CompileOptions, PrelinkOptions, LinkOptions, BindOptions, RuntimeOptions,
        OPTIONS390, HOSTNAME, PACKAGEOWNER, LOCATIONNAME, LOCALHOSTCCSID, SSLV3, DB2HOSTCCSID, SCHEMAGROUP,
        COLLECTIONID, WLMENVIRONMENT, BUILDOWNER, BUILDUTILITY, DB2PORT, OptionalParams
    }

    public enum DbPlatformName
    {
        /// <summary>
        /// Unknown comes first, so it is value 0 and the default of an unset field of this type;
        /// Enum.TryParse of a stored name is case-sensitive here.
        /// </summary>
        Unknown, DB_NONE, UDB, UDB390, UDB_LUW, UDB_ISERIES, UDB_ZOS, UDB_REMOTE, UDB_V7ZOS, MSSQL, Oracle, Informix, ZOS
    }

    /// <summary>
    /// No members: a variable of this type holds only 0 or a cast number.
    /// </summary>
    public enum DbPlatformVersion
    {
    }

    public enum DbObjectType
    {
        Table, View, ProcSchemaObject, FuncSchemaObject, Schema
    }

    public enum RoutineType
    {
        Procedure, Function
    }

    public enum UserSettings
    {
        PATH, SHOWMSG, name, label, tooltip, description, help
    }
}
