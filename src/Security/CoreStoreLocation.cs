namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Umístění úložiště certifikátů.
    /// </summary>
    public enum CoreStoreLocation
    {
        CurrentUser,
        LocalMachine
    }
}
