/*
 * Holds the model extensions' shared state in two lazily created singletons and loads it from
 * extension metadata. MExtensionBaseManager registers the available extensions once its factory
 * has initialized the metadata, and builds a feature list with each ModelFeature name marked NA.
 * MExtensionDesignFactory feeds MExtensionDesignManager: it records command-ID enums as
 * assembly-qualified type names, splits each extension's XmlDocument into its Types node and its
 * hierarchy, and stores an XPathDocument as the hierarchy. MExtensionDesignManager.GetFeatureList
 * reads those enums, so it must run after LoadCommandIDList.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.ModelExtension.Common
{
  public class MExtensionBaseManager : ExtensionManager<MExtensionBase>
  {
    static MExtensionBaseManager mExtensionBaseManager = null;

    /// <summary>
    /// Creates the shared instance on first call and returns that same one after; the public
    /// constructor still allows separate instances.
    /// </summary>
    public static MExtensionBaseManager GetManager()
    {
      if (mExtensionBaseManager == null)
        mExtensionBaseManager = new MExtensionBaseManager();
      return mExtensionBaseManager;
    }

    public MExtensionBaseManager()
    {
    }

    internal FeatureList<ModelFeature> GetFeatureList()
    {
      FeatureList<ModelFeature> list = this.GetFeatureListForKeys<ModelFeature>();
      // Type.GetType with a namespace-qualified name and no assembly looks only in this assembly
      // and mscorlib, so ModelFeature must be found there.
      string[] names =
        Enum.GetNames(Type.GetType("IBM.Data.Tools.ModelExtension.Common.ModelFeature"));
      foreach (string item in names)
      {
        try
        {
          // A failing Add is swallowed so that the remaining names are still added.
          list.Add(item, SupportEnum.NA);
        }
        catch
        {
        }
      }
      return list;
    }

    #region Extension manager methods

    public bool RegisterExtensions()
    {
      bool result = false;

      MExtensionFactory factory = new MExtensionFactory();
      // Metadata is initialized on a fresh factory before the extensions are registered; the
      // result is whatever base registration reports.
      factory.InitializeMetaData();

      result =  base.RegisterExtensions(ListOfExtensionsAvailable);

      return result;
    }

    public List<MExtensionBase> GetMExtensionBases(string mExtensionName)
    {
      List<MExtensionBase> returnList = base.GetExtensions(mExtensionName);
      return returnList;
    }

    #endregion

  }

#region ModelExtension Design Manager

  public class MExtensionDesignManager
  {
    static MExtensionDesignManager mExtensionDesignManager = null;

    //-- Hierarchy related variables

    /// <summary>
    /// The hierarchy <see cref="System.Xml.XPath.XPathDocument"/> from all registered Extensions
    /// </summary>
    private XPathDocument extensionHierarchyXml = null;

    /// <summary>
    /// The type nodes from all registered Extensions
    /// </summary>
    private List<System.Xml.XmlNode> typesNodes = new List<System.Xml.XmlNode>();

    /// <summary>
    /// The collection of Extension hierarchies from all registered Extensions
    /// </summary>
    private List<System.Xml.XmlDocument> tempHiers = new List<System.Xml.XmlDocument>();

    /// <summary>
    /// The Xml document that uses the hierarchy template
    /// </summary>
    private System.Xml.XmlDocument meHierTemplate = null;


    //-- Command Id list

    /// <summary>
    /// The list of value of command Id enumerations.
    /// </summary>
    private List<string> menuIDList = new List<string>();
    
    /// <summary>
    /// The hash table to store the string value for single command id.
    /// </summary>
    private Dictionary<string, string> menuStringIDList = new Dictionary<string, string>();

    #region Public properties

    public XPathDocument ExtensionHierarchyXml
    {
      get
      {
        return this.extensionHierarchyXml;
      }
      set
      {
        this.extensionHierarchyXml = value;
      }
    }
    public List<System.Xml.XmlNode> TypesNodes
    {
      get
      {
        return typesNodes;
      }
      set
      {
        typesNodes = value;
      }
    }
    public List<System.Xml.XmlDocument> TempHiers
    {
      get
      {
        return tempHiers;
      }
      set
      {
        tempHiers = value;
      }
    }
    /// <summary>
    /// Loads MEHierarchyTemplate.xml from the tools location on first read unless a document was
    /// set first.
    /// </summary>
    public System.Xml.XmlDocument MeHierTemplate
    {
      get
      {
        if (meHierTemplate == null)
        {
          meHierTemplate = new System.Xml.XmlDocument();
          meHierTemplate.Load(ExtensionUtil.ToolsLocation + @"\MEHierarchyTemplate.xml");
        }
        return meHierTemplate;
      }
      set
      {
        meHierTemplate = value;
      }
    }
    /// <summary>
    /// Entries are EnumTypeName,AssemblyFullName strings appended by LoadCommandIDList and resolved
    /// by GetFeatureList.
    /// </summary>
    public List<string> MenuIDList
    {
      get
      {
        return menuIDList;
      }
      set
      {
        menuIDList = value;
      }
    }
    /// <summary>
    /// Maps a command ID's decimal string to its enum member name; GetFeatureList fills it, a later
    /// name with the same ID overwriting an earlier one.
    /// </summary>
    internal Dictionary<string, string> MenuStringIDList
    {
      get
      {
        return menuStringIDList;
      }
      set
      {
        menuStringIDList = value;
      }
    }
    #endregion

    public static MExtensionDesignManager GetManager()
    {
      if (mExtensionDesignManager == null)
        mExtensionDesignManager = new MExtensionDesignManager();
      return mExtensionDesignManager;
    }

    internal void GetFeatureList(ref FeatureList<ModelFeature> featureList)
    {
      string concatTypeName;
      #region parse command ids through the names of the registered enumerations

      // Only entries already in MenuIDList are read, so every LoadCommandIDList call has to come
      // before this one.
      foreach (string key in this.MenuIDList)
      {
        concatTypeName = key;
        // Each entry must resolve to an enum; Type.GetType returns null for an unknown name and
        // Enum.GetNames then throws.
        string[] names =
          Enum.GetNames(Type.GetType(concatTypeName));
        foreach (string item in names)
        {
          featureList.Add(item, SupportEnum.NA);

          // The key is the numeric command ID as a string, mapped back to the enum member name.
          this.MenuStringIDList[MExtensionCommon.StringToCommandIDInt(item,
            Type.GetType(concatTypeName)).ToString()] = item;
        }
      }
      #endregion
    }
  }


  #region ModelExtensionDesignFactory


  public class MExtensionDesignFactory : ExtensionFactory
  {
    public MExtensionDesignFactory()
    {
    }
    /// <summary>
    /// assemblyName must already be a key in ExtensionManagerBase.AssemblyList; the entry joins the
    /// enum's type name to that assembly's full name, the assembly-qualified form Type.GetType
    /// needs in GetFeatureList.
    /// </summary>
    public void LoadCommandIDList(string commandIDEnum, string assemblyName)
    {

      System.Reflection.Assembly devenv = null;
      ExtensionManagerBase.AssemblyList.TryGetValue(assemblyName, out devenv);
      MExtensionDesignManager.GetManager().MenuIDList.Add(
              commandIDEnum + "," + devenv.GetName());

    }
    public override void LoadMetaData(System.Xml.XmlDocument xPathDoc)
    {
      if (xPathDoc != null)
      {
        if (xPathDoc.DocumentElement != null)
        {
          try
          {
            System.Xml.XmlNode dataTypes;
            // The Types element under the VSDataViewSupport root is kept in TypesNodes and then
            // removed from the document, so TempHiers holds only the hierarchy part.
            dataTypes = xPathDoc.SelectSingleNode("VSDataViewSupport/Types");
            if (dataTypes != null)
            {
              MExtensionDesignManager.GetManager().TypesNodes.Add(dataTypes);
              xPathDoc.DocumentElement.RemoveChild(dataTypes);
            }

            MExtensionDesignManager.GetManager().TempHiers.Add(xPathDoc);
          }
          catch (Exception ex)
          {
            // Any failure while splitting is rethrown as InitMetaDataException, with the original
            // as its inner exception.
            throw new IBM.Data.Tools.Extension.Common.InitMetaDataException(
              "Model Extension Design MetaData load: ", ex);
          }
        }
        else
        {
          // A document with no root element is rejected like a null one.
          throw new ArgumentException("No ExtensionInformation provided to load!");
        }
      }
      else
      {
        throw new ArgumentException("No ExtensionInformation provided to load!");
      }
    }
    public override void LoadMetaData(XPathDocument xPathDoc)
    {
      if (xPathDoc != null)
      {

        try
        {
          // Each call replaces the previous hierarchy, so only the last XPathDocument loaded is
          // kept.
          MExtensionDesignManager.GetManager().ExtensionHierarchyXml = xPathDoc;
        }
        catch (Exception ex)
        {
          throw new IBM.Data.Tools.Extension.Common.InitMetaDataException(
            "Model Extension Design MetaData load: ", ex);
        }
      }
      else
      {
        throw new ArgumentException("No ExtensionInformation provided to load!");
      }
    }

    #region ExtensionManager virtual method implementation

    /// <summary>
    /// A null document is skipped quietly here, whereas LoadMetaData throws ArgumentException for
    /// it.
    /// </summary>
    public override void InitializeMetaData(XPathDocument xPathDoc)
    {
      if (xPathDoc == null)
        return;
      this.LoadMetaData(xPathDoc);
    }
    /// <summary>
    /// An overload, not an override: it is chosen when the argument is typed XmlDocument and routes
    /// to the XmlDocument LoadMetaData.
    /// </summary>
    public void InitializeMetaData(System.Xml.XmlDocument xPathDoc)
    {
      if (xPathDoc == null)
        return;
      this.LoadMetaData(xPathDoc);
    }
    /// <summary>
    /// A null or empty resource name, or a null assembly, returns without loading anything.
    /// </summary>
    public override void InitializeMetaData(System.Reflection.Assembly assembly, string resourceName)
    {
      if (resourceName != null)
      {
        if (resourceName.Length == 0)
          return;
      }
      else return;

      if (assembly != null)
      {
        // The resource's document becomes ExtensionHierarchyXml through the XPathDocument
        // LoadMetaData, where a null result throws ArgumentException.
        System.Xml.XPath.XPathDocument xPathDoc =
          ExtensionUtil.GetMetaData(assembly, resourceName);
        
        this.LoadMetaData(xPathDoc);
  }
    }

    #endregion
  }

  #endregion
  #endregion

}
