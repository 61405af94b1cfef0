/*
 * Provides trigger details by configuring the inherited provider object and naming the trigger
 * retrieval task. Unlike the key and index providers, it does not override GetXmlDbObjectDetails,
 * so the inherited implementation produces the XML, and VSCacheElementColumnStr here is "TRIGGER".
 */
using System.ComponentModel.Design;
using System.Xml.Xsl;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
  public class VSTrigger : VSProviderObjectBase<ITrigger>
  {
    public VSTrigger(VSConnection vsConnection): base ( vsConnection)
    {
      objectTypeName = "IBM.Data.Tools.IBMObjects.Trigger";
      VSCacheElementColumnStr = ObjectType.TRIGGER.ToString();
      ObjectTypeVal = ObjectType.Trigger;
      SchemaColumnName = "TABSCHEMA";
      NameColumnName = "TABNAME";
      FolderName = CNLS.loadString("TRIGGERS");
    } //VSTrigger

    protected override IBM.Data.Tools.Task.Common.TaskGetObjectDetails getGetObjectDetailsTask(string schemaName, string uniqueName)
    {
      return ( taskServerDataAccess.createTaskGetTriggers(schemaName, uniqueName, VSServiceProvider.TaskManagerInst, VsConnectionInst) );
    }
  } //VSTrigger
} //IBM.Data.Tools.Provider.Common
