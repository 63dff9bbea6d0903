using System;
using System.Collections.Generic;
#if !NETCOREAPP1_1
using System.Security.Cryptography.X509Certificates;

using ZallaDor.Framework.Common.Properties;
#endif

namespace ZallaDor.Framework.Common.Security
{
    public class CertificateInfo
    {
        public CertificateInfo()
        {
        }
        
        public CertificateInfo(CertificateType certificateType, string data, string password = null)
        {
            this.Data = data;
            this.Type = certificateType;
            this.Password = password;
#if NETCOREAPP1_1 || NETSTANDARD2_0
#else
            switch (certificateType)
            {
                case CertificateType.File:
                    this.X509Certificate = LoadCertificateFromFile(data, password);
                    break;
                case CertificateType.UserStorage:
                    this.X509Certificate = LoadCertificateFromStore(StoreName.My, StoreLocation.CurrentUser, data);
                    break;
                case CertificateType.OtherStorage:
                    this.X509Certificate = LoadCertificateFromStore(StoreName.AddressBook, StoreLocation.CurrentUser, data);
                    break;
            }
#endif
        }

#region Properties

        public string Data { get; set; }
        public string Password { get; set; }
        public CertificateType Type { get; set; }

#if NETCOREAPP1_1 || NETSTANDARD2_0
#else
        public X509Certificate2 X509Certificate { get; set; }

        public string FriendlyName
        {
            get
            {
                if (this.X509Certificate != null)
                {
                    return GetFriendlyName(X509Certificate);
                }
                return string.Empty;
            }
        }

        public string Subject
        {
            get
            {
                if (this.X509Certificate != null)
                {
                    return this.X509Certificate.Subject;
                }
                return string.Empty;
            }
        }

        public string Description
        {
            get
            {
                if (this.X509Certificate != null)
                {
                    return StringHelper.Format(Resources.CertificateDescriptionPattern, new object[] {
                        Environment.NewLine,
                        this.X509Certificate.NotBefore.ToShortDateString(),
                        this.X509Certificate.NotAfter.ToShortDateString(),
                        this.X509Certificate.SerialNumber,
                        (this.X509Certificate.IssuerName == null ? string.Empty : this.X509Certificate.IssuerName.Decode(X500DistinguishedNameFlags.UseNewLines)) });
                }
                return string.Empty;
            }
        }

        public string ValidInfo
        {
            get
            {
                if (this.X509Certificate != null)
                {
                    return string.Format("{0}-{1}",
                        this.X509Certificate.NotBefore.ToShortDateString(),
                        this.X509Certificate.NotAfter.ToShortDateString());
                }
                return string.Empty;
            }
        }
#endif
#endregion

#region Static methods

    #region Native CROSS common API

#if NETCOREAPP1_1 || NETSTANDARD2_0
#else
        public static X509Certificate2 LoadCertificateFromFile(string fileName)
        {
            return LoadCertificateFromFile(fileName, null);
        }

        /// <summary>
        /// Načte certifikát ze souboru.
        /// </summary>
        /// <param name="fileName">Plná nebo relativní cesta k souboru.</param>
        /// <param name="password">Heslo k souboru nebo null, pokud není potřeba.</param>
        /// <returns>Načteny certifikát nebo null.</returns>
        public static X509Certificate2 LoadCertificateFromFile(string fileName, string password)
        {
            // validate

            AssertHelper.AssertIsNotEmpty(fileName);

            //
            // provest načtení certifikátu z filesystemu
            //

            string strFilePath = fileName;
            if (!System.IO.File.Exists(strFilePath))
            {
                strFilePath = FileSystemHelper.RootPath(fileName);
            }

            X509Certificate2 cert = null;
            if (String.IsNullOrEmpty(password))
            {
                cert = new X509Certificate2(strFilePath);
            }
            else
            {
                cert = new X509Certificate2(strFilePath, password);
            }

            return cert;
        }

        /// <summary>
        /// Načte certifikát (referenci na systémový klíč) ze systémového úložiště.
        /// </summary>
        /// <param name="thumbprint">Otisk certifikátu nebo reprezentativní řetězec, jednoznačně identifikující požadovaný certifikát.</param>
        /// <param name="storeName">Jméno úložiště.</param>
        /// <param name="storeLocation">Umístění úložiště.</param>
        /// <returns>Navrácen certifikát nebo null.</returns>
        public static X509Certificate2 LoadCertificateFromStore(StoreName storeName, StoreLocation storeLocation, string thumbprint)
        {
            // validate

            AssertHelper.AssertIsNotEmpty(thumbprint);

            //
            // provest načtení system key storu
            //
            X509Certificate2 result = null;

            X509Store store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                //
                // najit certifikat se zadanym thumbprintem
                //
                X509Certificate2Collection certColl =
                    store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);

                if (certColl != null && certColl.Count > 0)
                {
                    result = certColl[0];
                }
            }
            finally
            {
                store.Close();
            }

