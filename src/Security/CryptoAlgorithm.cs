namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Šifrovací algoritmy; jméno členu je jménem algoritmu.
    /// </summary>
    public enum CryptoAlgorithm
    {
        SHA1,
        TripleDES
    }
}
