/*
 * Checks that XmlDocumentCrypter replaces a named element with XML Encryption data using the
 * certificate from TestCertificate.Load. It also checks that null and unknown arguments are
 * rejected and that decrypting a document with nothing encrypted gives back the same XML.
 */
using System;
using System.Xml;
using Xunit;
using ZallaDor.Framework.Common.Security;

namespace ZallaDor.Framework.Common.Tests
{
    public class XmlDocumentCrypterTests
    {
        /// <summary>
        /// Builds a fresh document on each call, so no test works on a document that another call
        /// has already changed.
        /// </summary>
        private static XmlDocument Document()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<root><secret>plain text</secret><other /></root>");
            return doc;
        }

        [Fact]
        public void EncryptsTheNamedElement()
        {
            var doc = XmlDocumentCrypter.EncryptDocument(Document(), "secret", TestCertificate.Load());
            // Exactly one EncryptedData element in the XML Encryption namespace must appear. The
            // next lines check that the secret element and its text are gone while the sibling
            // other element stays.
            Assert.Equal(1, doc.GetElementsByTagName("EncryptedData", "http://www.w3.org/2001/04/xmlenc#").Count);
            Assert.Equal(0, doc.GetElementsByTagName("secret").Count);
            Assert.DoesNotContain("plain text", doc.OuterXml);
            Assert.Equal(1, doc.GetElementsByTagName("other").Count);
        }

        [Fact]
        public void EncryptRefusesBadArguments()
        {
            var cert = TestCertificate.Load();
            // An element name that is not in the document is expected to raise XmlException rather
            // than an argument exception.
            Assert.Throws<XmlException>(() => XmlDocumentCrypter.EncryptDocument(Document(), "missing", cert));
            Assert.Throws<ArgumentNullException>(() => XmlDocumentCrypter.EncryptDocument(null, "secret", cert));
            Assert.Throws<ArgumentNullException>(() => XmlDocumentCrypter.EncryptDocument(Document(), null, cert));
            Assert.Throws<ArgumentNullException>(() => XmlDocumentCrypter.EncryptDocument(Document(), "secret", null));
        }

        [Fact]
        public void DecryptLeavesAPlainDocumentAndRefusesNull()
        {
            // The sample has no encrypted parts, so decrypting its XML text must give back the
            // same OuterXml.
            Assert.Equal(Document().OuterXml, XmlDocumentCrypter.DecryptDocument(Document().OuterXml).OuterXml);
            // An empty string is expected to be refused with ArgumentNullException, just like a
            // null document.
            Assert.Throws<ArgumentNullException>(() => XmlDocumentCrypter.DecryptDocument(string.Empty));
            // The cast selects the XmlDocument overload, because a bare null would match both it
            // and the string overload.
            Assert.Throws<ArgumentNullException>(() => XmlDocumentCrypter.DecryptDocument((XmlDocument)null));
        }
    }
}
