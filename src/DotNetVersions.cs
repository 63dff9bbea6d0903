/*
 * Flag enum that gives each .NET Framework release and service pack one bit, so the versions found
 * on one machine combine with bitwise OR. NotInstalled is zero, the empty set, and the 23 named
 * flags use bits 0 to 22.
 */
using System;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// The .NET Framework releases and service packs found on the machine.
	/// </summary>
	[Flags]
	public enum DotNetVersions
	{
		NotInstalled = 0,
		Ver_01_00_Or = 1 << 0,
		Ver_01_00_Sp1 = 1 << 1,
		Ver_01_00_Sp2 = 1 << 2,
		Ver_01_00_Sp3 = 1 << 3,
		Ver_01_00_Sp2_Tablet = 1 << 4,
		Ver_01_00_Sp3_Tablet = 1 << 5,
		Ver_01_01_Or = 1 << 6,
		Ver_01_01_Sp1 = 1 << 7,
		Ver_02_00_Or = 1 << 8,
		Ver_02_00_Sp1 = 1 << 9,
		Ver_02_00_Sp2 = 1 << 10,
		Ver_03_00_Or = 1 << 11,
		Ver_03_00_Sp1 = 1 << 12,
		Ver_03_00_Sp2 = 1 << 13,
		Ver_03_05_Or = 1 << 14,
		Ver_03_05_Sp1 = 1 << 15,
		Ver_03_05_Sp2 = 1 << 16,
		Ver_04_00_Client_Or = 1 << 17,
		Ver_04_00_Client_Sp1 = 1 << 18,
		Ver_04_00_Client_Sp2 = 1 << 19,
		Ver_04_00_Full_Or = 1 << 20,
		Ver_04_00_Full_Sp1 = 1 << 21,
		Ver_04_00_Full_Sp2 = 1 << 22
	}
}
