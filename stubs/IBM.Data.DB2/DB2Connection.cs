// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): DB2Connection. It hands the work to an Npgsql
// connection to a PostgreSQL server and answers as a DB2 for Linux/Unix/Windows server. The driver's connection
// string (Server=host:port;Database=db;UID=u;PWD=p) is mapped to Npgsql's; NewPWD=n changes the login's password on
// open. On first use of a database it creates there the SYSCAT catalog views from syscat.sql, which ships inside this
// assembly. A refused login or an unreachable server raises DB2Exception with the server's error.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;
using Npgsql;

namespace IBM.Data.DB2
{
  public enum DB2ServerFeatures
  {
    None, BigTimestampWithTimeZones, DecFloatDataType, BigIntAndBigSerialDataTypes, BinaryDataType, XMLDataType,
    DebuggerSessionManager, DebugDisable
  }

  public class DB2Connection : DbConnection
  {
    // The driver's parsed connection-string keywords; the tools read these two directly.
    internal class ConnSettings { internal string _kwSchemaList, _kwDBName; }

    internal ConnSettings _connSettings = new ConnSettings();
    internal readonly NpgsqlConnection pg = new NpgsqlConnection();
    string connectionString = "";
    string password, newPassword;
    static readonly HashSet<string> catalogued = new HashSet<string>();

    public DB2Connection() { }
    public DB2Connection(string connectionString) { ConnectionString = connectionString; }

    // A stand-in setting: the program's appSettings entry, else the environment variable of that name.
    protected internal static string Setting(string name, string dflt) =>
      ConfigurationManager.AppSettings[name] ?? Environment.GetEnvironmentVariable(name) ?? dflt;

    static string Get(DbConnectionStringBuilder kw, params string[] keys)
    {
      foreach (string k in keys)
        if (kw.TryGetValue(k, out object v)) return v.ToString();
      return null;
    }

    // Server=host[:port] (port 50000 when none), Database folded to upper case as DB2 names are, UID folded to lower
    // case as PostgreSQL's logins are, PWD, NewPWD; SchemaList and DBName are kept for the tools' filters.
    public override string ConnectionString
    {
      get => connectionString;
      set
      {
        connectionString = value ?? "";
        var kw = new DbConnectionStringBuilder { ConnectionString = connectionString };
        string[] server = (Get(kw, "Server") ?? "localhost:50000").Split(':');
        var b = new NpgsqlConnectionStringBuilder
        {
          Host = server[0],
          Port = server.Length > 1 ? int.Parse(server[1]) : 50000,
          Database = Get(kw, "Database")?.ToUpperInvariant(),
          Username = Get(kw, "UID", "User ID", "userID")?.ToLowerInvariant(),
          Password = Get(kw, "PWD", "Password"),
          Enlist = false
        };
        password = b.Password;
        newPassword = Get(kw, "NewPWD");
        _connSettings = new ConnSettings { _kwSchemaList = Get(kw, "SchemaList"), _kwDBName = Get(kw, "DBName") };
        pg.ConnectionString = b.ConnectionString;
      }
    }

    public override string Database => pg.Database;
    public override string DataSource => pg.Host + ":" + pg.Port;
    public override ConnectionState State => pg.State;

    public virtual string ServerType => "DB2/LINUXX8664";

    // The release from the setting DB2STANDIN_VERSION (vv.rr[.mmmm]), in the driver's form vv.rr.mmmm.
    public override string ServerVersion
    {
      get
      {
        string v = Setting("DB2STANDIN_VERSION", "09.07");
        return v.Split('.').Length < 3 ? v + ".0000" : v;
      }
    }

    // Of the features asked about, a DB2 LUW 9.7 server has DECFLOAT, BIGINT, BINARY and XML.
    public bool ServerSupports(DB2ServerFeatures feature) =>
      feature >= DB2ServerFeatures.DecFloatDataType && feature <= DB2ServerFeatures.XMLDataType;

    // A login the server refuses gives SQL30082N, a server that can't be reached SQL30081N. With NewPWD the login's
    // password is then set to it (the value quoted by the server) and the pool of the old string is cleared.
    public override void Open()
    {
      try
      {
        pg.Open();
      }
      catch (NpgsqlException e) when (e is PostgresException p ? p.SqlState.StartsWith("28") : e.InnerException == null && string.IsNullOrEmpty(password))
      {
        throw new DB2Exception(new DB2Error(-30082, "08001", "SQL30082N  Security processing failed with reason \"" + (string.IsNullOrEmpty(password)
          ? "3\" (\"PASSWORD MISSING\")" : "24\" (\"USERNAME AND/OR PASSWORD INVALID\")") + ".  SQLSTATE=08001"), e);
      }
      catch (NpgsqlException e) when (e.InnerException is SocketException || e.InnerException is IOException || e.InnerException is TimeoutException)
      {
        throw new DB2Exception(new DB2Error(-30081, "08001", "SQL30081N  A communication error has been detected. Communication protocol being used: \"TCP/IP\". "
          + "Location where the error was detected: \"" + DataSource + "\". Communication function detecting the error: \"connect\". "
          + "Protocol specific error code(s): \"" + e.InnerException.Message + "\".  SQLSTATE=08001"), e);
      }
      if (newPassword != null)
      {
        using (var quote = new NpgsqlCommand("SELECT format('ALTER ROLE %I PASSWORD %L', current_user, @p)", pg))
        {
          quote.Parameters.AddWithValue("p", newPassword);
          using (var alter = new NpgsqlCommand((string)quote.ExecuteScalar(), pg))
            alter.ExecuteNonQuery();
        }
        NpgsqlConnection.ClearPool(pg);
      }
      CreateCatalog(typeof(DB2Connection), "syscat.sql", "syscat.tables");
    }

    // Creates in the open database the catalog views of a SQL file shipped in the assembly of the given type, unless
    // the view named is there already (looked at once a database).
    protected void CreateCatalog(Type shippedWith, string file, string view)
    {
      string key = DataSource + "/" + pg.Database + "/" + file;
      lock (catalogued)
      {
        if (catalogued.Contains(key)) return;
        using (var check = new NpgsqlCommand("SELECT to_regclass(@view) IS NULL", pg))
        {
          check.Parameters.AddWithValue("view", view);
          if ((bool)check.ExecuteScalar())
            using (var sql = new StreamReader(shippedWith.Assembly.GetManifestResourceStream(file)))
            using (var create = new NpgsqlCommand(sql.ReadToEnd(), pg))
              create.ExecuteNonQuery();
        }
        catalogued.Add(key);
      }
    }

    public override void Close() => pg.Close();
    public override void ChangeDatabase(string databaseName) => pg.ChangeDatabase(databaseName);
    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => pg.BeginTransaction(isolationLevel);
    public new DB2Command CreateCommand() => new DB2Command { Connection = this };
    protected override DbCommand CreateDbCommand() => CreateCommand();

    protected override void Dispose(bool disposing)
    {
      if (disposing) pg.Dispose();
      base.Dispose(disposing);
    }
  }
}
