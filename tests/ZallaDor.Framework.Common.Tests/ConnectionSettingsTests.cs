/*
 * Tests ConnectionSettings: PropertyChanged must fire only for real changes. GetWebProxy must
 * build a proxy from server and port and add credentials only when authentication is needed. A bad
 * address or null settings must end in an ArgumentException with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xunit;
using ZallaDor.Framework.Common;
using ZallaDor.Framework.Common.Extended;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common.Tests
{
    public class ConnectionSettingsTests
    {
        [Fact]
        public void PropertyChangedFiresOncePerRealChange()
        {
            var settings = new ConnectionSettings();
            var changed = new List<string>();
            settings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // This assignment, the port set to DefaultProxyPort and the repeated ProxyServer and
            // IsAuthenticationNeeded assignments raise no event; the expected list holds each of
            // the five real changes once, in order.
            settings.ConnectionType = ConnectionType.Automatic;
            settings.ProxyPort = ConnectionSettings.DefaultProxyPort;
            settings.ProxyServer = "proxy.example";
            settings.ProxyServer = "proxy.example";
            settings.ProxyPort = 3128;
            settings.ProxyUser = "user";
            settings.ProxyPassword = "secret";
            settings.IsAuthenticationNeeded = true;
            settings.IsAuthenticationNeeded = true;

            Assert.Equal(new[] { "ProxyServer", "ProxyPort", "ProxyUser", "ProxyPassword", "IsAuthenticationNeeded" }, changed);
        }

        [Fact]
        public void GetWebProxyAddsCredentialsOnlyWhenNeeded()
        {
            var settings = new ConnectionSettings { ProxyServer = "proxy.example", ProxyPort = 3128, ProxyUser = "user", ProxyPassword = "secret" };

            var proxy = ConnectionSettings.GetWebProxy(settings);
            Assert.Equal(new Uri("http://proxy.example:3128/"), proxy.Address);
            Assert.Null(proxy.Credentials);

            settings.IsAuthenticationNeeded = true;
            var credential = Assert.IsType<NetworkCredential>(ConnectionSettings.GetWebProxy(settings).Credentials);
            Assert.Equal("user", credential.UserName);
            Assert.Equal("secret", credential.Password);
        }

        [Fact]
        public void BadAddressEndsInArgumentException()
        {
            var expected = string.Format(Resources.EXC_WrongProxyAddress, Environment.NewLine);
            // The host contains a space; the error carries the resource message formatted with a
            // newline and keeps the cause as InnerException, and null settings give the same
            // message.
            var e = Assert.Throws<ArgumentException>(() => ConnectionSettings.GetWebProxy(new ConnectionSettings { ProxyServer = "bad host" }));
            Assert.Equal(expected, e.Message);
            Assert.NotNull(e.InnerException);
            Assert.Equal(expected, Assert.Throws<ArgumentException>(() => ConnectionSettings.GetWebProxy(null)).Message);
        }
    }
}
