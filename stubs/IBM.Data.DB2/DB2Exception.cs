// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): the error it raises with the server's message,
// its native error (SQLnnnnnN as -nnnnn) and its SQLSTATE.
using System;
using System.Data.Common;

namespace IBM.Data.DB2
{
  public class DB2Error
  {
    internal DB2Error(int nativeError, string sqlState, string message)
    {
      NativeError = nativeError;
      SQLState = sqlState;
      Message = message;
    }

    public int NativeError { get; }
    public string SQLState { get; }
    public string Message { get; }
  }

  public class DB2Exception : DbException
  {
    internal DB2Exception(DB2Error error, Exception inner) : base(error.Message, inner) { Errors = new[] { error }; }

    public DB2Error[] Errors { get; }
  }
}
