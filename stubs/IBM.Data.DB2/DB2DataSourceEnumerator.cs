// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): DB2DataSourceEnumerator. It probes each
// host:port of the setting DB2STANDIN_SERVERS (default 127.0.0.1:50000) and lists, per server that answers, its
// databases: one row each with ServerName, ServiceName (the port), DatabaseName, DatabaseAlias and
// DatabaseLocation (LOCAL on this machine, else REMOTE).
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
  public class DB2DataSourceEnumerator : DbDataSourceEnumerator
  {
    public static readonly DB2DataSourceEnumerator Instance = new DB2DataSourceEnumerator();

    public override DataTable GetDataSources()
    {
      DataTable table = NewTable();
      foreach (string server in DB2Connection.Setting("DB2STANDIN_SERVERS", "127.0.0.1:50000").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
      {
        string[] hostPort = server.Split(':');
        Probe(table, hostPort[0], hostPort.Length > 1 ? hostPort[1] : "50000", null, null);
      }
      return table;
    }

    public DataTable GetDataSources(string server, string port, string user, string password)
    {
      DataTable table = NewTable();
      Probe(table, server, port, user, password);
      return table;
    }

    static DataTable NewTable()
    {
      var table = new DataTable();
      foreach (string column in new[] { "ServerName", "ServiceName", "DatabaseName", "DatabaseAlias", "DatabaseLocation" })
        table.Columns.Add(column);
      return table;
    }

    // A server that does not answer (or refuses the login) is left out of the list.
    static void Probe(DataTable table, string host, string port, string user, string password)
    {
      try
      {
        using (NpgsqlConnection c = DB2ConnPool.Server(host + ":" + port, user, password))
        using (var cmd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datallowconn AND NOT datistemplate AND datname <> 'postgres' ORDER BY 1", c))
        using (NpgsqlDataReader r = cmd.ExecuteReader())
        {
          string location = host == "127.0.0.1" || host.Equals("localhost", StringComparison.OrdinalIgnoreCase) ? "LOCAL" : "REMOTE";
          while (r.Read())
            table.Rows.Add(host, port, r.GetString(0), r.GetString(0), location);
        }
      }
      catch (Exception e) when (e is NpgsqlException || e is FormatException || e is TimeoutException)
      {
      }
    }
  }
}
