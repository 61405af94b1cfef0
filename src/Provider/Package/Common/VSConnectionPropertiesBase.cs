/*
 * Holds connection properties for a named ADO.NET provider, handing parsing, display, synonyms and
 * sensitivity checks to the Visual Studio AdoDotNetConnectionProperties base. It also keeps a
 * VSProvider that VSProviderFactory builds for the same name. Two XPathDocument slots hold
 * data-view and data-object XML that callers assign. EquivalentTo first asks VSServiceProvider for
 * a filter cached under the GUID taken from the other connection's full string, and it compares
 * the connection string builders only when that lookup succeeds.
 */
using System.Collections;
using System.Data.Common;
using System.Xml.XPath;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
  /// <summary>
  /// VSConnectionPropertiesBase Used for IBM.Data.DB2.
  /// </summary>
  public class VSConnectionPropertiesBase : AdoDotNetConnectionProperties
  {
    /// <summary>
    /// These slots are exposed through XMLDataView and XMLDataObject; nothing in this class fills
    /// them, so they stay null until a caller sets them.
    /// </summary>
    private XPathDocument m_xmlDataView;
    private XPathDocument m_xmlDataObject;

    /// <summary>
    /// This is the provider name passed to the constructor, kept alongside the VSProvider that the
    /// factory built from it.
    /// </summary>
    internal string providerName;
    internal VSProvider providerObj;

    public VSConnectionPropertiesBase(string providerName)
      : base(providerName)
    {
      this.providerName = providerName;
      this.providerObj = new VSProviderFactory().CreateProvider(this.providerName);
    }

    /// <summary>
    /// This constructor matches the other one, but it also passes the initial connection string to
    /// the base.
    /// </summary>
    public VSConnectionPropertiesBase(string providerName, string connectionString)
      : base(providerName, connectionString)
    {
      this.providerName = providerName;
      this.providerObj = new VSProviderFactory().CreateProvider(this.providerName);
    }

    public XPathDocument XMLDataView
    {
      get { return m_xmlDataView; }
      set { m_xmlDataView = value; }
    }

    public XPathDocument XMLDataObject
    {
      get { return m_xmlDataObject; }
      set { m_xmlDataObject = value; }
    }

    /// <summary>
    /// This property republishes the base class's builder through a public member of this type.
    /// </summary>
    public DbConnectionStringBuilder ConnectionStringBuilder
    {
      get
      {
        return base.ConnectionStringBuilder;
      }
    }

    public bool IsExtensible
    {
      get { return base.IsExtensible; }
    }

    /// <summary>
    /// Connections count as equivalent only when the filter lookup of the package succeeds for the
    /// other connection's full string. Otherwise the result is false without comparing any properties.
    /// </summary>
    public override bool EquivalentTo(DataConnectionProperties conProps)
    {
      bool EqProps = false;
      FilterInfo filterInfo = null;

      // filterInfo is filled from the cache entry of the other connection and is only read inside this branch.
      if (VSServiceProvider.getFilterForConnection(VSProviderUtil.GetConnGuidFromConnStr(conProps.ToFullString()), out filterInfo))
      {
        // Whether or not the modify-mode connection string matches, the result comes from
        // comparing the two connection string builders.
        if (filterInfo != null &&
            ProviderCommon.AddConnfilterOptions != null &&
            (ProviderCommon.AddConnfilterOptions.BIsModify &&
               string.Compare(ProviderCommon.AddConnfilterOptions.ConnStr, conProps.ToFullString(), true) == 0))
        {
          // conProps must be an AdoDotNetConnectionProperties; any other DataConnectionProperties
          // makes this cast throw InvalidCastException.
          EqProps = base.ConnectionStringBuilder.EquivalentTo(((AdoDotNetConnectionProperties)conProps).ConnectionStringBuilder);
        }
        else
        {
          EqProps = base.ConnectionStringBuilder.EquivalentTo(((AdoDotNetConnectionProperties)conProps).ConnectionStringBuilder);
        }
      }

      return EqProps;
    }

    /// <summary>
    /// These overrides only forward to the base, so the base keeps its behaviour for property
    /// lists, synonyms, sensitivity, parsing and string output.
    /// </summary>
    public override string[] GetBasicProperties()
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

    public override bool IsSensitive(string propertyName)
    {
      return base.IsSensitive(propertyName);
    }

    public override void Parse(string connectionString)
    {
      base.Parse(connectionString);
    }

    public override string ToDisplayString()
    {
      return base.ToDisplayString();
    }

    public override string ToFullString()
    {
      return base.ToFullString();
    }
  }
}
