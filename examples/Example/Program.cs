/*
 * Console demo that takes a PKCS#12 file, its password and a text, and runs the text through each
 * security helper. It builds a CertificateInfo from the file and prints its name, validity and
 * description. It then prints the text's SHA256 hash, whether a signature made with the
 * certificate verifies, and the text after a TripleDES encrypt and decrypt round trip. Last, it
 * prints an XML document whose "text" element was passed to XmlDocumentCrypter. Every step after
 * the hash uses the same info.X509Certificate, so signing and decrypting need the file's private
 * key.
 */
using System;
using System.Text;
using System.Xml;
using ZallaDor.Framework.Common;
using ZallaDor.Framework.Common.Security;

namespace ZallaDor.Framework.Common.Example
{
    /// <summary>
    /// Loads a certificate from a PKCS#12 file and hashes, signs, encrypts and XML-encrypts a text with it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With fewer than three arguments it prints the usage line and exits with code 1
            // before touching any file; extra arguments are ignored.
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: Example.exe CERTIFICATE.pfx PASSWORD TEXT");
                return 1;
            }
            string text = args[2];

            Console.WriteLine("Example {0}", AssemblyHelper.GetEntryAssemblyVersion());

            CertificateInfo info = new CertificateInfo(CertificateType.File, args[0], args[1]);
            Console.WriteLine("Certificate: {0}, valid {1}", info.FriendlyName, info.ValidInfo);
            Console.WriteLine(info.Description);

            Console.WriteLine("SHA256: {0}", Hashing.GetStringHash(text, Encoding.UTF8, HashAlgorithms.SHA256, false));

            // The final true asks for a detached signature, which is why the verification below is
            // given the original text as well as the signature.
            string signature = Encryption.SignMessage(text, info.X509Certificate, HashAlgorithms.SHA256, true);
            Console.WriteLine("Signature verified: {0}", Encryption.VerifyMessage(text, signature, Encoding.Default, info.X509Certificate, HashAlgorithms.SHA256));

            string encrypted = Encryption.EncryptMessage(text, info.X509Certificate, CryptoAlgorithm.TripleDES);
            Console.WriteLine("Decrypted: {0}", Encryption.DecryptMessage(encrypted, info.X509Certificate, CryptoAlgorithm.TripleDES));

            XmlDocument document = new XmlDocument();
            // AppendChild returns the node it appended, so the chain nests a text element inside
            // message; InnerText stores the argument as escaped text, not as markup.
            document.AppendChild(document.CreateElement("message")).AppendChild(document.CreateElement("text")).InnerText = text;
            // The return value is not used and the document is printed afterwards, so the output
            // shows whatever this call changed in the document.
            XmlDocumentCrypter.EncryptDocument(document, "text", info.X509Certificate);
            Console.WriteLine("Encrypted XML: {0}", document.OuterXml);
            return 0;
        }
    }
}
