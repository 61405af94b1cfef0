namespace IBM.Data.Tools.Properties.Common
{
    /// <summary>
    /// Property class of a design object, as VSDbProviderObjectBase.GetPrivilegePropertyClass hands it out.
    /// </summary>
    public interface IProperty
    {
    }
}
