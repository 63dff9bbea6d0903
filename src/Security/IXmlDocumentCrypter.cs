namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Označuje třídu pro šifrování a dešifrování XML dokumentů; její metody jsou statické.
    /// </summary>
    public interface IXmlDocumentCrypter
    {
    }
}
