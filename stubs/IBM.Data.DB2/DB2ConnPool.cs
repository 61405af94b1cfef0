// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): DB2ConnPool's database create and drop, done
// on the server. The stand-in keeps no node or alias directory: the database is made on (dropped from) the first
// server of the setting DB2STANDIN_SERVERS; its name is folded to upper case, as DB2 database names are.
using Npgsql;

namespace IBM.Data.DB2
{
  public static class DB2ConnPool
  {
    public static void createDB(string dbName, string dbAlias, string nodeName, string userName, string password, string loggingOption) =>
      Run("CREATE DATABASE ", dbName, userName, password);

    public static void dropDB(string dbName, string dbAlias, string nodeName, string userName, string password) =>
      Run("DROP DATABASE ", dbName, userName, password);

    static void Run(string statement, string dbName, string userName, string password)
    {
      string server = DB2Connection.Setting("DB2STANDIN_SERVERS", "127.0.0.1:50000").Split(',', ';', ' ')[0];
      using (NpgsqlConnection c = Server(server, userName, password))
      using (var cmd = new NpgsqlCommand(statement + "\"" + dbName.ToUpperInvariant().Replace("\"", "\"\"") + "\"", c))
        cmd.ExecuteNonQuery();
    }

    // An open connection to the server's maintenance database, with the setting's login (DB2STANDIN_USER,
    // DB2STANDIN_PASSWORD; default db2test) when none is given.
    internal static NpgsqlConnection Server(string hostPort, string user, string password)
    {
      string[] hp = hostPort.Split(':');
      var c = new NpgsqlConnection(new NpgsqlConnectionStringBuilder
      {
        Host = hp[0],
        Port = hp.Length > 1 ? int.Parse(hp[1]) : 50000,
        Database = "postgres",
        Username = string.IsNullOrEmpty(user) ? DB2Connection.Setting("DB2STANDIN_USER", "db2test") : user.ToLowerInvariant(),
        Password = string.IsNullOrEmpty(user) ? DB2Connection.Setting("DB2STANDIN_PASSWORD", "db2test") : password,
        Timeout = 5,
        Enlist = false
      }.ConnectionString);
      c.Open();
      return c;
    }
  }
}
