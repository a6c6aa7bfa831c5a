namespace Ixsalix
{
    /// <summary>
    /// Summary description for IApplicationData.
    /// </summary>
    public interface IApplicationData
    {
        IApplicationData Duplicate();
    }
}
