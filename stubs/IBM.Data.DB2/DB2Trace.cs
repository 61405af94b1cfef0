// Stands in for the database vendor's ADO.NET driver (IBM.Data.DB2): DB2Trace, the client trace. When the setting
// DB2STANDIN_TRACE names a file (read by VSAI_CheckDB2Trace), each record is appended to it as one line: time,
// function code, kind (entry, exit with return code, data with probe) and the data items; else it does nothing.
using System;
using System.IO;

namespace IBM.Data.DB2
{
  public static class DB2Trace
  {
    static string file;

    public static void VSAI_CheckDB2Trace() => file = DB2Connection.Setting("DB2STANDIN_TRACE", null);
    public static bool IsTraceOn(uint component) => file != null;

    static void Write(uint fnc, string kind, object[] data)
    {
      if (file == null) return;
      lock (typeof(DB2Trace))
        File.AppendAllText(file, DateTime.Now.ToString("o") + " " + fnc.ToString("X8") + " " + kind + " " + string.Join(" ", data) + Environment.NewLine);
    }

    public static void PDEntry(uint fnc) => Write(fnc, "entry", new object[0]);
    public static void PDEntry1(uint fnc, params object[] d) => Write(fnc, "entry", d);
    public static void PDEntry2(uint fnc, params object[] d) => Write(fnc, "entry", d);
    public static void PDEntry3(uint fnc, params object[] d) => Write(fnc, "entry", d);
    public static void PDEntry4(uint fnc, params object[] d) => Write(fnc, "entry", d);
    public static void PDEntry5(uint fnc, params object[] d) => Write(fnc, "entry", d);
    public static void PDEntry7(uint fnc, params object[] d) => Write(fnc, "entry", d);
    public static void PDExit(uint fnc, int rc, ulong l1) => Write(fnc, "exit " + rc, new object[0]);
    public static void PDExit1(uint fnc, int rc, ulong l1, params object[] d) => Write(fnc, "exit " + rc, d);
    public static void PDExit2(uint fnc, int rc, ulong l1, params object[] d) => Write(fnc, "exit " + rc, d);
    public static void PDExit3(uint fnc, int rc, ulong l1, params object[] d) => Write(fnc, "exit " + rc, d);
    public static void PDData1(uint fnc, uint probe, params object[] d) => Write(fnc, "data " + probe, d);
    public static void PDData2(uint fnc, uint probe, params object[] d) => Write(fnc, "data " + probe, d);
    public static void PDData3(uint fnc, uint probe, params object[] d) => Write(fnc, "data " + probe, d);
    public static void PDData4(uint fnc, uint probe, params object[] d) => Write(fnc, "data " + probe, d);
    public static void PDData5(uint fnc, uint probe, params object[] d) => Write(fnc, "data " + probe, d);
  }
}
