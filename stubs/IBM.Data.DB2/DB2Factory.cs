// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): its provider factory, registered under the
// invariant name "IBM.Data.DB2" in the system.data/DbProviderFactories section of the program's config file.
using System.Data.Common;

namespace IBM.Data.DB2
{
  public class DB2Factory : DbProviderFactory
  {
    public static readonly DB2Factory Instance = new DB2Factory();

    public override DbConnection CreateConnection() => new DB2Connection();
    public override DbParameter CreateParameter() => new DB2Parameter();
    public override DbDataAdapter CreateDataAdapter() => new DB2DataAdapter();
    public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DbConnectionStringBuilder();
  }

  public class DB2DataAdapter : DbDataAdapter { }
}
