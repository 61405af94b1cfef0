/*
 * Answers data-source property lookups for a design-time data connection, mostly through
 * RetrieveValue. The default constructor registers the catalog-related names with no value, along
 * with fixed identifier quoting and case values. RetrieveValue resolves those catalog names on
 * request: it builds a wrapper connection from the locked provider connection and asks it whether
 * each feature is supported. When no wrapper can be built, the catalog flags fall back to false.
 * Every other property name goes to the base class.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;


namespace IBM.Data.Tools.Provider.Package.Common
{
  public sealed class DB2DataSourceInformation : AdoDotNetDataSourceInformation
  {
    /// <summary>
    /// The first five names get no value here, so their values come from RetrieveValue when asked
    /// for. The rest carry fixed values: identifiers are case sensitive, and the same double-quote
    /// character opens and closes a quoted part.
    /// </summary>
    public DB2DataSourceInformation(Microsoft.VisualStudio.Data.DataConnection connection) : base(connection)
		{
			
			AddProperty( "CatalogSupported");
			AddProperty( "CatalogSupportedInDml");
			AddProperty( "CatalogIsSuffixed");
			AddProperty( "DefaultCatalog");
			AddProperty( "IndexSupported");
			AddProperty( "IdentifierPartsCaseSensitive", true);
			AddProperty( "QuotedIdentifierPartsCaseSensitive", true);
			AddProperty( "IdentifierPartsStorageCase", "M");
			AddProperty( "IdentifierCloseQuote", "\"");
			AddProperty( "IdentifierOpenQuote", "\"");
			AddProperty( "SupportsQuotedIdentifierParts", true);
		}

		/// <summary>
		/// These constructors pass the property names or preset values straight to the base class
		/// and register nothing of their own.
		/// </summary>
		public DB2DataSourceInformation(Microsoft.VisualStudio.Data.DataConnection connection, ICollection propertyNames) : base(connection, propertyNames)
		{
		}

		public DB2DataSourceInformation(Microsoft.VisualStudio.Data.DataConnection connection, IDictionary properties) : base(connection, properties)
		{
		}
    /// <summary>
    /// Returns the base class's information table unchanged, so outside callers can read it.
    /// </summary>
    public DataTable DataSourceInformation
    {
      get
      {
        return base.DataSourceInformation;
      }
    }
    /// <summary>
    /// Resolves one property on each call and builds a fresh wrapper connection each time, before
    /// it even checks which property is wanted.
    /// </summary>
    protected override object RetrieveValue(string propertyName)
    {
      System.Data.Common.DbConnection externalConnection = null;
      // EDM : Capture properties at design-time for the typed dataset to put val in database syntax
      object val ;
      VSConnection vsConn = null;

      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
      VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_DB2DataSourceInformation_RetrieveValue);
      Microsoft.VisualStudio.Data.DataConnection connection = this.Connection;
          if (connection != null)
          {
            try
            {
              // The finally block unlocks the provider object only when the locked object was a
              // DbConnection.
              externalConnection = connection.GetLockedProviderObject(-1) as System.Data.Common.DbConnection;
              if (externalConnection != null)
                vsConn = new VSProviderFactory().CreateProvider(((VSConnectionSupport)this.ConnectionSupport).InvariantName).CreateConnection(externalConnection);
            }
            catch (Exception ex)
            {
              // A failure here is traced and then swallowed, which leaves vsConn null, so the
              // catalog properties below answer false.
              VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, "Could not get VSConnection:" + ex.Message);
              VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_DB2DataSourceInformation_RetrieveValue, '\u0001', ex.Message);
            }
            finally
            {
              if (externalConnection != null)
                connection.UnlockProviderObject();
            }
          }

          // string.Compare without options is case sensitive, so a property name must match
          // exactly to take one of these branches.
          if ( string.Compare(propertyName,"DataSourceName") == 0 )
          {
              val = "DB2/NT";
          }
          else if (string.Compare(propertyName, "CatalogSupported") == 0)
          {
                  if ( vsConn == null) val = false; // FALSE
                      else  val = vsConn.IsFeatureSupported(ProviderFeature.CatalogSupported);

          }
          else if (string.Compare(propertyName, "CatalogSupportedInDml") == 0)
          {
                  if ( vsConn == null ) val = false; // FALSE
                      else  val = vsConn.IsFeatureSupported(ProviderFeature.CatalogSupportedInDml);
          }
          else if ( string.Compare(propertyName, "CatalogIsSuffixed") == 0)
          {
                  if ( vsConn == null ) val = false; // FALSE
                      else val = vsConn.IsFeatureSupported(ProviderFeature.CatalogIsSuffixed);

          }
          else if ( string.Compare(propertyName, "DefaultCatalog") == 0  )
          {
                  // Without a wrapper this answers false. When the feature is supported, the base
                  // class supplies the catalog name; otherwise the answer is an empty string.
                  if ( vsConn == null )  val = false;
                  else if (vsConn.IsFeatureSupported(ProviderFeature.DefaultCatalog)) 
                    val = base.RetrieveValue(propertyName);
                  else val = "";
          }
          else
          {
              val = base.RetrieveValue(propertyName);
          }
          // Only non-null results are written to both trace outputs as "name:value".
          if (val != null)
          {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceError, propertyName + ":" + val.ToString());
            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_DB2DataSourceInformation_RetrieveValue, '\u0002', propertyName + ":" + val.ToString());
          }


      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SEIntegrationCommon).TraceInfo);
      return val;
      
    }
  }
}
