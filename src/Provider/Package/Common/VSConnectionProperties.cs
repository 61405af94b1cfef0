/*
 * Wraps the base connection-properties class so that provider connection strings are tested,
 * checked for completeness, parsed and displayed with special handling of password fields. Parse
 * folds a pending NewPWD entry into the Password field. It then searches the connections saved in
 * the cache model for one that differs only in its password, preferring whichever copy carries a
 * password. Test strips NewPWD before the provider object tests the connection. Three regular
 * expressions, shared by all instances, are built on the first construction and strip pwd,
 * password or ToolsOptions entries from the builder's string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Runtime;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data;
using IBM.Data.Tools.VSCache;

namespace IBM.Data.Tools.Provider.Package.Common
{
  public class VSConnectionProperties : VSConnectionPropertiesBase

  {
    
  /// <summary>
  /// Each pattern is case-insensitive and uses explicit capture: group a is the key with its "=",
  /// group b the value up to the next semicolon, and that semicolon is consumed too. Replacing with
  /// "" turns "Database=X;Pwd=abc;User=u" into "Database=X;User=u".
  /// </summary>
  private const string regexstr = @"(?in:(?<a>\s*pwd\s*=)(?<b>[^;]*);?)";   
  private const string regexstr2 = "(?in:(?<a>\\s*password\\s*=)(?<b>[^;]*);?)";   
  private const string regexstrForToolsOptions = @"(?in:(?<a>\s*ToolsOptions\s*=)(?<b>[^;]*);?)";   
  /// <summary>
  /// Set once the shared regexes exist, so later constructions skip rebuilding them.
  /// </summary>
  private static bool cooked;
  private static Regex encryptedPWDRegex;
  private static Regex encryptedPWDRegex2;
  private static Regex encryptedToolsOptionsRegex;
  internal bool optimized = true;
  public VSConnectionProperties( string providerName )
      : base(providerName)
    {
      InitRegex();
      // Must run before ToDisplayString, which uses the static regexes.
      cookregex();
    }

    public VSConnectionProperties( string providerName , string connectionString )
      : base(providerName , connectionString)
    {
      InitRegex();
      cookregex();
    }

    /// <summary>
    /// The provider object tests the builder's string without its NewPWD entry. A failure whose
    /// text is exactly "Invalid argument" is reported as a missing database name. Except for the
    /// one Informix extension named below, the base test decides whenever the string has no NewPWD
    /// entry. Otherwise the provider object's result stands, and its error text is thrown on
    /// failure.
    /// </summary>
    public override void Test()
    {
      String errtext = null;
      string test = ConnectionStringBuilder.ConnectionString;
      int pwdstart , length2filter;
      bool result;     
      if (test.Contains(";NewPWD"))
      {
        pwdstart = test.IndexOf(";NewPWD");
        // For "Database=D;NewPWD=x;User=u", pwdstart is 10 and the next ";" is at 19, so the 9
        // characters ";NewPWD=x" are removed. When NewPWD is the last entry, IndexOf gives -1, the
        // length is negative, and the string is cut at pwdstart instead.
        length2filter = test.IndexOf(";" , pwdstart + 1) - pwdstart;
        if (length2filter > 0)
        {                
              test = test.Remove(pwdstart , length2filter);
        }
        else
        {
          test = test.Substring(0 , pwdstart);
        }
      }

      result = providerObj.TestConn(test,out errtext);
      if (!result && IBM.Data.Tools.db2vcxml.StringUtils.HasText(errtext) && errtext == "Invalid argument")
          throw (new System.Exception(IBM.Data.Tools.Utilities.Common.CNLS.loadString("DbNameMissing")));

      // Older Informix extensions validate the connection through the helper only.
      if (!providerName.Equals("IBM.Data.Informix") ||
          !IBM.Data.Tools.Extension.Common.ExtensionManager<IBM.Data.Tools.Provider.Common.VSProvider>.GetAssemblyVersionForExtension("IBM.Data.Informix").Equals("3.0.0.2"))
      {
        if (!ConnectionStringBuilder.ConnectionString.Contains(";NewPWD"))
        {
          base.Test();
          return;
        }
      }

      if (result) return;
      throw (new System.Exception(errtext));
    }

    private void cookregex()
    {
      lock (this)
      {
        // Later calls return here, so each static regex is assigned once.
        if (cooked) return;

        encryptedPWDRegex = new Regex(regexstr , 
          RegexOptions.ExplicitCapture);

        encryptedPWDRegex2 = new Regex(regexstr2, 
          RegexOptions.ExplicitCapture);

        encryptedToolsOptionsRegex = new Regex(regexstrForToolsOptions,
          RegexOptions.ExplicitCapture);

        cooked = true;
      }
    }

    private static void InitRegex()
    {
      String vX_DataPath = VSHelperFncs.GetXMLPath();

      String vX_BaseDbName = vX_DataPath + System.IO.Path.DirectorySeparatorChar + "db2vsdvs.xml";
      String vX_OsName     = vX_DataPath + System.IO.Path.DirectorySeparatorChar + "db2vsdos.xml";
    }

    public DbConnectionStringBuilder ConnectionStringBuilder
    {
      get { return base.ConnectionStringBuilder; }
    }

    public bool IsExtensible
    {
      get 
      { 
        return base.IsExtensible; 
      }
    }
    
   
    /// <summary>
    /// Complete means the provider's database property holds a non-empty string. When the provider
    /// supports discovery but not direct database connections, a non-empty Server string is also
    /// required. Any exception from the indexer or provider calls makes the property report
    /// complete.
    /// </summary>
    public override bool IsComplete
    {
      get
      {
        bool isComplete = false;

        try
        {
          if (((Microsoft.VisualStudio.Data.DataConnectionProperties)this)[providerObj.DatabaseProperty] is System.String)
          {
            isComplete = (((Microsoft.VisualStudio.Data.DataConnectionProperties)this)[providerObj.DatabaseProperty] as String).Length > 0;
          }

          if (isComplete &&
              providerObj.IsFeatureSupported(IBM.Data.Tools.Provider.Common.ProviderFeature.Discovery) &&
              !providerObj.DbDirectConnectSupport())
          {
            if (((Microsoft.VisualStudio.Data.DataConnectionProperties)this)["Server"] is System.String)
              isComplete = (((Microsoft.VisualStudio.Data.DataConnectionProperties)this)["Server"] as String).Length > 0;
            else
              isComplete = false;
          }
        }
        catch
        {
          isComplete = true;
        }
        return isComplete;
      }
    }

     /// <summary>
     /// Casts the argument to AdoDotNetConnectionProperties, so other types throw an invalid-cast
     /// exception. DbConnectionStringBuilder.EquivalentTo compares the key/value pairs regardless
     /// of their order.
     /// </summary>
     public bool EquivalentTo(DataConnectionProperties conProps)
    {
      bool eq;

      try
      {
        eq = base.ConnectionStringBuilder.EquivalentTo(((AdoDotNetConnectionProperties)(object)conProps).ConnectionStringBuilder);
      }
      catch
      {
        eq = base.ConnectionStringBuilder.EquivalentTo(((AdoDotNetConnectionProperties)(object)conProps).ConnectionStringBuilder);
      }
      return eq;
    }

    /// <summary>
    /// Delegates to the base class comparison rather than the builder comparison above.
    /// </summary>
    public bool CompareVSConnections(DataConnectionProperties conProps)
    {
      return base.EquivalentTo(conProps); 
    }
    
    public string[] GetBasicProperties()
    {
      return base.GetBasicProperties(); 
    }
    
    public IEnumerator GetEnumerator()
    {
     return base.GetEnumerator(); 
    }

    public override string[] GetSynonyms(string propertyName)
    {
       return base.GetSynonyms(propertyName); 
    }

    /// <summary>
    /// ToolsOptions is matched case-insensitively and treated as sensitive, like a password.
    /// </summary>
    public override bool IsSensitive(string propertyName)
    {
      if (String.Compare("ToolsOptions", propertyName, true) == 0)
      {
        return true;
      }
      return base.IsSensitive(propertyName);
    }

    #region Parse

    public override void Parse(string connectionString)
    {
      // A pending new password ("NewPWD") replaces the password value and is taken out of the string.
      // Afterwards the saved connections are searched for one that differs only in its password.
      string resultConnectionString = "";
      string currentWithoutPwd = "";
      string savedWithoutPwd = "";
      bool newPwdApplied = false;

      try
      {
        IBM.Data.Tools.VSCache.Model model = IBM.Data.Tools.VSCache.Model.createMaster();
        List<string> savedConnections = model.GetAllVSConnectionStrings();

        // The check is case-sensitive. The new password is everything after the NewPWD "=" up to
        // the end of the string. For "Database=D;Password=old;NewPWD=new", withoutNewPwd is
        // "Database=D;Password=old", prePwd is "Database=D;Password=" and postPwd is "", giving
        // "Database=D;Password=new;".
        if (connectionString.Contains("NewPWD"))
        {
          string withoutNewPwd;
          string trimmed = connectionString.Trim();
          int newPwdStart = trimmed.IndexOf(";NewPWD");
          int newPwdEq = trimmed.IndexOf('=', newPwdStart);
          string newPwd = trimmed.Substring(newPwdEq + 1);
          int newPwdEnd = trimmed.IndexOf(";", newPwdStart + 1);

          if (newPwdEnd > 0)
            withoutNewPwd = trimmed.Remove(newPwdStart, newPwdEnd - newPwdStart);
          else
            withoutNewPwd = trimmed.Substring(0, newPwdStart);

          // Without a password field, the new password goes into one added at the end.
          if (!withoutNewPwd.Contains("Password"))
            withoutNewPwd += ";Password=";
          int pwdStart = withoutNewPwd.IndexOf(";Password");
          int pwdEq = withoutNewPwd.IndexOf('=', pwdStart + 1);
          string prePwd = withoutNewPwd.Substring(0, pwdEq + 1);
          int pwdEnd = withoutNewPwd.IndexOf(';', pwdEq + 1);
          string postPwd = pwdEnd < 0 ? "" : withoutNewPwd.Substring(pwdEnd + 1);

          connectionString = prePwd + newPwd + ";" + postPwd;
          newPwdApplied = true;
        }

        // Each saved string gets the same NewPWD folding. newPwdApplied is never reset, so once
        // the current string or any saved string had NewPWD, every later match uses the
        // new-password preference.
        foreach (string saved in savedConnections)
        {
          string candidate = saved;

          if (saved.Contains("NewPWD"))
          {
            string withoutNewPwd;
            string trimmed = saved.Trim();
            int newPwdStart = trimmed.IndexOf(";NewPWD");
            int newPwdEq = trimmed.IndexOf('=', newPwdStart);
            string newPwd = trimmed.Substring(newPwdEq + 1);
            int newPwdEnd = trimmed.IndexOf(";", newPwdStart + 1);

            if (newPwdEnd > 0)
              withoutNewPwd = trimmed.Remove(newPwdStart, newPwdEnd - newPwdStart);
            else
              withoutNewPwd = trimmed.Substring(0, newPwdStart);

            if (!withoutNewPwd.Contains("Password"))
              withoutNewPwd += ";Password=";
            int pwdStart = withoutNewPwd.IndexOf(";Password");
            int pwdEq = withoutNewPwd.IndexOf('=', pwdStart + 1);
            string prePwd = withoutNewPwd.Substring(0, pwdEq + 1);
            int pwdEnd = withoutNewPwd.IndexOf(';', pwdEq + 1);
            string postPwd = pwdEnd < 0 ? "" : withoutNewPwd.Substring(pwdEnd + 1);

            candidate = prePwd + newPwd + ";" + postPwd;
            newPwdApplied = true;
          }

          // The saved connection without its password field.
          bool savedHasPwd = false;
          bool currentHasPwd = false;
          savedWithoutPwd = "";

          // The password field runs from ";Password" (or ";password") up to the next ";", which is
          // kept. For "Database=D;Password=p;User=u", pos is 10 and next is 20, giving
          // "Database=D;User=u". If the field isn't found after the first character, the whole
          // string is compared.
          int pos = candidate.IndexOf(";Password");
          if (pos < 0)
            pos = candidate.IndexOf(";password");

          if (pos > 0)
          {
            int next = candidate.IndexOf(";", pos + 1);
            savedWithoutPwd = candidate.Substring(0, pos);
            savedHasPwd = true;
            if (next > 0)
              savedWithoutPwd += candidate.Substring(next);
          }

          if (savedWithoutPwd.Length == 0)
            savedWithoutPwd = candidate;

          // The current connection without its password field.
          pos = connectionString.IndexOf(";Password");
          if (pos < 0)
            pos = connectionString.IndexOf(";password");

          if (pos > 0)
          {
            int next = connectionString.IndexOf(";", pos + 1);
            currentWithoutPwd = connectionString.Substring(0, pos);
            currentHasPwd = true;
            if (next > 0)
              currentWithoutPwd += connectionString.Substring(next);
          }

          if (currentWithoutPwd.Length == 0)
            currentWithoutPwd = connectionString;

          // After a new password was applied, the current string wins if it holds a password.
          // Otherwise the saved copy with a password is used, so a stored password fills one the
          // user left out. Without a new password, the saved copy is preferred. A match where
          // neither side has a password keeps the search going.
          if (currentWithoutPwd == savedWithoutPwd)
          {
            if (newPwdApplied)
            {
              if (currentHasPwd)
              {
                resultConnectionString = connectionString;
                break;
              }
              if (savedHasPwd)
              {
                resultConnectionString = candidate;
                break;
              }
            }
            else
            {
              if (savedHasPwd)
              {
                resultConnectionString = candidate;
                break;
              }
              if (currentHasPwd)
              {
                resultConnectionString = connectionString;
                break;
              }
            }
          }
        }

        // With no match, the string passes on unchanged apart from any NewPWD folding.
        if (resultConnectionString.Length > 0)
          connectionString = resultConnectionString;
      }
      catch (Exception ex)
      {
        // Exceptions are only traced, so base.Parse still runs on the string as it stood when the
        // error occurred.
        IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(IBM.Data.Tools.Utilities.Common.VSAITraceID.SQLT_VSAI_DB2ConnectionProperties_Parse, 1, ex.Message);
      }

      base.Parse(connectionString);
    }

    #endregion

    /// <summary>
    /// Removes pwd and password entries with both shared regexes, whereas ToFullString returns the
    /// base string untouched.
    /// </summary>
    public override string ToDisplayString()
    {
      return GetConnectionStringWithoutPasswords(); 
    }

    public override string ToFullString()
    {
      return base.ToFullString(); 
    }

    private string GetConnectionStringWithoutPasswords()
    {
      string displayString = ConnectionStringBuilder.ConnectionString;
      displayString = encryptedPWDRegex.Replace(displayString, "");
      displayString = encryptedPWDRegex2.Replace(displayString, "");
      return displayString;
    }

    /// <summary>
    /// Removes every ToolsOptions entry and its trailing semicolon with the shared regex, which
    /// must already have been built by a constructor.
    /// </summary>
    private string GetConnectionStringWithoutToolsOptions()
    {
      string connString = ConnectionStringBuilder.ConnectionString;
      connString = encryptedToolsOptionsRegex.Replace(connString, "");
      return connString;
    }
  }
}
