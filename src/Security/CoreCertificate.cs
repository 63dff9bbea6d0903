using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ZallaDor.Framework.Common.Security
{
    public class CoreCertificate
    {
        private X509Certificate2 _Certificate;

        public X509Certificate2 Certificate
        {
            get { return _Certificate; }
        }

#if !NETCOREAPP1_1
        public AsymmetricAlgorithm PrivateKey
        {
            get { return _Certificate.PrivateKey; }
        }
#endif

        public PublicKey PublicKey
        {
            get { return _Certificate.PublicKey; }
        }

        public string SerialNumber
        {
            get { return _Certificate.SerialNumber; }
        }

        #region ctor

        public CoreCertificate(X509Certificate2 certificate)
        {
            _Certificate = certificate;
        }

        #endregion
    }
}
