namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Odkud se certifikát načítá.
    /// </summary>
    public enum CertificateType
    {
        File,
        UserStorage,
        OtherStorage
    }
}
