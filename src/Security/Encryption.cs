using System;
using System.Text;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO;

namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Poskytuje operace s kryptografickými algoritmy.
    /// </summary>
    public static class Encryption
    {
#region asymetrické algoritmy pro podepisování a šifrová dat

        /// <summary>
        /// Vyplní podepisovací element.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="signerCert"></param>
        /// <param name="hashAlgorithm"></param>
        /// <param name="detached"></param>
        /// <returns></returns>
        public static string SignMessage(string message, X509Certificate2 signerCert, HashAlgorithms hashAlgorithm, bool detached)
        {
            // Uses Encoding.Default and embeds no certificates (X509IncludeOption.None), so the
            // verifier must supply the signer certificate itself, as the VerifyMessage overload
            // taking signerCert does.
            return SignMessage(message, Encoding.Default, signerCert, X509IncludeOption.None, hashAlgorithm, detached);
        }

        /// <summary>
        /// Vyplní podepisovací element.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="encoding"></param>
        /// <param name="signerCert"></param>
        /// <param name="options"></param>
        /// <param name="detached"></param>
        /// <returns></returns>
        public static string SignMessage(string message, Encoding encoding, X509Certificate2 signerCert, X509IncludeOption options, bool detached)
        {
            //
            // podepsat vetve elementu 
            //
            ContentInfo contentInfo = new ContentInfo(encoding.GetBytes(message));
            // With detached set, the encoded output holds only the signature. The verifier must
            // rebuild the same message bytes with the same encoding.
            SignedCms signedCms = new SignedCms(SubjectIdentifierType.NoSignature, contentInfo, detached);

            //
            CmsSigner cmsSigner = new CmsSigner(signerCert)
            {
                IncludeOption = options
            };

            // signing time
            Pkcs9SigningTime signingTime = new Pkcs9SigningTime();
            // The signing time is a signed attribute, so it is covered by the signature. It
            // records the local clock at the moment of signing.
            cmsSigner.SignedAttributes.Add(signingTime);

            //
            // provedeni signatury
            //
            signedCms.ComputeSignature(cmsSigner, false);

            //
            return Convert.ToBase64String(signedCms.Encode(), Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// Same as the overload above, except that the digest is set explicitly. The enum name goes
        /// to the Oid constructor, which must resolve it as a friendly name.
        /// </summary>
        public static string SignMessage(string message, Encoding encoding, X509Certificate2 signerCert, X509IncludeOption options, HashAlgorithms hashAlgorithm, bool detached)
        {
            // podepsat vetve elementu 
            ContentInfo contentInfo = new ContentInfo(encoding.GetBytes(message));
            SignedCms signedCms = new SignedCms(SubjectIdentifierType.NoSignature, contentInfo, detached);

            //
            CmsSigner cmsSigner = new CmsSigner(signerCert)
            {
                IncludeOption = options,
                DigestAlgorithm = new Oid(hashAlgorithm.ToString())
            };

            // signing time
            Pkcs9SigningTime signingTime = new Pkcs9SigningTime();
            cmsSigner.SignedAttributes.Add(signingTime);

            //
            // provedeni signatury
            //
            signedCms.ComputeSignature(cmsSigner, false);

            //
            return Convert.ToBase64String(signedCms.Encode(), Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// zdpodp:DataBoxEncryptObjective
        /// Recipient (informace o datové zprávě) - např. DS
        /// </summary>
        /// <param name="message"></param>
        /// <param name="recipientCert"></param>
        /// <param name="cryptoAlgorithm"></param>
        /// <returns></returns>
        public static string EncryptMessage(string message, X509Certificate2 recipientCert, CryptoAlgorithm cryptoAlgorithm)
        {
            // Encoding.Default can differ between runtimes and machines. The matching
            // DecryptMessage overload also uses it, so both ends must share the same default.
            return EncryptMessage(message, Encoding.Default, recipientCert, cryptoAlgorithm);
        }

        public static string EncryptMessage(string message, Encoding encoding, X509Certificate2 recipientCert, CryptoAlgorithm cryptoAlgorithm)
        {
            return EncryptMessage(encoding.GetBytes(message), recipientCert, cryptoAlgorithm);
        }

        /// <summary>
        /// Zaširfruje v bajtech zadanou zprávu pro zadaného s jejího konkretního certifikátu a šifrovacího algoritmu.
        /// Návratem je string "base64" - protož je požadavek na elektronickou schránku, aby byl odpověď XML řetězec vebném formátu.
        /// </summary>
        /// <param name="messageBytes">zpráva - Předpokládá se formát UTF-8</param>
        /// <param name="recipientCert"></param>
        /// <param name="cryptoAlgorithm"></param>
        /// <returns></returns>
        public static string EncryptMessage(byte[] messageBytes, X509Certificate2 recipientCert, CryptoAlgorithm cryptoAlgorithm)
        {
            // connvert the crypto algorithm name to call method
            string cryptoAlgName = GetCryptoAlgorithmName(cryptoAlgorithm);

            //
            ContentInfo infoContent = new ContentInfo(messageBytes);

            EnvelopedCms enveloped = null;
            if (cryptoAlgorithm == CryptoAlgorithm.SHA1)
            {
                // obalka
                enveloped = new EnvelopedCms(infoContent);
            }
            else
            {
                // The content-encryption algorithm is whatever OID the name from
                // GetCryptoAlgorithmName resolves to.
                enveloped = new EnvelopedCms(infoContent, new AlgorithmIdentifier(new Oid(cryptoAlgName)));
            }

            // adresat zpravy
            CmsRecipient cmsRecip = new CmsRecipient(recipientCert);

            // provest sifrovani
            enveloped.Encrypt(cmsRecip);

            // navrat base64
            return Convert.ToBase64String(enveloped.Encode(), Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// Maps the enum to the string passed to new Oid. Only TripleDES is renamed, to "3DES";
        /// every other value keeps its enum name unchanged.
        /// </summary>
        public static string GetCryptoAlgorithmName(CryptoAlgorithm cryptoAlgorithm)
        {
            //
            // connvert the crypto algorithm name to call method
            //            

            //
            // upravit nazev 3DES
            //
            string cryptoAlgName;
            if (cryptoAlgorithm == CryptoAlgorithm.TripleDES)
            {
                cryptoAlgName = "3DES";
            }
            else
            {
                cryptoAlgName = cryptoAlgorithm.ToString();
            }

            return cryptoAlgName;
        }

        /// <summary>
        /// Dešifruje přijmutý element.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="recipientCert"></param>
        /// <param name="cryptoAlgorithm"></param>
        /// <returns></returns>
        public static string DecryptMessage(string message, X509Certificate2 recipientCert, CryptoAlgorithm cryptoAlgorithm)
        {
            // Uses Encoding.Default to turn the decrypted bytes into text, matching the
            // EncryptMessage overload without an encoding.
            return DecryptMessage(message, Encoding.Default, recipientCert, cryptoAlgorithm);
        }

        /// <summary>
        /// Dešifruje přijmutý element.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="encoding"></param>
        /// <param name="recipientCert"></param>
        /// <param name="cryptoAlgorithm"></param>
        /// <returns></returns>
        public static string DecryptMessage(string message, Encoding encoding, X509Certificate2 recipientCert, CryptoAlgorithm cryptoAlgorithm)
        {
            //
            // provest dešifrovani elementu
            //
            return encoding.GetString(DecryptMessageToByteArray(message, encoding, recipientCert, GetCryptoAlgorithmName(cryptoAlgorithm)));
        }

        /// <summary>
        /// Dešifruje zprávu pomocí certifikátu.
        /// </summary>
        /// <param name="message">Text zprávy.</param>
        /// <param name="encoding">Textové kódování.</param>
        /// <param name="dzdpnDecryptCert">Dešifrovací certifikát.</param>
        /// <param name="cryptoAlgorithmName">Šifrovací algoritmus.</param>
        /// <returns></returns>
        public static byte[] DecryptMessageToByteArray(string message, Encoding encoding, X509Certificate2 dzdpnDecryptCert, string cryptoAlgorithmName)
        {
            try
            {
                // FromBase64String skips the line breaks that the encrypt and sign methods insert
                // every 76 characters.
                byte[] messageBytes = System.Convert.FromBase64String(message);
                ContentInfo contentInfo = new ContentInfo(messageBytes);
                EnvelopedCms enveloped = new EnvelopedCms(SubjectIdentifierType.IssuerAndSerialNumber, contentInfo, new AlgorithmIdentifier(new Oid(cryptoAlgorithmName)));
                X509Certificate2Collection decCerts = new X509Certificate2Collection();
                // This collection supplies the certificate whose private key Decrypt uses. Without
                // an accessible private key, decryption throws.
                decCerts.Add(dzdpnDecryptCert);

                // Decode replaces the content and recipients set by the constructor with those
                // parsed from the message.
                enveloped.Decode(messageBytes);

                // decrypt message (system assign the message with corresponding certificate)
                RecipientInfo recipientInfo = GetRecipientInfo(enveloped.RecipientInfos, dzdpnDecryptCert);
                enveloped.Decrypt(recipientInfo, decCerts);

                // extract content
                return enveloped.ContentInfo.Content;
            }
            catch (Exception exc)
            {
                // Every failure, including bad Base64 and a missing recipient, is rethrown as a
                // plain Exception with the original as its inner exception.
                throw new Exception("Nepodařilo se dešifrovat zprávu.", exc);
            }
        }

        /// <summary>
        /// Nalezne RecipientInfo podle zadaného certifikátu. Podle sériového čísla. 
        /// V zobecněných zprávách se může příjemce vyskytovat vícekrát.
        /// </summary>
        /// <param name="recipientInfos"></param>
        /// <param name="dzdpnDecryptCert"></param>
        /// <returns></returns>
        private static RecipientInfo GetRecipientInfo(RecipientInfoCollection recipientInfos, X509Certificate2 dzdpnDecryptCert)
        {
            // Returns the first recipient whose serial number equals the certificate's. The issuer
            // is not compared, and recipients identified by subject key identifier are skipped.
            RecipientInfoEnumerator tmpEnum = recipientInfos.GetEnumerator();
            while (tmpEnum.MoveNext())
            {
                RecipientInfo info = tmpEnum.Current;
                if (info.RecipientIdentifier.Type == SubjectIdentifierType.IssuerAndSerialNumber)
                {
                    if (((System.Security.Cryptography.Xml.X509IssuerSerial)info.RecipientIdentifier.Value).SerialNumber == dzdpnDecryptCert.SerialNumber)
                    {
                        return info;
                    }
                }
            }

            // DecryptMessageToByteArray wraps this in its own exception.
            throw new Exception("Nebyl nalezen příjemce zprávy pro daný dešifrovací certifikát.");
        }

#endregion

#region symetrické algoritmy pro podpisování a šifrová dat

        /// <summary>
        /// Dešifruje šifrovanou zprávu pomocí symetrického algoritmu AES, klíče a inicializačního vektoru.
        /// </summary>
        /// <param name="cipherText"></param>
        /// <param name="Key"></param>
        /// <param name="IV"></param>
        /// <returns></returns>
		public static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // validate

            if (cipherText == null || cipherText.Length == 0)
            {
                // Empty arrays are rejected with the same ArgumentNullException as null ones.
                throw new ArgumentNullException("cipherText");
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException("IV");
            }


            //
            // perform decryption
            //            
            // Create an Aes object
            // with the specified key and IV.
            using (Aes aesAlg = Aes.Create())
            {
                // Key must be 16, 24 or 32 bytes and IV 16 bytes; otherwise these setters throw
                // CryptographicException.
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    // Mode and padding stay at the Aes defaults, CBC with PKCS7, so the encrypting
                    // side must use the same settings.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // StreamReader decodes as UTF-8 unless a byte order mark in the plaintext
                        // says otherwise.
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            return srDecrypt.ReadToEnd();
                        }
                    }
                }

            }
        }
#endregion

#region pomocné metody k verifikaci el. podpisu

        /// <summary>
        /// Ověřuje zaslaný elementu (notifikace doručení apod.)
        /// </summary>
        /// <param name="message"></param>
        /// <param name="signature"></param>
        /// <param name="encoding"></param>
        /// <param name="signerCert"></param>
        /// <param name="hashAlgorithm"></param>
        /// <returns></returns>
        public static bool VerifyMessage(String message, String signature, Encoding encoding, X509Certificate2 signerCert, HashAlgorithms hashAlgorithm)
        {
            // A null message or an empty signature returns false rather than throwing. An empty
            // message is still checked.
            if (message == null || String.IsNullOrEmpty(signature))
            {
                return false;
            }

            try
            {
                // podpis se ověřuje nad obsahem zprávy (oddělený podpis)
                ContentInfo contentInfo = new ContentInfo(encoding.GetBytes(message));
                // In detached mode the signature must cover exactly these bytes, so the encoding
                // must match the signing side.
                SignedCms signedCms = new SignedCms(contentInfo, true);
                signedCms.Decode(Convert.FromBase64String(signature));

                X509Certificate2Collection extraStore = new X509Certificate2Collection();
                if (signerCert != null)
                {
                    // The extra store lets verification find a signer certificate that the message
                    // does not embed.
                    extraStore.Add(signerCert);
                }
                // bez zadaného certifikátu se ověřuje i důvěra v certifikát podepisujícího
                signedCms.CheckSignature(extraStore, signerCert != null);

                // A message with no signers would pass CheckSignature, so it is rejected here.
                if (signedCms.SignerInfos.Count == 0)
                {
                    return false;
                }

                // podepsat musel zadaný certifikát
                if (signerCert != null)
                {
                    foreach (SignerInfo signerInfo in signedCms.SignerInfos)
                    {
                        // Signers without an attached certificate are not compared. Only a
                        // differing thumbprint rejects the message.
                        if (signerInfo.Certificate != null &&
                            !String.Equals(signerInfo.Certificate.Thumbprint, signerCert.Thumbprint, StringComparison.OrdinalIgnoreCase))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (CryptographicException)
            {
                // Invalid signatures and malformed Base64 both end as false. Other exceptions,
                // such as a null encoding, propagate.
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Ověří si podpis zprávy.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string VerifyMessage(String message, Encoding encoding)
        {
            //
            // Decode the encrypted message.
            //

            byte[] encMessage = Convert.FromBase64String(message);
            // Attached form: the content is taken from the decoded message itself.
            SignedCms signedCms = new SignedCms();
            signedCms.Decode(encMessage);
            // false also validates the signer's certificate chain. Any failure throws, unlike the
            // overload that returns bool.
            signedCms.CheckSignature(false);

            //
            // extract original content from signed message
            //
            return encoding.GetString(signedCms.ContentInfo.Content);
        }
#endregion 
    }
}
