/*
 * Gates trace records for this package and forwards them to the DB2 client trace facility.
 * initVsai_CheckDB2Trace reads whether DB2 tracing is on and stores the answer in
 * IsVsaiDb2TraceOn. Every entry, exit and data wrapper checks that flag before doing any work, so
 * it must run before any record can be written. Each wrapper turns the caller's function code into
 * a 32-bit id through GetExtendedDB2Trace. The pdApi* and pdFnc* families differ only in the value
 * placed in the exit field, and the int-based Fnc* wrappers at the end convert their arguments and
 * delegate to the pdFnc* family.
 */
namespace IBM.Data.Tools.Utilities.Common {
  public class VsaiDB2Trace 
  {
    /// <summary>
    /// These are the fixed field values that GetExtendedDB2Trace packs. Both families put c in the
    /// category field and d in the entry field. The exit field gets cs for pdApi* ids and cr for
    /// pdFnc* ids. d is also the value handed to DB2Trace.IsTraceOn.
    /// </summary>
    static uint cr = 2, cs = 3, c = 3, d = 192;  
    /// <summary>
    /// These type codes go in the t argument that pairs with each s and d value, and the wrappers
    /// in this class use PD_TYPE_UINT, PD_TYPE_BOOL and PD_TYPE_STRING themselves. They are mutable
    /// static fields, so changing one alters every later record that uses it.
    /// </summary>
    public static uint PD_TYPE_PTR = 1, PD_TYPE_UINT = 3, PD_TYPE_HEXDUMP = 4, PD_TYPE_STRING = 6, PD_TYPE_SINT = 13, PD_TYPE_BOOL = 34, PD_TYPE_DECIMAL = 35;

    /// <summary>
    /// Starts false, so every wrapper does nothing until initVsai_CheckDB2Trace sets it. This class
    /// writes it only there, so it reflects the DB2 trace state at the last call.
    /// </summary>
    public static bool IsVsaiDb2TraceOn = false;

    /// <summary>
    /// Trace function ids of the package's own code paths, after those of VSAITraceID.
    /// </summary>
    public static class Traceinifiles
    {
      /// <summary>
      /// Declared as int so they can be passed straight to the int-based Fnc* wrappers at the end
      /// of this class.
      /// </summary>
      public const int VSPackage_SCInt_Common = 867, VSPackage_provider = 868;
    }

    /// <summary>
    /// Asks the DB2 trace layer to check its settings first, and only then queries whether tracing
    /// is on for d and caches the answer.
    /// </summary>
    public static void initVsai_CheckDB2Trace()
    {
      IBM.Data.DB2.DB2Trace.VSAI_CheckDB2Trace();
      VsaiDB2Trace.IsVsaiDb2TraceOn = IBM.Data.DB2.DB2Trace.IsTraceOn(VsaiDB2Trace.d);
    }

    public static bool IsVsaiTraceOn()
    {
      return VsaiDB2Trace.IsVsaiDb2TraceOn;
    }

    /// <summary>
    /// Packs four fields into one id by shifting and ORing: FncCode in bits 0-15, Exit from bit 16,
    /// Entry from bit 19 and Category from bit 27. Nothing masks the inputs, so a FncCode of 65536
    /// or more, an Exit above 7 or an Entry above 255 sets bits of the next field up. Example with
    /// the pdApi* values and FncCode 867: 3&lt;&lt;27 = 0x18000000, 192&lt;&lt;19 = 0x06000000 and
    /// 3&lt;&lt;16 = 0x30000, which gives 0x1E030363.
    /// </summary>
    internal static uint GetExtendedDB2Trace(uint Category, uint Entry, uint Exit, uint FncCode)
    {
      return FncCode | (Exit << 16) | (Entry << 19) | (Category << 27);
    }

    internal static uint GetExtendedDB2TraceApi(uint FncCode)
    {
      return GetExtendedDB2Trace(VsaiDB2Trace.c, VsaiDB2Trace.d, VsaiDB2Trace.cs, FncCode);
    }

    /// <summary>
    /// Same as GetExtendedDB2TraceApi except that cr fills the exit field, so FncCode 867 gives
    /// 0x1E020363 instead of 0x1E030363.
    /// </summary>
    internal static uint GetExtendedDB2TraceFnc(uint FncCode)
    {
      return GetExtendedDB2Trace(VsaiDB2Trace.c, VsaiDB2Trace.d, VsaiDB2Trace.cr, FncCode);
    }

