using IBM.Data.Tools;


using IBM.Data.Tools.Provider.Package.Common;

using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
  /// <summary>
  /// <para><c>VSOption</c> -- <c>VSDbProviderObjectBase</c> wrapper object for <c>VSOption</c>. This class contains
  /// overrides and for extending the default behaviour of <c>VSDbProviderObjectBase</c></para>
  /// </summary>
  public class VSOption : VSDbProviderObjectBase
  {
    /// <summary>
    /// Constructor for for VSOption
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSOption(VSConnection vsConnection) : base(vsConnection)
    {
      // Options are found in the cached XML through the "OPTION" column element. Subclasses
      // replace only this key.
      VSCacheElementColumnStr = "OPTION";
    }
  }

  /// <summary>
  /// <para><c>VSRoutineRS</c> -- <c>VSDbProviderObjectBase</c> wrapper object for <c>VSOption</c>. This class contains
  /// overrides and for extending the default behaviour of <c>VSDbProviderObjectBase</c></para>
  /// </summary>
  public class VSRoutineRS : VSOption
  {
    /// <summary>
    /// Constructor for for VSRoutineRS
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSRoutineRS(VSConnection vsConnection)
      : base(vsConnection)
    {
      // The base constructor runs first and sets "OPTION", which this line then overwrites with
      // "RESULTSET".
      VSCacheElementColumnStr = "RESULTSET";
    }
  }

  /// <summary>
  /// <para><c>VSVersion</c> -- <c>VSDbProviderObjectBase</c> wrapper object for <c>VSOption</c>. This class contains
  /// overrides and for extending the default behaviour of <c>VSDbProviderObjectBase</c></para>
  /// </summary>
  public class VSVersion : VSOption
  {
    /// <summary>
    /// Constructor for for VSVersion
    /// </summary>
    /// <param name="vsConnection"></param>
    public VSVersion(VSConnection vsConnection) : base(vsConnection)
    {
      // The base constructor runs first and sets "OPTION", which this line then overwrites with
      // "VERSION".
      VSCacheElementColumnStr = "VERSION";
    }
  }
}
