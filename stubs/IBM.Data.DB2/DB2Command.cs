// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): DB2Command. It runs on an Npgsql command and
// turns the DB2 forms the tools issue into PostgreSQL's: ? parameter markers, CALL of a procedure (a PostgreSQL
// function is called by SELECT * FROM), a stored-procedure command, VALUES expr, CURRENT SCHEMA (in upper case),
// SET CURRENT SCHEMA, CAST to DOUBLE or BLOB, FROM TABLE (udf(...)) and DROP SPECIFIC PROCEDURE/FUNCTION by the
// catalog's specific name (SQL<oid>). All else is passed through. In a transaction a failing statement is rolled
// back alone (savepoint), as on DB2.
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace IBM.Data.DB2
{
  public class DB2Command : DbCommand
  {
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;
    internal readonly NpgsqlCommand pg = new NpgsqlCommand();
    DB2Connection connection;
    bool procedureCall;

    public override string CommandText { get; set; } = "";
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public override int CommandTimeout { get => pg.CommandTimeout; set => pg.CommandTimeout = value; }
    public override UpdateRowSource UpdatedRowSource { get => pg.UpdatedRowSource; set => pg.UpdatedRowSource = value; }
    public override bool DesignTimeVisible { get; set; }

    public new DB2Connection Connection
    {
      get => connection;
      set { connection = value; pg.Connection = value?.pg; }
    }

    protected override DbConnection DbConnection { get => connection; set => Connection = (DB2Connection)value; }
    protected override DbParameterCollection DbParameterCollection => pg.Parameters;
    protected override DbTransaction DbTransaction { get => pg.Transaction; set => pg.Transaction = (NpgsqlTransaction)value; }
    protected override DbParameter CreateDbParameter() => new DB2Parameter();

    public new DB2DataReader ExecuteReader() => (DB2DataReader)ExecuteDbDataReader(CommandBehavior.Default);

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(() => new DB2DataReader(ResultSets(pg.ExecuteReader(behavior), behavior)));

    // In a transaction, the cursors that a CALL of a procedure returns (its refcursor values) are fetched and given as
    // its result sets, as DB2 gives the cursors a procedure leaves open.
    NpgsqlDataReader ResultSets(NpgsqlDataReader reader, CommandBehavior behavior)
    {
      var cursors = Enumerable.Range(0, procedureCall && pg.Transaction != null ? reader.FieldCount : 0)
        .Where(i => reader.GetDataTypeName(i) == "refcursor").ToList();
      if (cursors.Count == 0 || !reader.Read()) return reader;
      string fetch = string.Join("; ", cursors.Where(i => !reader.IsDBNull(i)).Select(i => "FETCH ALL FROM \"" + reader.GetString(i).Replace("\"", "\"\"") + "\""));
      reader.Close();
      return new NpgsqlCommand(fetch, pg.Connection, pg.Transaction).ExecuteReader(behavior);
    }

    public override int ExecuteNonQuery() => Run(pg.ExecuteNonQuery);

    public override object ExecuteScalar() => Run(pg.ExecuteScalar);

    // Inside a transaction a statement runs after a savepoint and, when it fails, is rolled back to it, so the
    // transaction goes on as after DB2's statement-level rollback (PostgreSQL would abort the whole transaction).
    T Run<T>(System.Func<T> execute)
    {
      NpgsqlTransaction tx = pg.Transaction;
      tx?.Save("db2stmt");
      try
      {
        Translate();
        T result = execute();
        if (!(result is DbDataReader)) tx?.Release("db2stmt");
        return result;
      }
      catch
      {
        tx?.Rollback("db2stmt");
        throw;
      }
    }

    public override void Prepare()
    {
      Translate();
      pg.Prepare();
    }

    public override void Cancel() => pg.Cancel();

    void Translate()
    {
      // A value given as text for a parameter of another type is converted to that type, as the DB2 driver does;
      // text that doesn't convert fails the statement. An empty (null) value is sent as NULL.
      foreach (NpgsqlParameter p in pg.Parameters)
      {
        if (p.Value == null) p.Value = System.DBNull.Value;
        System.Type type = System.Type.GetType("System." + (p.DbType == DbType.Date ? "DateTime" : p.DbType.ToString()));
        if (p.Value is string && type != null && type != typeof(string) && typeof(System.IConvertible).IsAssignableFrom(type))
          p.Value = System.Convert.ChangeType(p.Value, type, System.Globalization.CultureInfo.InvariantCulture);
      }
      var markers = pg.Parameters.Where(p => p.Direction != ParameterDirection.ReturnValue).ToList();
      string sql = CommandType == CommandType.StoredProcedure
        ? "CALL " + CommandText + "(" + string.Join(", ", markers.Select(p => "?")) + ")"
        : CommandText;

      // ? markers, outside literals, quoted names and comments, become the parameters' names in order
      // (unnamed ones are named p1, p2...); an output-only parameter is passed as NULL.
      var text = new StringBuilder();
      char quote = '\0';
      int n = 0;
      for (int i = 0; i < sql.Length; i++)
      {
        char c = sql[i];
        if (quote == '\0' && c == '?')
        {
          NpgsqlParameter p = markers[n++];
          if (p.ParameterName.TrimStart('@') == "") p.ParameterName = "p" + n;
          text.Append(p.Direction == ParameterDirection.Output ? "NULL" : "@" + p.ParameterName.TrimStart('@'));
          continue;
        }
        if (quote == '\0' && (c == '\'' || c == '"')) quote = c;
        else if (quote == '\0' && c == '-' && i + 1 < sql.Length && sql[i + 1] == '-') quote = '\n';
        else if (c == quote) quote = '\0';
        text.Append(c);
      }
      sql = text.ToString();

      sql = Regex.Replace(sql, @"^\s*VALUES\s+(?!\()(.*?);?\s*$", "VALUES ($1)", I);
      sql = Regex.Replace(sql, @"^\s*SET\s+CURRENT\s+SCHEMA(\s*=)?", "SET search_path TO", I);
      sql = Regex.Replace(sql, @"\bCURRENT\s+SCHEMA\b", "syscat.db2name(CURRENT_SCHEMA)", I);
      sql = Regex.Replace(sql, @"\bAS\s+DOUBLE\b(?!\s+PRECISION)", "AS FLOAT8", I);
      sql = Regex.Replace(sql, @"\bAS\s+BLOB\b(\s*\([^)]*\))?", "AS BYTEA", I);
      sql = Regex.Replace(sql, @"^\s*DROP\s+SPECIFIC\s+(?:PROCEDURE|FUNCTION)\s+(?:\S+\.)?""?SQL(\d+)""?\s*$",
        "DO $$$$BEGIN EXECUTE 'DROP ROUTINE ' || $1::oid::regprocedure; END$$$$", I);

      // FROM TABLE (udf(...)) AS x: the table function goes in FROM without TABLE and its parentheses.
      Match from = Regex.Match(sql, @"\bFROM\s+TABLE\s*\(", I);
      for (int i = from.Index + from.Length, depth = 1; from.Success && i < sql.Length; i++)
      {
        depth += sql[i] == '(' ? 1 : sql[i] == ')' ? -1 : 0;
        if (depth == 0)
        {
          sql = sql.Substring(0, from.Index) + "FROM " + sql.Substring(from.Index + from.Length, i - from.Index - from.Length) + sql.Substring(i + 1);
          break;
        }
      }

      // CALL of a PostgreSQL function (not a procedure) becomes SELECT * FROM, which returns its rows.
      Match call = Regex.Match(sql, @"^\s*CALL\s+([^\s(]+)\s*(\(.*\))?\s*$", I);
      procedureCall = false;
      if (call.Success)
      {
        using (var isProc = new NpgsqlCommand("SELECT count(*) FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace, " +
          "parse_ident(@name) i WHERE p.prokind = 'p' AND p.proname = i[array_length(i, 1)] AND " +
          "(n.nspname = i[1] OR array_length(i, 1) = 1 AND pg_function_is_visible(p.oid))", pg.Connection, pg.Transaction))
        {
          isProc.Parameters.AddWithValue("name", call.Groups[1].Value);
          procedureCall = (long)isProc.ExecuteScalar() > 0;
          if (!procedureCall)
            sql = "SELECT * FROM " + call.Groups[1].Value + (call.Groups[2].Success ? call.Groups[2].Value : "()");
        }
      }
      pg.CommandText = sql;
    }
  }
}
