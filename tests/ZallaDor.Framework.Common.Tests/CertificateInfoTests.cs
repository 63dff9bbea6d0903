/*
 * Tests CertificateInfo and CoreCertificateUniqueId with the certificate files that
 * TestCertificate loads from the Data folder. The tests cover the name, subject, validity and
 * description read from the PFX, and loading by a relative path. They also cover name lookups on a
 * plain X509Certificate, refusal of empty input, and the Issuer|SerialNumber id format.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;
using ZallaDor.Framework.Common.Properties;
using ZallaDor.Framework.Common.Security;

namespace ZallaDor.Framework.Common.Tests
{
    public class CertificateInfoTests
    {
        [Fact]
        public void DescribesACertificateFromAFile()
        {
            var info = new CertificateInfo(CertificateType.File, TestCertificate.FileName, TestCertificate.Password);
            var cert = info.X509Certificate;
            var validFrom = cert.NotBefore.ToShortDateString();
            var validTo = cert.NotAfter.ToShortDateString();

            Assert.Equal("ZallaDor Test", info.FriendlyName);
            Assert.Equal("O=ZallaDor, CN=ZallaDor Test", info.Subject);
            // ValidInfo joins the NotBefore and NotAfter short dates with a hyphen, both in the
            // current culture's short date format.
            Assert.Equal(validFrom + "-" + validTo, info.ValidInfo);
            // The pattern's first argument is the newline; then come the two dates, the serial
            // number and the issuer name decoded one part per line.
            Assert.Equal(StringHelper.Format(Resources.CertificateDescriptionPattern, Environment.NewLine, validFrom, validTo, cert.SerialNumber,
                cert.IssuerName.Decode(X500DistinguishedNameFlags.UseNewLines)), info.Description);
            Assert.Contains(cert.SerialNumber, info.Description);
        }

        [Fact]
        public void LoadsAFileRelativeToTheCurrentFolder()
        {
            var previous = Environment.CurrentDirectory;
            // The paths below are relative to the current directory, so it is set to the test
            // output folder and restored in finally because the directory is shared by the whole
            // process.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                Assert.Equal(TestCertificate.Load().Thumbprint, CertificateInfo.LoadCertificateFromFile(Path.Combine("Data", "test.pfx"), TestCertificate.Password).Thumbprint);
                Assert.Equal(TestCertificate.Other().Thumbprint, CertificateInfo.LoadCertificateFromFile(Path.Combine("Data", "other.cer")).Thumbprint);
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }

        [Fact]
        public void ReadsNamesOfAPlainCertificate()
        {
            // The base X509Certificate built from raw bytes still yields "ZallaDor Test", the CN
            // of the subject above, as friendly name; an attribute the subject lacks, such as OU,
            // gives an empty string, not null.
            var plain = new X509Certificate(TestCertificate.Load().RawData);
            Assert.Equal("ZallaDor Test", CertificateInfo.GetFriendlyName(plain));
            Assert.Equal("ZallaDor", CertificateInfo.GetCertificateInfo(plain, "O"));
            Assert.Equal(string.Empty, CertificateInfo.GetCertificateInfo(plain, "OU"));
        }

        [Fact]
        public void RefusesAnEmptyFileNameOrThumbprint()
        {
            // An empty file name with CertificateType.File and an empty thumbprint with
            // UserStorage both fail with the string-is-empty validation message.
            AssertHelperTests.Fails(Resources.EXC_String_Is_Empty, () => new CertificateInfo(CertificateType.File, string.Empty));
            AssertHelperTests.Fails(Resources.EXC_String_Is_Empty, () => new CertificateInfo(CertificateType.UserStorage, string.Empty));
        }

        [Fact]
        public void UniqueIdNeedsExactlyOneSeparator()
        {
            var id = new CoreCertificateUniqueId("CN=Issuer|01AB");
            Assert.Equal("CN=Issuer", id.Issuer);
            Assert.Equal("01AB", id.SerialNumber);
            // No separator, or two of them, throws; Assert.Throws needs exactly
            // ApplicationException, so a derived type such as BaseApplicationException would fail
            // this test.
            Assert.Throws<ApplicationException>(() => new CoreCertificateUniqueId("CN=Issuer"));
            Assert.Throws<ApplicationException>(() => new CoreCertificateUniqueId("a|b|c"));
        }
    }
}