    /// <summary>
    /// This is the internal counterpart of pdFncEntry for pdApi* ids. The flag check comes before
    /// the id is built, so nothing reaches DB2Trace while tracing is off.
    /// </summary>
    internal static void PDEntry(uint fnc)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc));
    }

    /// <summary>
    /// The numbered suffix is the count of (t, s, d) triples forwarded unchanged to the matching
    /// DB2Trace.PDEntryN. Because d is object, value-type data is boxed at the call site even when
    /// tracing is off.
    /// </summary>
    public static void pdApiEntry1(uint fnc, uint t1, int s1, object d1)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry1(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), t1, s1, d1);
    }

    public static void pdApiEntry2(uint fnc, uint t1, int s1, object d1, uint t2, int s2, object d2)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry2(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), t1, s1, d1, t2, s2, d2);
    }

    public static void pdApiEntry3(uint fnc, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry3(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), t1, s1, d1, t2, s2, d2, t3, s3, d3);
    }

    public static void pdApiEntry4(uint fnc, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3, uint t4, int s4, object d4)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry4(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), t1, s1, d1, t2, s2, d2, t3, s3, d3, t4, s4, d4);
    }

    public static void pdApiEntry5(uint fnc, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3,
                                   uint t4, int s4, object d4, uint t5, int s5, object d5)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry5(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), t1, s1, d1, t2, s2, d2, t3, s3, d3, t4, s4, d4, t5, s5, d5);
    }

    /// <summary>
    /// This family has no six-item variant, so seven triples go straight to PDEntry7.
    /// </summary>
    public static void pdApiEntry7(uint fnc, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3,
                                   uint t4, int s4, object d4, uint t5, int s5, object d5,
                                   uint t6, int s6, object d6, uint t7, int s7, object d7)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry7(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), t1, s1, d1, t2, s2, d2, t3, s3, d3, t4, s4, d4, t5, s5, d5, t6, s6, d6, t7, s7, d7);
    }

    /// <summary>
    /// Writes an exit record with return code 0, and l1 is always passed as zero.
    /// </summary>
    public static void pdApiExit(uint fnc)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), 0, l1);
      }
    }

    /// <summary>
    /// Like pdApiExit, but it carries the caller's rc instead of 0.
    /// </summary>
    public static void pdApiExitRC(uint fnc, int rc)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), rc, l1);
      }
    }

    /// <summary>
    /// Exit records with data take rc first, then the fixed zero l1, then the triples, in the order
    /// DB2Trace.PDExitN receives them.
    /// </summary>
    public static void pdApiExit1(uint fnc, int rc, uint t1, int s1, object d1)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit1(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), rc, l1, t1, s1, d1);
      }
    }

    public static void pdApiExit2(uint fnc, int rc, uint t1, int s1, object d1, uint t2, int s2, object d2)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit2(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), rc, l1, t1, s1, d1, t2, s2, d2);
      }
    }

    public static void pdApiExit3(uint fnc, int rc, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;

        IBM.Data.DB2.DB2Trace.PDExit3(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), rc, l1, t1, s1, d1, t2, s2, d2, t3, s3, d3);
      }
    }

    /// <summary>
    /// probe marks a point inside the traced function. It is passed straight through and is not
    /// part of the packed id.
    /// </summary>
    public static void pdApiData1(uint fnc, uint probe, uint t1, int s1, object d1)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData1(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), probe, t1, s1, d1);
    }

    public static void pdApiData2(uint fnc, uint probe, uint t1, int s1, object d1, uint t2, int s2, object d2)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData2(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), probe, t1, s1, d1, t2, s2, d2);
    }

    public static void pdApiData3(uint fnc, uint probe, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData3(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), probe, t1, s1, d1, t2, s2, d2, t3, s3, d3);
    }

    public static void pdApiData4(uint fnc, uint probe, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3, uint t4, int s4, object d4)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData4(VsaiDB2Trace.GetExtendedDB2TraceApi(fnc), probe, t1, s1, d1, t2, s2, d2, t3, s3, d3, t4, s4, d4);
    }

    /// <summary>
    /// The pdFnc* wrappers mirror the pdApi* ones but build their ids through
    /// GetExtendedDB2TraceFnc.
    /// </summary>
    public static void pdFncEntry(uint fnc)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc));
    }

    public static void pdFncEntry1(uint fnc, uint t1, int s1, object oData1)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry1(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), t1, s1, oData1);
    }

    public static void pdFncEntry2(uint fnc, uint t1, int s1, object oData1, uint t2, int s2, object oData2)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry2(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), t1, s1, oData1, t2, s2, oData2);
    }

    public static void pdFncEntry3(uint fnc, uint t1, int s1, object oData1, uint t2, int s2, object oData2, uint t3, int s3, object oData3)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry3(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), t1, s1, oData1, t2, s2, oData2, t3, s3, oData3);
    }

    public static void pdFncEntry4(uint fnc, uint t1, int s1, object oData1, uint t2, int s2, object oData2, uint t3, int s3, object oData3, uint t4, int s4, object oData4)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry4(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), t1, s1, oData1, t2, s2, oData2, t3, s3, oData3, t4, s4, oData4);
    }

    public static void pdFncEntry5(uint fnc, uint t1, int s1, object oData1, uint t2, int s2, object oData2, uint t3, int s3, object oData3, uint t4, int s4, object oData4, uint t5, int s5, object oData5)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDEntry5(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), t1, s1, oData1, t2, s2, oData2, t3, s3, oData3, t4, s4, oData4, t5, s5, oData5);
    }

    /// <summary>
    /// Writes an exit record with return code 0 and zero l1, as pdApiExit does, but uses the pdFnc*
    /// id.
    /// </summary>
    public static void pdFncExit(uint fnc)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), 0, l1);
      }
    }

    public static void pdFncExitRC(uint fnc, int rc)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), rc, l1);
      }
    }

    public static void pdFncExit1(uint fnc, int rc, uint t1, int s1, object d1)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit1(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), rc, l1, t1, s1, d1);
      }
    }

    public static void pdFncExit2(uint fnc, int rc, uint t1, int s1, object d1, uint t2, int s2, object d2)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
      {
        ulong l1 = 0;
        IBM.Data.DB2.DB2Trace.PDExit2(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), rc, l1, t1, s1, d1, t2, s2, d2);
      }
    }

    /// <summary>
    /// Routes through PDData1 with the literal string PROBE ONLY as a PD_TYPE_STRING item with s of
    /// 0. As a result, a bare probe still produces a one-item data record.
    /// </summary>
    public static void pdFncData(uint fnc, uint probe)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData1(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), probe, VsaiDB2Trace.PD_TYPE_STRING, 0, "PROBE ONLY");
    }

    public static void pdFncData1(uint fnc, uint probe, uint t1, int s1, object d1)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData1(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), probe, t1, s1, d1);
    }

    public static void pdFncData2(uint fnc, uint probe, uint t1, int s1, object d1, uint t2, int s2, object d2)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData2(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), probe, t1, s1, d1, t2, s2, d2);
    }

    public static void pdFncData3(uint fnc, uint probe, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData3(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), probe, t1, s1, d1, t2, s2, d2, t3, s3, d3);
    }

    public static void pdFncData4(uint fnc, uint probe, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3, uint t4, int s4, object d4)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData4(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), probe, t1, s1, d1, t2, s2, d2, t3, s3, d3, t4, s4, d4);
    }

    public static void pdFncData5(uint fnc, uint probe, uint t1, int s1, object d1, uint t2, int s2, object d2, uint t3, int s3, object d3, uint t4, int s4, object d4, uint t5, int s5, object d5)
    {
      if (VsaiDB2Trace.IsVsaiDb2TraceOn)
        IBM.Data.DB2.DB2Trace.PDData5(VsaiDB2Trace.GetExtendedDB2TraceFnc(fnc), probe, t1, s1, d1, t2, s2, d2, t3, s3, d3, t4, s4, d4, t5, s5, d5);
    }

    #region Common Code entries
    /// <summary>
    /// The Fnc* wrappers accept int and convert with Convert.ToUInt32. A negative function or probe
    /// value makes Convert throw OverflowException, and this happens even when tracing is
    /// off, because conversion runs before the on check.
    /// </summary>
    public static void FncEntry(int uiTraceFunction)
    {
      // Example: FncEntry(867) becomes pdFncEntry(867u), and with tracing on PDEntry receives
      // 0x1E020363.
      pdFncEntry(System.Convert.ToUInt32(uiTraceFunction));
    }

    public static void FncData(int uiTraceFunction, int uiProbe)
    {
      pdFncData(System.Convert.ToUInt32(uiTraceFunction), System.Convert.ToUInt32(uiProbe));
    }

    public static void FncData(int uiTraceFunction, int uiProbe, int uiData)
    {
      // Unlike the function and probe, the data value is reinterpreted with unchecked, so -1 is
      // recorded as 4294967295 instead of throwing.
      pdFncData1(System.Convert.ToUInt32(uiTraceFunction), System.Convert.ToUInt32(uiProbe), VsaiDB2Trace.PD_TYPE_UINT, 0, unchecked((uint)uiData));
    }

    public static void FncData(int uiTraceFunction, int uiProbe, bool bData)
    {
      // Convert.ToBoolean on a bool returns the same value, which is boxed into the object slot
      // and tagged PD_TYPE_BOOL.
      pdFncData1(System.Convert.ToUInt32(uiTraceFunction), System.Convert.ToUInt32(uiProbe), VsaiDB2Trace.PD_TYPE_BOOL, 0, System.Convert.ToBoolean(bData));
    }

    public static void FncData(int uiTraceFunction, int uiProbe, string szData)
    {
      // Convert.ToString on a string returns it unchanged, so a null szData is forwarded as null
      // with the PD_TYPE_STRING tag.
      pdFncData1(System.Convert.ToUInt32(uiTraceFunction), System.Convert.ToUInt32(uiProbe), VsaiDB2Trace.PD_TYPE_STRING, 0, System.Convert.ToString(szData));
    }

    public static void FncRetcode(int uiTraceFunction)
    {
      // Records an exit with return code 0; the two-argument overload reports a caller-supplied
      // code instead.
      pdFncExit(System.Convert.ToUInt32(uiTraceFunction));
    }

    public static void FncRetcode(int uiTraceFunction, int uiRc)
    {
      // Convert.ToInt32 of an int cannot fail, so here only a negative uiTraceFunction throws.
      pdFncExitRC(System.Convert.ToUInt32(uiTraceFunction), System.Convert.ToInt32(uiRc));
    }
    #endregion
  }
} 
