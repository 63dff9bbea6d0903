/*
 * Tests EnvironmentHelper's .NET detection against registry keys written under HKEY_LOCAL_MACHINE.
 * The constructor and Dispose delete all three key trees, so each test starts and ends without
 * them, and running the tests needs write access to LocalMachine. Each test writes the values an
 * installed release would leave, then compares the combined DotNetVersions flags and the version
 * strings returned.
 */
using System;
using Microsoft.Win32;
using Xunit;
using ZallaDor.Framework.Common;

namespace ZallaDor.Framework.Common.Tests
{
    public class EnvironmentHelperTests : IDisposable
    {
        private const string Ndp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
        private const string Net10Pc = @"Software\Microsoft\Active Setup\Installed Components\{78705f0d-e8db-4b2d-8193-982bdda15ecd}";
        private const string Net10Tablet = @"Software\Microsoft\Active Setup\Installed Components\{FDC11A6F-17D1-48f9-9EA3-9051954BAA24}";

        public EnvironmentHelperTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            // false for throwOnMissingSubKey makes deleting an absent tree a no-op, which happens
            // on every clean start.
            foreach (var key in new[] { Ndp, Net10Pc, Net10Tablet })
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        private static void Write(string keyName, string name, object value)
        {
            // CreateSubKey opens the key or creates it; SetValue stores an int as a DWORD and a
            // string as a string value.
            using (var key = Registry.LocalMachine.CreateSubKey(keyName))
                key.SetValue(name, value);
        }

        [Fact]
        public void NothingInstalled()
        {
            Assert.Equal(DotNetVersions.NotInstalled, EnvironmentHelper.GetDotNetVersions());
            Assert.Equal(string.Empty, EnvironmentHelper.GetDotNetVersion(DotNetVersions.Ver_02_00_Or));
        }

        [Fact]
        public void ReadsReleasesServicePacksAndVersions()
        {
            // Traced: PC version 1.0.3705.3 gives Or plus Sp1 to Sp3. Under 2.0, SP 2 gives Or,
            // Sp1 and Sp2, and under 3.0, SP 1 gives Or and Sp1. Under 3.5, SP 3 adds only
            // Ver_03_05_Or, and v4 Full with Install 1 gives Full_Or.
            Write(Net10Pc, "Version", "1.0.3705.3");
            Write(Ndp + @"\v2.0.50727", "Install", 1);
            Write(Ndp + @"\v2.0.50727", "SP", 2);
            Write(Ndp + @"\v2.0.50727", "Version", "2.0.50727.4927");
            Write(Ndp + @"\v3.0", "Install", 1);
            Write(Ndp + @"\v3.0", "SP", 1);
            Write(Ndp + @"\v3.5", "Install", 1);
            Write(Ndp + @"\v3.5", "SP", 3);
            Write(Ndp + @"\v4\Full", "Install", 1);
            Write(Ndp + @"\v4\Full", "Version", "4.8.09032");

            Assert.Equal(DotNetVersions.Ver_01_00_Or | DotNetVersions.Ver_01_00_Sp1 | DotNetVersions.Ver_01_00_Sp2 | DotNetVersions.Ver_01_00_Sp3
                | DotNetVersions.Ver_02_00_Or | DotNetVersions.Ver_02_00_Sp1 | DotNetVersions.Ver_02_00_Sp2
                | DotNetVersions.Ver_03_00_Or | DotNetVersions.Ver_03_00_Sp1 | DotNetVersions.Ver_03_05_Or | DotNetVersions.Ver_04_00_Full_Or,
                EnvironmentHelper.GetDotNetVersions());
            Assert.Equal("1.0.3705.3", EnvironmentHelper.GetDotNetVersion(DotNetVersions.Ver_01_00_Sp3));
            // Asked with two flags, the method returns the 2.0 version string, not 4.8's; 3.0 has
            // no Version value, so it gives an empty string.
            Assert.Equal("2.0.50727.4927", EnvironmentHelper.GetDotNetVersion(DotNetVersions.Ver_02_00_Sp2 | DotNetVersions.Ver_04_00_Full_Or));
            Assert.Equal("4.8.09032", EnvironmentHelper.GetDotNetVersion(DotNetVersions.Ver_04_00_Full_Or));
            Assert.Equal(string.Empty, EnvironmentHelper.GetDotNetVersion(DotNetVersions.Ver_03_00_Or));
        }

        [Fact]
        public void TabletReplacesThePcResult()
        {
            Write(Net10Pc, "Version", "1.0.3705.3");
            Write(Net10Tablet, "Version", "1.0.3705.2");

            // With the tablet key present, 1.0.3705.2 yields Or, Sp1 and Sp2_Tablet, and none of
            // the PC flags from 1.0.3705.3, such as Sp3, appear.
            Assert.Equal(DotNetVersions.Ver_01_00_Or | DotNetVersions.Ver_01_00_Sp1 | DotNetVersions.Ver_01_00_Sp2_Tablet, EnvironmentHelper.GetDotNetVersions());
            Assert.Equal("1.0.3705.2", EnvironmentHelper.GetDotNetVersion(DotNetVersions.Ver_01_00_Sp2_Tablet));
        }

        [Fact]
        public void UnexpectedValueKindThrows()
        {
            // Install written as the string "1" instead of an integer makes detection throw
            // exactly ApplicationException.
            Write(Ndp + @"\v1.1.4322", "Install", "1");
            Assert.Throws<ApplicationException>(() => EnvironmentHelper.GetDotNetVersions());
        }
    }
}
