/*
 * Computes digests of a file's bytes or of an encoded string with one of five selectable
 * algorithms, returning either Base64 or hyphen-separated hex text. Both hashing methods obtain
 * their algorithm object from GetHashManager and dispose it after a single ComputeHash call.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace ZallaDor.Framework.Common.Security
{
    public class Hashing
    {
        /// <summary>
        /// Vrací hash aktuálního souboru podle vybraného algoritmu.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="hashAlgorithm"></param>
        /// <param name="base64"></param>
        /// <returns></returns>
        public static string GetFileHash(string fileName, HashAlgorithms hashAlgorithm, bool base64)
        {
            string result;

            // The file is opened read-only and streamed through ComputeHash, so its content is
            // hashed in chunks rather than read fully into memory; a missing file throws from the
            // FileStream constructor.
            using (HashAlgorithm hashManager = GetHashManager(hashAlgorithm))
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                byte[] bytesHash = hashManager.ComputeHash(stream);
                if (base64)
                {
                    result = Convert.ToBase64String(bytesHash);
                }
                else
                {
                    // BitConverter gives uppercase hex pairs joined by hyphens, e.g. bytes 0x0A,
                    // 0xFF become "0A-FF", so this form differs from a plain hex digest.
                    result = BitConverter.ToString(bytesHash);
                }
            }

            return result;
        }

        /// <summary>
        /// Vrací hash zadaného řetězce podle vybraného algoritmu a enkódování.
        /// </summary>
        /// <param name="inputString"></param>
        /// <param name="encoding"></param>
        /// <param name="base64"></param>
        /// <returns></returns>
        public static string GetStringHash(string inputString, Encoding encoding, HashAlgorithms hashAlgorithm, bool base64)
        {
            string result;

            byte[] bytesHash;
            using (HashAlgorithm hashManager = GetHashManager(hashAlgorithm))
            {
                // The digest depends on the chosen encoding: the same text hashed as UTF-8 and as
                // UTF-16 gives different results.
                bytesHash = hashManager.ComputeHash(encoding.GetBytes(inputString));
            }
            if (base64)
            {
                result = Convert.ToBase64String(bytesHash);
            }
            else
            {
                result = BitConverter.ToString(bytesHash);
            }

            return result;
        }

        /// <summary>
        /// Ve výjimočmých případech lze k hashování potřebovat specifický hasovací manager abstrakt nebo je chce využít.
        /// </summary>
        /// <param name="hashAlgorithm"></param>
        /// <returns></returns>
        public static HashAlgorithm GetHashManager(HashAlgorithms hashAlgorithm)
        {
            // Returns a new instance on each call that the caller owns and must dispose; any enum
            // value outside the five handled cases throws ArgumentException.
            switch (hashAlgorithm)
            {
                case HashAlgorithms.SHA1:
                    return new SHA1Managed();
                case HashAlgorithms.SHA256:
                    return new SHA256Managed();
                case HashAlgorithms.SHA384:
                    return new SHA384Managed();
                case HashAlgorithms.SHA512:
                    return new SHA512Managed();
                case HashAlgorithms.MD5:
                    return new MD5CryptoServiceProvider();
                default:
                    throw new ArgumentException("Požadovaný hash algoritmus není podporovaný.", "hashAlgorithm");
            }
        }
    }
}
