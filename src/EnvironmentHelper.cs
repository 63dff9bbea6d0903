/*
 * Reads the local machine registry to find which .NET Framework releases and service packs are
 * installed, and reports them as one combined DotNetVersions flag value. It can also return the
 * registry "Version" string for a chosen release. GetDotNetVersions ORs together the result of
 * GetVer_10 and one GetVer_xx call per release key. Each of these opens its key under HKLM, reads
 * values through GetDWordValue or directly, and contributes NotInstalled when the key or value is
 * absent. GetDotNetVersion matches the given flags against each release's flag group in a fixed
 * order and reads that key's Version value. The only shared state is the readonly key paths.
 */
using System;
using ZallaDor.Framework.Common.Properties;
using Microsoft.Win32;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// Contains methods for getting environment information
	/// </summary>
	public static class EnvironmentHelper
	{
		/// <summary>
		/// Registry paths under HKLM, one per release. The two Active Setup component keys are both
		/// read for 1.0: the first sets the plain 1.0 flags, the second the _Tablet flags.
		/// </summary>
		private static readonly string net40keyClient = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client";
		private static readonly string net40keyFull = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
		private static readonly string net35key = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5";
		private static readonly string net30key = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.0";
		private static readonly string net20key = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v2.0.50727";
		private static readonly string net11key = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v1.1.4322";
		private static readonly string net10keyPc = @"Software\Microsoft\Active Setup\Installed Components\{78705f0d-e8db-4b2d-8193-982bdda15ecd}";
		private static readonly string net10keyTab = @"Software\Microsoft\Active Setup\Installed Components\{FDC11A6F-17D1-48f9-9EA3-9051954BAA24}";

		/// <summary>
		/// The helpers do not depend on each other, so the order of the OR terms does not change
		/// the result.
		/// </summary>
		public static DotNetVersions GetDotNetVersions()
		{
			return DotNetVersions.NotInstalled | GetVer_10()
				| GetVer_xx(net11key, DotNetVersions.Ver_01_01_Or, DotNetVersions.Ver_01_01_Sp1, DotNetVersions.Ver_01_01_Sp1)
				| GetVer_xx(net20key, DotNetVersions.Ver_02_00_Or, DotNetVersions.Ver_02_00_Sp1, DotNetVersions.Ver_02_00_Sp2)
					| GetVer_xx(net30key, DotNetVersions.Ver_03_00_Or, DotNetVersions.Ver_03_00_Sp1, DotNetVersions.Ver_03_00_Sp2)
							| GetVer_xx(net35key, DotNetVersions.Ver_03_05_Or, DotNetVersions.Ver_03_05_Sp1, DotNetVersions.Ver_03_05_Sp2)
									| GetVer_xx(net40keyClient, DotNetVersions.Ver_04_00_Client_Or, DotNetVersions.Ver_04_00_Client_Sp1, DotNetVersions.Ver_04_00_Client_Sp2)
											| GetVer_xx(net40keyFull, DotNetVersions.Ver_04_00_Full_Or, DotNetVersions.Ver_04_00_Full_Sp1, DotNetVersions.Ver_04_00_Full_Sp2);
		}

		/// <summary>
		/// Returns null when the value is absent. A DWord comes back boxed as int and a QWord as
		/// long, and unboxing must name that exact type, hence the switch. Any other kind, such as
		/// a string, throws instead of returning null.
		/// </summary>
		private static long? GetDWordValue(RegistryKey key, string valueName)
		{
			var val = key.GetValue(valueName);

			if (null == val)
				return null;

			var kind = key.GetValueKind(valueName);
			switch (kind)
			{
				case RegistryValueKind.DWord:
					return (int)val;
				case RegistryValueKind.QWord:
					return (long)val;
				default:
					throw new ApplicationException(string.Format("Unexpected registry value kind: {0}", kind));
			}
		}

		/// <summary>
		/// Uses the first group below in which any one flag is fully set. For example, a value
		/// holding both 2.0 and 3.5 flags yields the 2.0 version string. Returns an empty string
		/// when nothing matches or the key or value is missing.
		/// </summary>
		public static string GetDotNetVersion(DotNetVersions dotNetVersion)
		{
			var ret = string.Empty;
			if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_01_00_Or, DotNetVersions.Ver_01_00_Sp1, DotNetVersions.Ver_01_00_Sp2, DotNetVersions.Ver_01_00_Sp3))
				ret = GetDotNetXXVersion(net10keyPc);
			else if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_01_00_Sp2_Tablet, DotNetVersions.Ver_01_00_Sp3_Tablet))
				ret = GetDotNetXXVersion(net10keyTab);
			else if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_01_01_Or, DotNetVersions.Ver_01_01_Sp1))
				ret = GetDotNetXXVersion(net11key);
			else if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_02_00_Or, DotNetVersions.Ver_02_00_Sp1, DotNetVersions.Ver_02_00_Sp2))
				ret = GetDotNetXXVersion(net20key);
			else if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_03_00_Or, DotNetVersions.Ver_03_00_Sp1, DotNetVersions.Ver_03_00_Sp2))
				ret = GetDotNetXXVersion(net30key);
			else if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_03_05_Or, DotNetVersions.Ver_03_05_Sp1, DotNetVersions.Ver_03_05_Sp2))
				ret = GetDotNetXXVersion(net35key);
			else if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_04_00_Client_Or, DotNetVersions.Ver_04_00_Client_Sp1, DotNetVersions.Ver_04_00_Client_Sp2))
				ret = GetDotNetXXVersion(net40keyClient);
			else if (VersionContainsVersions(dotNetVersion, DotNetVersions.Ver_04_00_Full_Or, DotNetVersions.Ver_04_00_Full_Sp1, DotNetVersions.Ver_04_00_Full_Sp2))
				ret = GetDotNetXXVersion(net40keyFull);
			return ret;
		}

		private static bool VersionContainsVersions(DotNetVersions version, params DotNetVersions[] versions)
		{
			foreach (DotNetVersions ver in versions)
				if ((version & ver) == ver) return true;
			return false;
		}

		private static string GetDotNetXXVersion(string keyName)
		{
			var ret = string.Empty;
			// OpenSubKey returns null for an absent key, and the key is opened read-only.
			using (var key = Registry.LocalMachine.OpenSubKey(keyName))
			{
				if (null != key)
				{
					var val = key.GetValue("Version");
					// A Version value of any kind other than string is ignored, leaving the empty
					// string.
					if (null != val && RegistryValueKind.String == key.GetValueKind("Version")) ret = (string)val;
				}
			}
			return ret;
		}

		private static DotNetVersions GetVer_xx(string keyName, DotNetVersions or, DotNetVersions sp1, DotNetVersions sp2)
		{
			DotNetVersions ret = DotNetVersions.NotInstalled;
			using (var key = Registry.LocalMachine.OpenSubKey(keyName))
			{
				if (null != key)
				{
					// Only the presence of Install is checked, not its value.
					if (GetDWordValue(key, "Install").HasValue)
					{
						ret = or;
						var sp = GetDWordValue(key, "SP");
						if (sp.HasValue)
						{
							// Service packs are cumulative: SP 2 gives or | sp1 | sp2. SP 0, or
							// any value above 2, leaves only or.
							if (1 == sp.Value) ret |= sp1;
							else if (2 == sp.Value) ret |= sp1 | sp2;
						}
					}
				}
			}
			return ret;
		}

		private static DotNetVersions GetVer_10()
		{
			DotNetVersions ret = DotNetVersions.NotInstalled;
			using (var key = Registry.LocalMachine.OpenSubKey(net10keyPc))
			{
				if (null != key)
				{
					// The "as string" cast yields null for a non-string value, which is then
					// skipped. Version strings not listed leave the result at NotInstalled.
					var val = key.GetValue("Version") as string;
					if (!string.IsNullOrEmpty(val))
					{
						if ("1.0.3705.0" == val) ret = DotNetVersions.Ver_01_00_Or;
						else if ("1.0.3705.1" == val) ret = DotNetVersions.Ver_01_00_Or | DotNetVersions.Ver_01_00_Sp1;
						else if ("1.0.3705.2" == val) ret = DotNetVersions.Ver_01_00_Or | DotNetVersions.Ver_01_00_Sp1 | DotNetVersions.Ver_01_00_Sp2;
						else if ("1.0.3705.3" == val) ret = DotNetVersions.Ver_01_00_Or | DotNetVersions.Ver_01_00_Sp1 | DotNetVersions.Ver_01_00_Sp2 | DotNetVersions.Ver_01_00_Sp3;
					}
				}
			}

			using (var key = Registry.LocalMachine.OpenSubKey(net10keyTab))
			{
				if (null != key)
				{
					var val = key.GetValue("Version") as string;
					if (!string.IsNullOrEmpty(val))
					{
						// A recognised value here replaces, rather than adds to, whatever the
						// first key set.
						if ("1.0.3705.2" == val) ret = DotNetVersions.Ver_01_00_Or | DotNetVersions.Ver_01_00_Sp1 | DotNetVersions.Ver_01_00_Sp2_Tablet;
						else if ("1.0.3705.3" == val) ret = DotNetVersions.Ver_01_00_Or | DotNetVersions.Ver_01_00_Sp1 | DotNetVersions.Ver_01_00_Sp2_Tablet | DotNetVersions.Ver_01_00_Sp3_Tablet;
					}
				}
			}
			return ret;
		}
	}
}
