/*
 * Turns identifier parts into strings for the designer, with special handling for the "Procedure"
 * type and quoting done by a formatter chosen per connection. The constructor records whether the
 * connection's invariant name is "IBM.Data.Informix", and FormatPart uses that flag to pick the
 * formatter. BuildString keeps the schema and name from the last three-part procedure in static
 * fields of ProviderCommon. It reuses them when a later two-part call names that procedure, and it
 * saves every result in a static field that getfinalStr returns. Other types go to the base class.
 */
using System;
using Microsoft.VisualStudio.Data.AdoDotNet;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
  public sealed class DB2ObjectIdentifierConverter : AdoDotNetObjectIdentifierConverter
  {
    /// <summary>
    /// Set once in the constructor and only read by FormatPart afterwards.
    /// </summary>
    private bool is_informix = false;
    /// <summary>
    /// Shared by all instances and holds the last string any of them built; it stays empty until
    /// BuildString first runs.
    /// </summary>
    private static string finalStr = "";
    
    public DB2ObjectIdentifierConverter(Microsoft.VisualStudio.Data.DataConnection connection) : base(connection)
    {
      // Any failure, such as connection support that is not a VSConnectionSupport, leaves the flag
      // false.
      try
      {
        VSConnectionSupport cs = connection.ConnectionSupport as VSConnectionSupport;
        this.is_informix = cs.InvariantName.Equals("IBM.Data.Informix");
      }
      catch
      {
        this.is_informix=false;
      }
    }
    public static string getfinalStr()
    {
      return finalStr;  
    }
    protected override string BuildString(string typeName, string[] identifierParts, bool forDisplay)
    {
      string retVal = null;

      // For display, only the second part is shown. With three parts, schema and name are
      // remembered and joined: {"S","P","X"} stores S and P and returns "S.P".
      if (typeName.Equals("Procedure"))
      {
        if (forDisplay)
        {
          retVal = identifierParts[1];
        }
        else if (identifierParts.Length == 3)
        {
          ProviderCommon.SchemaNameHack = identifierParts[0];
          ProviderCommon.SpNameHack = identifierParts[1];
          retVal = identifierParts[0] + "." + identifierParts[1];
        }
        else if ((identifierParts.Length == 2) && (String.Compare(identifierParts[0], identifierParts[1], true) == 0))
        {
          if (identifierParts[0].Equals(ProviderCommon.SchemaNameHack))
            retVal = ProviderCommon.SchemaNameHack + "." + ProviderCommon.SpNameHack;
          else if (identifierParts[0].Equals(ProviderCommon.SpNameHack))
            retVal = ProviderCommon.SchemaNameHack + "." + ProviderCommon.SpNameHack;
          else
            retVal = identifierParts[0];
        }
        else if (identifierParts.Length == 2)
        {
          // Two different parts: if the first exactly matches the remembered name, the result is
          // the remembered pair; otherwise the parts are joined as given. Any other count returns
          // the first part alone.
          if (String.Compare(identifierParts[0], ProviderCommon.SpNameHack, false) == 0)
            retVal = ProviderCommon.SchemaNameHack +
               "." + ProviderCommon.SpNameHack;
          else
            retVal =
             identifierParts[0] + "." + identifierParts[1];
        }
        else
          retVal = identifierParts[0];
      }
      else
      {
        retVal = base.BuildString(typeName, identifierParts, forDisplay);
      }
      finalStr = retVal;
      return retVal;
    }
    protected override string FormatPart(string typeName, object identifierPart, bool withQuotes)
    {
      string retVal = string.Empty;
      try
      {
        if (identifierPart != null)
        {
          // Quoted output comes from SQLIdentifierFormatter, and unquoted output from the base
          // class. A null part yields an empty string.
          if (withQuotes)
          {
            if (this.is_informix == true) //Call for Informix DB
              retVal = SQLIdentifierFormatter.FormatModelIdentifierIDS(identifierPart.ToString());
            else
              retVal = SQLIdentifierFormatter.FormatModelIdentifier(identifierPart.ToString());
          }
          else
            retVal = base.FormatPart(typeName, identifierPart, withQuotes);
        }
      }
      catch (Exception e)
      {
        throw e;
      }
      return retVal;
    }
    protected override string[] SplitIntoParts(string typeName, string identifier)
    {
        
      return base.SplitIntoParts(typeName, identifier);
    }

    #region IDataObjectIdentifierConverter Members

    /// <summary>
    /// Declared with new rather than override, so this runs only when the call is made through this
    /// class's type.
    /// </summary>
    public new string ConvertToString(string typeName, object[] identifier, Microsoft.VisualStudio.Data.DataObjectIdentifierFormat format)
    {
      string retVal = null;
      try
      {
          retVal = base.ConvertToString(typeName, identifier, format);
      }
      catch (Exception e)
      {
        throw e;
      }
      return retVal;
    }
		protected override object UnformatPart(string typeName, string identifierPart)
		{
			return base.UnformatPart(typeName, identifierPart);
		}
    #endregion
  }
}
