using IBM.Data.Tools;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.db2vcxml;

using IBM.Data.Tools.Provider.Package.Common;


using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.ModelExtension.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
  /// <summary>
  /// <para><c>VSTablespace</c> -- <c>VSProviderObjectBase</c> wrapper object for <c>ITablespace</c>. This class contains
  /// overrides and for extending the default behaviour of <c>VSProviderObjectBase</c></para>
  /// <remarks>
  /// Remarks 
  /// 
  /// <para>See the <c>IBM.Data.Tools.ExtendedProviderNet251Update1.codetemplates.provider.VSProviderObjectBase</c>
  /// for details on the services provided by this class.</para>
  /// 
  /// </remarks>
  /// </summary>
  public class VSTablespace : VSProviderObjectBase<ITablespace>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSTablespace(VSConnection vsConnection)
      : base(vsConnection)
    {
      // Setup failures are swallowed, so the object can exist with some fields unset.
      try
      {
        objectTypeName = "IBM.Data.Tools.IBMObjects.Tablespace";
        this.VSCacheElementStr = ObjectType.Tablespace.ToString().ToUpper();
        this.ObjectTypeVal = ObjectType.Tablespace;
        this.FolderName = CNLS.loadString("TablespacesFolder");
        this.SetModelFeatureType(ModelFeature.Tablespaces);
      }
      catch
      {
      }
    }


    #region Tasks

    /// <summary>
    /// This should really be part of the unified NET developers tools...
    /// </summary>
    /// <returns></returns>
    protected override TaskGetObjects getGetObjectsTask()
    {
      // A fresh filter is built when there is none or when its connection has no filter
      // information. Otherwise the existing filter is rescoped before the fetch.
      if ((Filter == null)||(Filter.DbObjectBase.VsConnectionInst == null)||(Filter.DbObjectBase.VsConnectionInst.ConnFilterInfo == null))
      {
        Filter = new VSFilter(this); 
      }
      else
        Filter.InitFilterOptions();

      // The task fetches every tablespace visible to this connection.
      return taskServerDataAccess.createTaskGetTablespaces( VSServiceProvider.TaskManagerInst, VsConnectionInst );
    }
    #endregion

  }
}
