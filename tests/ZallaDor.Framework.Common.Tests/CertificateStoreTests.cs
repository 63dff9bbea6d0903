/*
 * Adds the test certificate to the current user's My and AddressBook stores in the constructor and
 * removes it in Dispose. Because xUnit builds a new instance for each test, every test runs with
 * the certificate present. The tests load it through CertificateInfo by thumbprint, through
 * CoreCertificateStore by serial number or unique id, and through the console selection prompt.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Xunit;
using ZallaDor.Framework.Common.Security;

namespace ZallaDor.Framework.Common.Tests
{
    public class CertificateStoreTests : IDisposable
    {
        private readonly X509Certificate2 _cert = TestCertificate.Load();

        public CertificateStoreTests()
        {
            Change(StoreName.My, store => store.Add(_cert));
            Change(StoreName.AddressBook, store => store.Add(_cert));
        }

        public void Dispose()
        {
            Change(StoreName.My, store => store.Remove(_cert));
            Change(StoreName.AddressBook, store => store.Remove(_cert));
        }

        /// <summary>
        /// The store is opened ReadWrite so that Add and Remove are allowed, and the using block
        /// disposes it after the change.
        /// </summary>
        private static void Change(StoreName storeName, Action<X509Store> change)
        {
            using (var store = new X509Store(storeName, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                change(store);
            }
        }

        [Fact]
        public void CertificateInfoLoadsFromTheStores()
        {
            Assert.Equal(_cert.Thumbprint, new CertificateInfo(CertificateType.UserStorage, _cert.Thumbprint).X509Certificate.Thumbprint);
            Assert.Equal(_cert.Thumbprint, new CertificateInfo(CertificateType.OtherStorage, _cert.Thumbprint).X509Certificate.Thumbprint);
        }

        [Fact]
        public void CoreCertificateStoreFindsTheCertificate()
        {
            Assert.Equal(_cert.Thumbprint, new CoreCertificateStore("My").CertificateBySerialNumber(_cert.SerialNumber).Certificate.Thumbprint);
            var id = new CoreCertificateUniqueId { Issuer = _cert.Issuer, SerialNumber = _cert.SerialNumber };
            Assert.Equal(_cert.Thumbprint, new CoreCertificateStore("AddressBook", "CurrentUser").CertificateByUniqueId(id).Certificate.Thumbprint);
            // The unique id can also be given as one string, issuer and serial number joined by
            // "|", the format CoreCertificateUniqueId parses.
            Assert.Equal(_cert.Thumbprint, new CoreCertificateStore("My", CoreStoreLocation.CurrentUser).CertificateByUniqueId(_cert.Issuer + "|" + _cert.SerialNumber).Certificate.Thumbprint);
            // An unknown serial number returns a result whose Certificate is null rather than
            // throwing.
            Assert.Null(new CoreCertificateStore("My").CertificateBySerialNumber("00").Certificate);
        }

        [Fact]
        public void SelectsTheTypedNumberFromTheStore()
        {
            // Trust imports the test certificate into the user's trust through cert-sync, at most
            // once per process.
            TestCertificate.Trust();

            var output = new StringWriter();
            var (originalIn, originalOut) = (Console.In, Console.Out);
            Console.SetOut(output);
            try
            {
                // An empty answer to the prompt cancels the selection, which
                // SelectCertificateFromStore reports as null.
                Console.SetIn(new StringReader(Environment.NewLine));
                Assert.Null(CertificateInfo.SelectCertificateFromStore(StoreName.My, StoreLocation.CurrentUser));

                // The listing printed by the first call is searched for the line holding this
                // certificate's serial number, and its leading number is typed as the next answer;
                // for example, "2. O=ZallaDor, CN=ZallaDor Test (01AB)" gives "2".
                var number = Regex.Match(output.ToString(), @"(\d+)\. [^\n]*" + _cert.SerialNumber).Groups[1].Value;
                Console.SetIn(new StringReader(number + Environment.NewLine));
                Assert.Equal(_cert.Thumbprint, CertificateInfo.SelectCertificateFromStore(StoreName.My, StoreLocation.CurrentUser).Thumbprint);
            }
            finally
            {
                // Console input and output are process-wide, so the originals are restored even
                // when an assertion fails.
                Console.SetIn(originalIn);
                Console.SetOut(originalOut);
            }
        }
    }
}
