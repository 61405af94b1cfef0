using System;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.ModelExtension.Common
{
  /// <summary>
  /// Exception raised while unable to load the designer manager
  /// </summary>
  public class DesignerManagerLoaderException : ExtensionException
  {
    /// <summary>
    /// Constructor with message and inner exception
    /// </summary>
    public DesignerManagerLoaderException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Constructor with the message
    /// </summary>
    public DesignerManagerLoaderException(string message)
      : base(message)
    {
    }
  }
}
