// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): DB2DataReader, over an Npgsql reader. DB2
// folds unquoted names to upper case where PostgreSQL folds them to lower case, so a result column name with no
// upper-case letter comes back in upper case.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
  public class DB2DataReader : DbDataReader
  {
    readonly NpgsqlDataReader r;

    internal DB2DataReader(NpgsqlDataReader reader) { r = reader; }

    public override string GetName(int i)
    {
      string name = r.GetName(i);
      // A column whose name has no upper-case letter comes back in upper case even when it was
      // quoted, so a quoted lower-case name such as "mycol", which DB2 itself would return as
      // mycol, comes back here as MYCOL.
      return name == name.ToLowerInvariant() ? name.ToUpperInvariant() : name;
    }

    public override DataTable GetSchemaTable()
    {
      DataTable schema = r.GetSchemaTable();
      if (schema != null)
        foreach (DataRow row in schema.Rows)
          row["ColumnName"] = GetName(Convert.ToInt32(row["ColumnOrdinal"]));
      return schema;
    }

    public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    public override object this[int i] => r[i];
    public override object this[string name] => r[name];
    public override int Depth => r.Depth;
    public override int FieldCount => r.FieldCount;
    public override bool HasRows => r.HasRows;
    public override bool IsClosed => r.IsClosed;
    public override int RecordsAffected => r.RecordsAffected;
    public override bool GetBoolean(int i) => r.GetBoolean(i);
    public override byte GetByte(int i) => r.GetByte(i);
    public override long GetBytes(int i, long o, byte[] b, int bo, int n) => r.GetBytes(i, o, b, bo, n);
    public override char GetChar(int i) => r.GetChar(i);
    public override long GetChars(int i, long o, char[] b, int bo, int n) => r.GetChars(i, o, b, bo, n);
    public override string GetDataTypeName(int i) => r.GetDataTypeName(i);
    public override DateTime GetDateTime(int i) => r.GetDateTime(i);
    public override decimal GetDecimal(int i) => r.GetDecimal(i);
    public override double GetDouble(int i) => r.GetDouble(i);
    public override Type GetFieldType(int i) => r.GetFieldType(i);
    public override float GetFloat(int i) => r.GetFloat(i);
    public override Guid GetGuid(int i) => r.GetGuid(i);
    public override short GetInt16(int i) => r.GetInt16(i);
    public override int GetInt32(int i) => r.GetInt32(i);
    public override long GetInt64(int i) => r.GetInt64(i);
    public override int GetOrdinal(string name) => r.GetOrdinal(name);
    public override string GetString(int i) => r.GetString(i);
    public override object GetValue(int i) => r.GetValue(i);
    public override int GetValues(object[] values) => r.GetValues(values);
    public override bool IsDBNull(int i) => r.IsDBNull(i);
    public override bool NextResult() => r.NextResult();
    public override bool Read() => r.Read();
    public override void Close() => r.Close();

    protected override void Dispose(bool disposing)
    {
      if (disposing) r.Dispose();
      base.Dispose(disposing);
    }
  }
}
