/*
 * Holds proxy connection settings and notifies INotifyPropertyChanged listeners only when a setter
 * receives a value different from the stored one. A new instance starts from the public static
 * defaults, with an empty user and password and authentication off. GetWebProxy builds a
 * System.Net WebProxy from an instance, adds credentials only when authentication is flagged, and
 * rethrows any construction failure as an ArgumentException that wraps the original exception.
 */
using System;
using System.ComponentModel;
using System.Net;
using ZallaDor.Framework.Common.Extended;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common
{
    public class ConnectionSettings : INotifyPropertyChanged
    {
        public static readonly string DefaultProxyServer = "proxy.server.local";
        public static readonly int DefaultProxyPort = 8888;
        public static readonly ConnectionType DefaultConnectionType = ConnectionType.Automatic;

        /// <summary>
        /// Initialised from the static defaults, so a fresh instance reports exactly those values
        /// until a setter changes them.
        /// </summary>
        private ConnectionType _connectionType = DefaultConnectionType;
        private String _proxyUser = string.Empty;
        private String _proxyPassword = string.Empty;
        private String _proxyServer = DefaultProxyServer;
        private int _proxyPort = DefaultProxyPort;
        private bool _isAuthenticationNeeded;

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set
            {
                // Assigning the current value raises no event, so listeners see only real changes.
                if (value != _connectionType)
                {
                    _connectionType = value;
                    NotifyPropertyChanged("ConnectionType");
                }
            }
        }

        public String ProxyUser
        {
            get { return _proxyUser; }
            set
            {
                // The static String.Equals compares ordinally and accepts null on either side, so
                // replacing the initial empty string with null still counts as a change.
                if (!String.Equals(value, _proxyUser))
                {
                    _proxyUser = value;
                    NotifyPropertyChanged("ProxyUser");
                }
            }
        }

        public String ProxyPassword
        {
            get { return _proxyPassword; }
            set
            {
                if (!String.Equals(value, _proxyPassword))
                {
                    _proxyPassword = value;
                    NotifyPropertyChanged("ProxyPassword");
                }
            }
        }

        public String ProxyServer
        {
            get { return _proxyServer; }
            set
            {
                if (!String.Equals(value, _proxyServer))
                {
                    _proxyServer = value;
                    NotifyPropertyChanged("ProxyServer");
                }
            }
        }

        public int ProxyPort
        {
            get { return _proxyPort; }
            set
            {
                if (value != _proxyPort)
                {
                    _proxyPort = value;
                    NotifyPropertyChanged("ProxyPort");
                }
            }
        }

        public bool IsAuthenticationNeeded
        {
            get { return _isAuthenticationNeeded; }
            set
            {
                if (value != _isAuthenticationNeeded)
                {
                    _isAuthenticationNeeded = value;
                    NotifyPropertyChanged("IsAuthenticationNeeded");
                }
            }
        }

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed must match the property name exactly, because listeners such as data
        /// bindings match it as a string.
        /// </summary>
        private void NotifyPropertyChanged(String property)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if
            // the last subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        public static WebProxy GetWebProxy(ConnectionSettings connSettings)
        {
            WebProxy webProxy;

            try
            {
                // A null connSettings also fails here and is reported through the same
                // ArgumentException.
                webProxy = new WebProxy(connSettings.ProxyServer, connSettings.ProxyPort);
            }
            catch (Exception e)
            {
                // Environment.NewLine is the only format argument passed to the localised message.
                throw new ArgumentException(
                    String.Format(Resources.EXC_WrongProxyAddress, Environment.NewLine),
                    e);
            }


            // When this is false, any stored user and password are ignored and Credentials stay
            // unset.
            if (connSettings.IsAuthenticationNeeded)
            {
                try
                {
                    webProxy.Credentials = new NetworkCredential(connSettings.ProxyUser, connSettings.ProxyPassword);
                }
                catch (Exception e)
                {
                    throw new ArgumentException(
                        String.Format(Resources.EXC_WrongProxyCredentials, Environment.NewLine),
                        e);
                }

            }

            return webProxy;
        }
    }
}
