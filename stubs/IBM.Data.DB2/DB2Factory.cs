// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): its provider factory, registered under the
// invariant name "IBM.Data.DB2" in the system.data/DbProviderFactories section of the program's config file.
using System;
using System.Data.Common;

namespace IBM.Data.DB2
{
  public class DB2Factory : DbProviderFactory
  {
    public static readonly DB2Factory Instance = new DB2Factory();

    public override DbConnection CreateConnection() => new DB2Connection();
    public override DbParameter CreateParameter() => new DB2Parameter();
    public override DbDataAdapter CreateDataAdapter() => new DB2DataAdapter();
    public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DB2ConnectionStringBuilder();
  }

  // The driver's connection-string builder: a key keeps the case it is given in (the plain builder's parser hands keys
  // on lower-cased; those of the driver's keywords get the driver's spelling back).
  public class DB2ConnectionStringBuilder : DbConnectionStringBuilder
  {
    static readonly string[] Keywords = { "Server", "Database", "UID", "PWD", "Password", "NewPWD", "SchemaList", "DBName" };

    public override object this[string keyword]
    {
      get => base[keyword];
      set => base[Array.Find(Keywords, k => k.ToLowerInvariant() == keyword) ?? keyword] = value;
    }
  }

  public class DB2DataAdapter : DbDataAdapter { }
}
