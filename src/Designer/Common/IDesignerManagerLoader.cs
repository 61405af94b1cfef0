namespace IBM.Data.Tools.Designer.Common
{
    /// <summary>
    /// Service of the designer manager loader; the data connection support hands it out on request.
    /// </summary>
    public interface IDesignerManagerLoader
    {
    }
}