            return result;
        }

        /// <summary>
        /// Představí modální dialog pro interaktivní výměr certifikátu z úložiště.
        /// </summary>
        /// <param name="storeName">Jméno úložiště.</param>
        /// <param name="storeLocation">Umístění úložiště.</param>
        /// <returns>Navrácen vybraný certifikát nebo null.</returns>
        public static X509Certificate2 SelectCertificateFromStore(StoreName storeName, StoreLocation storeLocation)
        {
            return SelectCertificateFromStore(storeName, storeLocation, Resources.UI_CertificateStoreTitle, Resources.UI_CertificateStoreMessage);
        }

        /// <summary>
        /// Představí modální dialog pro interaktivní výměr certifikátu z úložiště.
        /// </summary>
        /// <param name="storeName">Jméno úložiště.</param>
        /// <param name="storeLocation">Umístění úložiště.</param>
        /// <param name="dialogTitle">Titulek dialogu pro výměr certifikátu.</param>
        /// <param name="dialogMessage">Zpráva v dialogu pro výměr certifikátu.</param>
        /// <returns>Navrácen vybraný certifikát nebo null.</returns>
        public static X509Certificate2 SelectCertificateFromStore(StoreName storeName, StoreLocation storeLocation, string dialogTitle, string dialogMessage)
        {
            return SelectCertificateFromStore(storeName, storeLocation, dialogTitle, dialogMessage, IntPtr.Zero);
        }

        /// <summary>
        /// Představí modální dialog pro interaktivní výměr certifikátu z úložiště.
        /// </summary>
        /// <param name="storeName">Jméno úložiště.</param>
        /// <param name="storeLocation">Umístění úložiště.</param>
        /// <param name="dialogTitle">Titulek dialogu pro výměr certifikátu.</param>
        /// <param name="dialogMessage">Zpráva v dialogu pro výměr certifikátu.</param>
        /// <param name="parent">Předek dialogu.</param>
        /// <returns>Navrácen vybraný certifikát nebo null.</returns>
        public static X509Certificate2 SelectCertificateFromStore(StoreName storeName, StoreLocation storeLocation, string dialogTitle, string dialogMessage, IntPtr parent)
        {
            X509Store store = null;

            try
            {
                //
                // provest načtení system key storu
                //
                store = new X509Store(storeName, storeLocation);
                store.Open(OpenFlags.OpenExistingOnly);

                // get certificates with enabled validation period (remove any outdated certificates)
                X509Certificate2Collection validStoreCerts = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, true);

                // vypsat certifikáty z kolekce - X509Certificate2UI
                X509Certificate2Collection selectedCerts = X509Certificate2UI.SelectFromCollection(validStoreCerts,
                    dialogTitle,
                    dialogMessage,
                    X509SelectionFlag.SingleSelection,
                    parent);

                // předpokladem je SingleSelection, tudíž by v kolekci měl být právě jeden prvek nebo null, pokud uživatel nevybral žádný certifikát
                if (selectedCerts != null && selectedCerts.Count > 0)
                {
                    return selectedCerts[0];
                }

            }
            catch (Exception exc)
            {
                throw new Exception(String.Format("Error - SelectCertificateFromStore - storeName: {0}, storeLocation: {1}",
                    storeName, storeLocation), exc);
            }
            finally
            {
                if (store != null) store.Close();
            }

            return null;
        }

        /// <summary>
        /// Vrací jméno certifikátu jako CN hodnotu z položky Subject.
        /// </summary>
        /// <param name="certificate">Certifikát (X509 instance).</param>
        /// <returns></returns>
        public static String GetFriendlyName(System.Security.Cryptography.X509Certificates.X509Certificate certificate)
        {
            AssertHelper.AssertIsNotNull(certificate);

            X509Certificate2 cert = certificate as X509Certificate2;
            if (cert == null)
            {
                // hack - problém s get_FriendlyName 
                // http://blogs.msdn.com/b/shawnfa/archive/2009/02/16/net-4-0-readying-x509certificate2-enhancements.aspx
                cert = new X509Certificate2(certificate);
            }

            //
            // provest test certifikátu
            //
            if (!String.IsNullOrEmpty(cert.FriendlyName))
            {
                return cert.FriendlyName;
            }

            return GetCertificateInfo(cert, "CN");
        }

        public static String GetCertificateInfo(X509Certificate certificate, string key)
        {
            AssertHelper.AssertIsNotNull(certificate);

            X509Certificate2 cert = certificate as X509Certificate2;
            if (cert == null)
            {
                // hack - problém s get_FriendlyName 
                // http://blogs.msdn.com/b/shawnfa/archive/2009/02/16/net-4-0-readying-x509certificate2-enhancements.aspx
                cert = new X509Certificate2(certificate);
            }

            IDictionary<string, string> items = ParseCertificateInfo(cert.SubjectName.Decode(X500DistinguishedNameFlags.UseNewLines), Environment.NewLine);

            // return
            return items.ContainsKey(key) ? items[key] : String.Empty;
        }

        private static IDictionary<string, string> ParseCertificateInfo(String info, string itemDelimiter)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            if (String.IsNullOrEmpty(info))
                return result;

            string[] items = info.Split(new string[] { itemDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string item in items)
            {
                string[] itemParts = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                if (itemParts.Length > 1)
                {
                    result[itemParts[0].Trim()] = itemParts[1].Trim();
                }
                else
                {
                    result[itemParts[0].Trim()] = string.Empty;
                }
            }

            return result;
        }

#endif

        #endregion

#endregion
    }
}
