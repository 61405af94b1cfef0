using IBM.Data.Tools;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.db2vcxml;

using IBM.Data.Tools.Provider.Package.Common;

using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
  /// <summary>
  /// Wraps XML schema components. The base type here is VSProviderObject rather than
  /// VSProviderObjectBase.
  /// </summary>
  public class VSXmlSchemaCompoent : VSProviderObject<IXmlSchemaComponent>
  {
    /// <summary>
    /// Constructor for for VSXmlSchemaCompoent
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSXmlSchemaCompoent(VSConnection vsConnection)
      : base(vsConnection)
    {
      this.objectTypeName = "IBM.Data.Tools.IBMObjects.XmlSchemaComponent";
      this.VSCacheElementColumnStr = ObjectType.XmlSchemaComponent.ToString();
      this.ObjectTypeVal = ObjectType.XmlSchemaComponent;

      // Components are looked up by the OBJSCHEMA and OBJNAME columns.
      this.SchemaColumnName = "OBJSCHEMA";
      this.NameColumnName = "OBJNAME";

      this.FolderName = CNLS.loadString("XMLSCHEMACOMPONENT");
    }

    #region Tasks

    protected override IBM.Data.Tools.Task.Common.TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
    {
      // The details task reads through this provider, with the task type the data access factory
      // gives its details tasks.
      return new IBM.Data.Tools.Task.Common.TaskGetObjectDetails(schemaName, uniqueName, this, taskServerDataAccess, IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.TaskManagerInst, VsConnectionInst, 7);
    }

    #endregion
  }

}
