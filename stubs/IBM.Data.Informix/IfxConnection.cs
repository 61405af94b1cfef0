// Stands in for the database vendor's Informix ADO.NET driver (IBM.Data.Informix): its provider factory (invariant
// name "IBM.Data.Informix" in system.data/DbProviderFactories), IfxConnection and IfxParameter. They work as the
// DB2 driver stand-in does, on the same PostgreSQL server, which answers here as an Informix IDS server: its version
// comes from the setting IFXSTANDIN_VERSION (default 11.70), and on first use of a database it creates there the
// Informix system catalog views (owner informix) from informix.sql, which ships inside this assembly.
using System.Data.Common;
using IBM.Data.DB2;

namespace IBM.Data.Informix
{
  public class IfxFactory : DB2Factory
  {
    public static new readonly IfxFactory Instance = new IfxFactory();

    public override DbConnection CreateConnection() => new IfxConnection();
    public override DbParameter CreateParameter() => new IfxParameter();
  }

  public class IfxConnection : DB2Connection
  {
    public IfxConnection() { }
    public IfxConnection(string connectionString) : base(connectionString) { }

    public override string ServerType => "IDS/UNIX64";

    // The release from the setting IFXSTANDIN_VERSION (vv.rr[.mmmm]), in the driver's form vv.rr.mmmm.
    public override string ServerVersion
    {
      get
      {
        string v = Setting("IFXSTANDIN_VERSION", "11.70");
        return v.Split('.').Length < 3 ? v + ".0000" : v;
      }
    }

    public override void Open()
    {
      base.Open();
      CreateCatalog(typeof(IfxConnection), "informix.sql", "informix.systables");
    }
  }

  public class IfxParameter : DB2Parameter
  {
    public DB2Type IfxType => DB2Type;
  }
}
