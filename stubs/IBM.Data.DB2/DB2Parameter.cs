// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): DB2Parameter, an Npgsql parameter, and the
// DB2Type names the tools use; DB2Type reports the parameter's PostgreSQL type under its DB2 name.
using NpgsqlTypes;

namespace IBM.Data.DB2
{
  public enum DB2Type { VarChar, Binary, VarBinary, LongVarBinary, Decimal, Timestamp, Cursor }

  public class DB2Parameter : Npgsql.NpgsqlParameter
  {
    public int ArrayLength { get; set; }

    public DB2Type DB2Type
    {
      get
      {
        switch (NpgsqlDbType)
        {
          case NpgsqlDbType.Bytea: return DB2Type.VarBinary;
          case NpgsqlDbType.Numeric: return DB2Type.Decimal;
          case NpgsqlDbType.Timestamp: return DB2Type.Timestamp;
          case NpgsqlDbType.Refcursor: return DB2Type.Cursor;
          default: return DB2Type.VarChar;
        }
      }
    }
  }
}
