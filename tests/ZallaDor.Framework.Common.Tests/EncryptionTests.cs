/*
 * TestCertificate loads the PFX and CER files from the Data folder and can import the test
 * certificate into the user's trust. EncryptionTests checks detached signatures: each SignMessage
 * overload verifies, and changed text, a bad signature, another certificate or an untrusted signer
 * give false. Attached signatures return the signed text. Encryption round trips restore the
 * message, and failed decryption throws a plain Exception with a fixed message. AES decryption
 * checks its arguments.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Xunit;
using ZallaDor.Framework.Common.Security;

namespace ZallaDor.Framework.Common.Tests
{
    internal static class TestCertificate
    {
        public const string Password = "test";
        /// <summary>
        /// The path is built from the base directory, so loading does not depend on the current
        /// directory.
        /// </summary>
        public static readonly string FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "test.pfx");

        public static X509Certificate2 Load()
        {
            return new X509Certificate2(FileName, Password);
        }

        public static X509Certificate2 Other()
        {
            return new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "other.cer"));
        }

        public static X509Certificate2 Untrusted()
        {
            return new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "untrusted.pfx"), Password);
        }

        /// <summary>
        /// Lazy runs the export and cert-sync at most once per process, even when tests call Trust
        /// in parallel, since its default mode is thread-safe.
        /// </summary>
        private static readonly Lazy<bool> s_trusted = new Lazy<bool>(() =>
        {
            var pem = Path.GetTempFileName();
            // Writes the certificate as PEM: its DER bytes in base64 with line breaks, between
            // BEGIN and END markers; RawData carries no private key.
            File.WriteAllText(pem, "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(Load().RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
            // UseShellExecute false starts cert-sync directly, and the code waits for it to exit
            // before deleting the temporary file it reads.
            using (var sync = Process.Start(new ProcessStartInfo("cert-sync", "--quiet --user " + pem) { UseShellExecute = false }))
                sync.WaitForExit();
            File.Delete(pem);
            return true;
        });

        /// <summary>Puts the test certificate into the user's trust (cert-sync), once.</summary>
        public static void Trust()
        {
            // Reading Value is what triggers the one-time import.
            Assert.True(s_trusted.Value);
        }
    }

    public class EncryptionTests
    {
        private const string Message = "Zpráva k podpisu";
        private readonly X509Certificate2 _cert = TestCertificate.Load();

        [Fact]
        public void EachSignMessageOverloadVerifiesDetached()
        {
            Assert.True(Encryption.VerifyMessage(Message, Encryption.SignMessage(Message, _cert, HashAlgorithms.SHA256, true), Encoding.Default, _cert, HashAlgorithms.SHA256));
            // The overload that takes no hash algorithm is verified with SHA1. With
            // X509IncludeOption.None below, the signature still verifies because the verifier is
            // given the certificate itself.
            Assert.True(Encryption.VerifyMessage(Message, Encryption.SignMessage(Message, Encoding.UTF8, _cert, X509IncludeOption.EndCertOnly, true), Encoding.UTF8, _cert, HashAlgorithms.SHA1));
            Assert.True(Encryption.VerifyMessage(Message, Encryption.SignMessage(Message, Encoding.UTF8, _cert, X509IncludeOption.None, HashAlgorithms.SHA512, true), Encoding.UTF8, _cert, HashAlgorithms.SHA512));
        }

        [Fact]
        public void DetachedVerifyRefusesChangesAndOtherSigners()
        {
            var signature = Encryption.SignMessage(Message, Encoding.UTF8, _cert, X509IncludeOption.EndCertOnly, true);
            // One appended character makes verification return false; an empty or non-base64
            // signature also returns false instead of throwing.
            Assert.False(Encryption.VerifyMessage(Message + ".", signature, Encoding.UTF8, _cert, HashAlgorithms.SHA1));
            Assert.False(Encryption.VerifyMessage(Message, string.Empty, Encoding.UTF8, _cert, HashAlgorithms.SHA1));
            Assert.False(Encryption.VerifyMessage(Message, "not base64!", Encoding.UTF8, _cert, HashAlgorithms.SHA1));
            Assert.False(Encryption.VerifyMessage(Message, signature, Encoding.UTF8, TestCertificate.Other(), HashAlgorithms.SHA1));
            Assert.False(Encryption.VerifyMessage(Message, Encryption.SignMessage(Message, _cert, HashAlgorithms.SHA256, true), Encoding.Default, TestCertificate.Other(), HashAlgorithms.SHA256));
            // With no certificate passed to the verifier, a signature from the untrusted
            // certificate is refused.
            Assert.False(Encryption.VerifyMessage(Message, Encryption.SignMessage(Message, Encoding.UTF8, TestCertificate.Untrusted(), X509IncludeOption.EndCertOnly, true), Encoding.UTF8, null, HashAlgorithms.SHA1));
        }

        [Fact]
        public void AttachedSignatureReturnsTheSignedText()
        {
            // Attached verification here relies on the imported trust; the untrusted signer's
            // message throws CryptographicException, whereas the detached form returns false.
            TestCertificate.Trust();
            var signed = Encryption.SignMessage(Message, Encoding.UTF8, _cert, X509IncludeOption.EndCertOnly, false);
            Assert.Equal(Message, Encryption.VerifyMessage(signed, Encoding.UTF8));
            var untrusted = Encryption.SignMessage(Message, Encoding.UTF8, TestCertificate.Untrusted(), X509IncludeOption.EndCertOnly, false);
            Assert.Throws<CryptographicException>(() => Encryption.VerifyMessage(untrusted, Encoding.UTF8));
        }

        [Fact]
        public void EncryptedMessageDecrypts()
        {
            Assert.Equal(Message, Encryption.DecryptMessage(Encryption.EncryptMessage(Message, _cert, CryptoAlgorithm.TripleDES), _cert, CryptoAlgorithm.TripleDES));
            // The enum member passed is SHA1; DecryptMessageToByteArray takes the algorithm as a
            // string, and "3DES" decrypts this message back to its UTF-8 bytes.
            var encrypted = Encryption.EncryptMessage(Message, Encoding.UTF8, _cert, CryptoAlgorithm.SHA1);
            Assert.Equal(Message, Encryption.DecryptMessage(encrypted, Encoding.UTF8, _cert, CryptoAlgorithm.SHA1));
            Assert.Equal(Encoding.UTF8.GetBytes(Message), Encryption.DecryptMessageToByteArray(encrypted, Encoding.UTF8, _cert, "3DES"));
        }

        [Fact]
        public void GarbageFailsToDecrypt()
        {
            // Base64 input that is not encrypted content and input that is not base64 both throw
            // exactly System.Exception with the same message.
            Assert.Equal("Nepodařilo se dešifrovat zprávu.", Assert.Throws<Exception>(() => Encryption.DecryptMessage("bm90IGNtcw==", _cert, CryptoAlgorithm.TripleDES)).Message);
            Assert.Equal("Nepodařilo se dešifrovat zprávu.", Assert.Throws<Exception>(() => Encryption.DecryptMessageToByteArray("not base64!", Encoding.UTF8, _cert, "3DES")).Message);
        }

        [Fact]
        public void DecryptsAes()
        {
            using (var aes = Aes.Create())
            {
                byte[] cipherText;
                using (var stream = new MemoryStream())
                {
                    // The writer is disposed before ToArray, so the CryptoStream writes its final
                    // padded block; reading the stream earlier would miss it.
                    using (var writer = new StreamWriter(new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write)))
                        writer.Write(Message);
                    cipherText = stream.ToArray();
                }

                Assert.Equal(Message, Encryption.DecryptStringFromBytes_Aes(cipherText, aes.Key, aes.IV));
                // Empty arrays count as missing: an empty cipher text, a null key and an empty IV
                // each throw ArgumentNullException naming "cipherText", "Key" or "IV".
                Assert.Equal("cipherText", Assert.Throws<ArgumentNullException>(() => Encryption.DecryptStringFromBytes_Aes(new byte[0], aes.Key, aes.IV)).ParamName);
                Assert.Equal("Key", Assert.Throws<ArgumentNullException>(() => Encryption.DecryptStringFromBytes_Aes(cipherText, null, aes.IV)).ParamName);
                Assert.Equal("IV", Assert.Throws<ArgumentNullException>(() => Encryption.DecryptStringFromBytes_Aes(cipherText, aes.Key, new byte[0])).ParamName);
            }
        }
    }
}
