namespace IBM.Data.Tools.Extension.Common
{
    /// <summary>
    /// Support state of a feature. YES is the name FeatureList tests and Supported the name the
    /// providers set: both are one value.
    /// </summary>
    public enum SupportEnum
    {
        NA,
        NotSupported,
        Supported,
        YES = Supported
    }
}
