using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using NLog;

namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Umožňuje dešifrování zašifrovaného XML elementu uvnitř dokumentu.
    /// </summary>
    public class XmlDocumentCrypter : IXmlDocumentCrypter
    {
        private static Logger _Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Dešifruje zašifrované elementy XML dokumentu.
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static XmlDocument DecryptDocument(String document)
        {
            // validate

            if (String.IsNullOrEmpty(document))
            {
                throw new ArgumentNullException("document");
            }

            // načíst xml dokument do stringového objektu
            XmlDocument xmlDoc = new XmlDocument()
            {
                PreserveWhitespace = true
            };

            // With no resolver, no external DTDs or entities are fetched while loading.
            xmlDoc.Load(new XmlTextReader(new StringReader(document)) { XmlResolver = null });

            //
            return DecryptDocument(xmlDoc);

        }

        /// <summary>
        /// Dešifruje zašifrované elementy XML dokumentu.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        public static XmlDocument DecryptDocument(XmlDocument xmlDoc)
        {
            // validate

            if (xmlDoc == null)
            {
                throw new ArgumentNullException("xmlDoc");
            }

            // dešifrování
            EncryptedXml encryptedElem = new EncryptedXml(xmlDoc);
            // Decrypts every EncryptedData element in place, resolving keys through EncryptedXml's
            // key-info handling. The returned document is the same instance.
            encryptedElem.DecryptDocument();

            return xmlDoc;
        }

        /// <summary>
        /// Zašifruje XML dokument na základě jména elementu a zadaného certifikátu.
        /// </summary>
        /// <param name="xmlDoc">XML dokument.</param>
        /// <param name="xmlElementToEncrypt">Název elementu k zašifrování.</param>
        /// <param name="certificate">Šifrovací certifikát.</param>
        /// <returns>Navrácen ošifrovaný originál.</returns>
        public static XmlDocument EncryptDocument(XmlDocument xmlDoc, string xmlElementToEncrypt, X509Certificate2 certificate)
        {
            // validate

            if (xmlDoc == null)
            {
                throw new ArgumentNullException("Není předán XML dokument k zašifrování.");
            }
            if (xmlElementToEncrypt == null)
            {
                throw new ArgumentNullException("Není zvolen XML element dokumentu k zašifrování.");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("Nebyl nalezen certifikát pro šifrování.");
            }

            // nacist element k zašifrování
            XmlElement elementToEncrypt = xmlDoc.GetElementsByTagName(xmlElementToEncrypt)[0] as XmlElement;
            if (elementToEncrypt == null)
            {
                // Thrown when the tag is absent, or when the first match is not an element.
                throw new XmlException(String.Format("V XML dokumentu nebyl nalezen element <{0}> pro zašifrování.", xmlElementToEncrypt));
            }

            // Vytvoření šifrovacího objektu s definovanou šifrou dokumentu.
            EncryptedXml encrypter = new EncryptedXml() { Mode = CipherMode.CBC };
            
            // Provedení šifrování.
            EncryptedData ed = encrypter.Encrypt(elementToEncrypt, certificate);

            // Nahrazení originálního elementu zašifrovaným.
            EncryptedXml.ReplaceElement(elementToEncrypt, ed, false);

            // Zšifrovaný dokument.
            return xmlDoc;
        }
    }
}
