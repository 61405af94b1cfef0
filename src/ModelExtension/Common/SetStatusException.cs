using System;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.ModelExtension.Common
{
  /// <summary>
  /// Exception raised while setting the node status
  /// </summary>
  public class SetStatusException : ExtensionException
  {
    /// <summary>
    /// Constructor with message and inner exception
    /// </summary>
    public SetStatusException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Constructor with the message
    /// </summary>
    public SetStatusException(string message)
      : base(message)
    {
    }
  }
}
