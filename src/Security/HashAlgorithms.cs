namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Podporované hashovací algoritmy.
    /// </summary>
    public enum HashAlgorithms
    {
        SHA1,
        SHA256,
        SHA384,
        SHA512,
        MD5
    }
}
