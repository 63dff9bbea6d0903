/*
 * Holds a certificate identity as issuer plus serial number; the parsing constructor keeps the raw
 * text in UniqueID and fills both parts by splitting it on a pipe.
 */
using System;

namespace ZallaDor.Framework.Common.Security
{
    public class CoreCertificateUniqueId
    {
        public String Issuer { get; set; }
        public String SerialNumber { get; set; }

        /// <summary>
        /// Je složen jako Issuer + seprator + SerialNumber.
        /// </summary>
        public String UniqueID { get; set; }

        public CoreCertificateUniqueId()
        {
        }

        public CoreCertificateUniqueId(string uniqueId)
        {
            UniqueID = uniqueId;
            DecodeCertificateUniqueId(uniqueId);
        }

        private void DecodeCertificateUniqueId(string uniqueId)
        {
            char separator = '|';

            Issuer = SerialNumber = string.Empty;

            // Exactly one separator is required: "CN=Root|01AB" gives Issuer "CN=Root" and
            // SerialNumber "01AB", while an issuer containing a pipe splits into three parts and
            // throws.
            string[] strs = uniqueId.Split(separator);
            if (strs.Length != 2)
            {
                throw new ApplicationException(
                    "Porušení integrity unikátního identifikátoru certifikátů: " + uniqueId);
            }

            Issuer = strs[0];
            SerialNumber = strs[1];
        }
    }
}
