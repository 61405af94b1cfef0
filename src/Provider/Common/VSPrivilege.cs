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
  /// <para><c>VSPrivilege</c> -- <c>VSProviderObjectBase</c> wrapper object for <c>IPrivilege</c>. This class contains
  /// overrides and for extending the default behaviour of <c>VSProviderObjectBase</c></para>
  /// <remarks>
  /// Remarks 
  /// 
  /// <para>See the <c>IBM.Data.Tools.ExtendedProviderNet251Update1.codetemplates.provider.VSProviderObjectBase</c>
  /// for details on the services provided by this class.</para>
  /// 
  /// </remarks>
  /// </summary>
  public abstract class VSPrivilege : VSProviderObjectBase<IPrivilege>
  {
    /// <summary>
    /// Constructor for for VSPrivilege
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSPrivilege(VSConnection vsConnection)
      : base(vsConnection)
    {
    }

    // The grants of each privilege held on the object, in list order (none when it lists none); each
    // privilege is built with the object as its parent.
    public override string GetGrantRevokeStatement(System.Collections.Generic.List<IPrivilege> listOfDbObjects, IServerCore core)
    {
      string statements = "";
      if (listOfDbObjects != null)
        foreach (IPrivilege privilege in listOfDbObjects)
        {
          privilege.Parent = (Core)core;
          statements += GetGrantRevokeStatement(privilege);
        }
      return statements;
    }
  }

  /// <summary>
  /// Wrapper class for specific treating table privilege.
  /// </summary>
  public class VSPrivilegeTable : VSPrivilege
  {
    /// <summary>
    /// Constructor for for VSPrivilegeTable
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSPrivilegeTable(VSConnection vsConnection)
      : base(vsConnection)
    {
      // Table privileges are matched to their table through the TABSCHEMA and TABNAME columns.
      this.VSCacheElementColumnStr = ObjectType.PRIVILEGE_TABLE.ToString();
      this.ObjectTypeVal = ObjectType.PRIVILEGE_TABLE;
      this.SchemaColumnName = "TABSCHEMA";
      this.NameColumnName = "TABNAME";
    }
  }

  /// <summary>
  /// Wrapper class for specific treating view privilege.
  /// </summary>
  public class VSPrivilegeView : VSPrivilege
  {
    /// <summary>
    /// Constructor for for VSPrivilegeView
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSPrivilegeView(VSConnection vsConnection)
      : base(vsConnection)
    {
      try
      {
        // View privileges use the same TABSCHEMA and TABNAME columns as table privileges.
        this.VSCacheElementColumnStr = ObjectType.PRIVILEGE_VIEW.ToString();
        this.ObjectTypeVal = ObjectType.PRIVILEGE_VIEW;
        this.SchemaColumnName = "TABSCHEMA";
        this.NameColumnName = "TABNAME";
      }
      catch
      {
      }
    }
  }

  /// <summary>
  /// Wrapper class for specific treating routine privilege.
  /// </summary>
  public class VSPrivilegeRoutine : VSPrivilege
  {
    /// <summary>
    /// Constructor for for VSPrivilegeRoutine
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSPrivilegeRoutine(VSConnection vsConnection)
      : base(vsConnection)
    {
      try
      {
        this.objectTypeName = "IBM.Data.Tools.IBMObjects.Privilege";
        // The cache column string and the object type are both the routine privilege value, so the
        // two keys match here.
        this.VSCacheElementColumnStr = ObjectType.PRIVILEGE_ROUTINE.ToString();
        this.ObjectTypeVal = ObjectType.PRIVILEGE_ROUTINE;
        // Routine privileges are keyed by the procedure schema and the specific name, so
        // overloaded routines stay distinct.
        this.SchemaColumnName = "PROCSCHEMA";
        this.NameColumnName = "SPECIFICNAME";
      }
      catch
      {
      }
    }
  }

  /// <summary>
  /// Wrapper class for specific processing User Privilege folder
  /// </summary>
  public class PrivilegeUser : VSPrivilege
  {
    /// <summary>
    /// Constructor for for PrivilegeUser
    /// </summary>
    /// <param name="vsConnection"></param>
    public PrivilegeUser(VSConnection vsConnection)
      : base(vsConnection)
    {
      try
      {
        this.objectTypeName = "IBM.Data.Tools.IBMObjects.Privilege";

        // The element and column strings are the same, so user privileges are cached as their own
        // top-level folder.
        this.VSCacheElementStr = ObjectType.PRIVILEGE_USER.ToString();
        this.VSCacheElementColumnStr = ObjectType.PRIVILEGE_USER.ToString();
        this.ObjectTypeVal = ObjectType.PRIVILEGE_USER;
        // The feature name is spelled as defined in ModelFeature.
        this.SetModelFeatureType(IBM.Data.Tools.ModelExtension.Common.ModelFeature.Priviledge_User);
        this.FolderName = CNLS.loadString("Priviledge_user_folderName");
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
      // Fetches the users that hold privileges. No filter is applied here, unlike the schema and
      // tablespace folders.
      return taskServerDataAccess.createTaskGetPrivUsers( VSServiceProvider.TaskManagerInst, VsConnectionInst );
    }
    #endregion
  }

  /// <summary>
  /// Wrapper class for specific processing Group Privilege folder
  /// </summary>
  public class PrivilegeGroup : VSPrivilege
  {
    /// <summary>
    /// Constructor for for PrivilegeGroup
    /// </summary>
    /// <param name="vsConnection"></param>
    public PrivilegeGroup(VSConnection vsConnection)
      : base(vsConnection)
    {
      try
      {
        this.objectTypeName = "IBM.Data.Tools.IBMObjects.Privilege";

        // The element and column strings are the same, so group privileges are cached as their own
        // top-level folder.
        this.VSCacheElementStr = ObjectType.PRIVILEGE_GROUP.ToString();
        this.VSCacheElementColumnStr = ObjectType.PRIVILEGE_GROUP.ToString();
        this.ObjectTypeVal = ObjectType.PRIVILEGE_GROUP;
        this.SetModelFeatureType(ModelFeature.Priviledge_Group);
        this.FolderName = CNLS.loadString("Priviledge_group_folderName");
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
      // Fetches the groups that hold privileges. No filter is applied here.
      return taskServerDataAccess.createTaskGetPrivGroups( VSServiceProvider.TaskManagerInst, VsConnectionInst );
    }
    #endregion
  }

}
