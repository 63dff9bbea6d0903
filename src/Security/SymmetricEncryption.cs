using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ZallaDor.Framework.Common.Security
{
    /// <summary>
    /// Poskytuje operace se symetrickými kryptografickými algoritmy RijndaelManaged a dalšími z pomocí SymmetricAlgorithm.Create().
    /// </summary>
    internal class SymmetricEncryption
    {
        static Encoding s_enc = Encoding.UTF8;


#region implicit .NET symmetric key algorithms not allowed

        public static string EncryptString(string plainText, string passphrase, CryptoAlgorithm algorithm)
        {
            // The passphrase text is converted as UTF-8 bytes before being shaped into a key.
            return EncryptString(plainText, s_enc.GetBytes(passphrase), algorithm);
        }

        public static string EncryptString(string plainText, byte[] passphrase, CryptoAlgorithm algorithm)
        {
            AssertHelper.AssertIsNotNull(plainText);
            AssertHelper.AssertIsNotNull(passphrase);

            // The enum name must be a name SymmetricAlgorithm.Create recognises. The key size is
            // that algorithm's default KeySize.
            SymmetricAlgorithm saKey = SymmetricAlgorithm.Create(algorithm.ToString());

            saKey.Key = GetLegalKey(saKey.KeySize, passphrase);
            // ECB uses no IV, so the ciphertext alone is enough to decrypt. DecryptString must use
            // the same mode and padding.
            saKey.Mode = CipherMode.ECB;
            saKey.Padding = PaddingMode.PKCS7;

            // messge to byte array
            byte[] cipherBytes;
            byte[] plainTextBytes = s_enc.GetBytes(plainText);

            try
            {
                cipherBytes = saKey.CreateEncryptor().TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length);
            }
            finally
            {
                // Clear runs even when the transform throws, wiping the key from the algorithm
                // object.
                saKey.Clear();
            }

            return Convert.ToBase64String(cipherBytes);
        }

        public static string DecryptString(string cipherText, string passphrase, CryptoAlgorithm algorithm)
        {
            return DecryptString(cipherText, s_enc.GetBytes(passphrase), algorithm); 
        }

        public static string DecryptString(string cipherText, byte[] passphrase, CryptoAlgorithm algorithm)
        {
            AssertHelper.AssertIsNotNull(cipherText);
            AssertHelper.AssertIsNotNull(passphrase);

            SymmetricAlgorithm saKey = SymmetricAlgorithm.Create(algorithm.ToString());
            
            saKey.Key = GetLegalKey(saKey.KeySize, passphrase);
            saKey.Mode = CipherMode.ECB;
            saKey.Padding = PaddingMode.PKCS7;

            byte[] originalBytes;
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            try
            {
                originalBytes = saKey.CreateDecryptor().TransformFinalBlock(cipherTextBytes, 0, cipherTextBytes.Length);
            }
            finally
            {
                saKey.Clear();
            }
            return s_enc.GetString(originalBytes);
        }

        /// <summary>
        /// Returns the key cut or padded with zero bytes to exactly <paramref name="keySize"/> bits.
        /// </summary>
        /// <param name="keySize">The key size in bits.</param>
        /// <param name="key">The key to munge.</param>
        /// <returns>A new key of the requested size.</returns>
        private static byte[] GetLegalKey(int keySize, byte[] key)
        {
            int intSize = keySize / MathHelper.BitsPerByte;                  // get the byte size

            // With eight bits per byte, a 256-bit key is 32 bytes. A 10-byte passphrase fills the
            // first 10 bytes and leaves 22 zero bytes; a 40-byte passphrase is cut to its first
            // 32.
            byte[] munge = new byte[intSize]; // create a new empty key to munge

            //
            // change the key to an array of the proper key size
            //
            Array.Copy(key, munge, Math.Min(intSize, key.Length));
            return munge;
        }

#endregion
    }
}
