#if NETCOREAPP1_1
#else
using System.Security.Cryptography.X509Certificates;

using NLog;
#endif

namespace ZallaDor.Framework.Common.Security
{
    public class CoreCertificateStore
    {
#if NETCOREAPP1_1
#else
        private static Logger _Logger = LogManager.GetCurrentClassLogger();
        
        private X509Store _Storage = new X509Store(StoreName.My, StoreLocation.CurrentUser);


        #region ctor - cros implementace

        public CoreCertificateStore(string storageName)
            : this(storageName, CoreStoreLocation.CurrentUser)
        {
        }

        public CoreCertificateStore(string storeName, string storeLocation)
        {
            _Storage = new X509Store(MapStoreName(storeName), MapStoreLocation(storeLocation));
        }

        public CoreCertificateStore(string storeName, CoreStoreLocation storeLocation)
        {
            StoreLocation storeLoc = storeLocation == CoreStoreLocation.LocalMachine ? StoreLocation.LocalMachine : StoreLocation.CurrentUser;
            _Storage = new X509Store(MapStoreName(storeName), storeLoc);
        }

        #endregion

        #region Private Methods

        private StoreLocation MapStoreLocation(string storeLocation)
        {
            string[] values = System.Enum.GetNames(typeof(StoreLocation));

            foreach (string val in values)
            {
                if (val == storeLocation)
                {
                    return (StoreLocation)System.Enum.Parse(typeof(StoreLocation), val);
                }
            }

            return StoreLocation.CurrentUser;
        }

        private StoreName MapStoreName(string storeName)
        {
            string[] values = System.Enum.GetNames(typeof(StoreName));

            foreach (string val in values)
            {
                if (val == storeName)
                {
                    return (StoreName)System.Enum.Parse(typeof(StoreName), val);
                }
            }

            return StoreName.My;
        }

        #endregion
#endif
        #region cert by... methods

        public CoreCertificate CertificateBySerialNumber(string serialNumber)
        {
#if NETCOREAPP1_1
            return new CoreCertificate(null);
#else
            _Logger.Debug("Hledání certifikátu {0} v StorageLocation:{1} StorageName:{2}",
               serialNumber, System.Enum.GetName(typeof(StoreLocation), _Storage.Location), _Storage.Name);


            X509Certificate2 cert = null;

            _Storage.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Enumerator x509Enumerator = _Storage.Certificates.GetEnumerator();
            while (x509Enumerator.MoveNext())
            {
                X509Certificate2 certTmp = x509Enumerator.Current;

                if (certTmp.SerialNumber == serialNumber)
                {
                    cert = certTmp;
                    break;
                }
            }
            
            _Storage.Close();

            return new CoreCertificate(cert);
#endif
        }

        public CoreCertificate CertificateByUniqueId(CoreCertificateUniqueId certUniqueId)
        {
#if NETCOREAPP1_1
            return new CoreCertificate(null);
#else
            _Logger.Debug("Hledání certifikátu {0} v StorageLocation:{1} StorageName:{2}",
               certUniqueId.UniqueID, System.Enum.GetName(typeof(StoreLocation), _Storage.Location), _Storage.Name);


            X509Certificate2 cert = null;

            _Storage.Open(OpenFlags.OpenExistingOnly);

            X509Certificate2Enumerator x509Enumerator = _Storage.Certificates.GetEnumerator();
            while (x509Enumerator.MoveNext())
            {
                X509Certificate2 certTmp = x509Enumerator.Current;

                if ((certTmp.SerialNumber == certUniqueId.SerialNumber) && (certTmp.Issuer == certUniqueId.Issuer))
                {
                    cert = certTmp;
                    break;
                }
            }
            
            _Storage.Close();

            return new CoreCertificate(cert);
#endif

        }

        public CoreCertificate CertificateByUniqueId(string uniqueId)
        {
            return CertificateByUniqueId(new CoreCertificateUniqueId(uniqueId));
        }

        #endregion
    }
}
