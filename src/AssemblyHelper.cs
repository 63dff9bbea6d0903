using System;
using System.Reflection;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// Contains methods for assembly operations.
	/// </summary>
	public static class AssemblyHelper
	{
		/// <summary>
		/// Gets the version of executing assembly.
		/// </summary>
		/// <returns>The version of executing assembly.</returns>
		[Obsolete("Executing assembly is always ZallaDor.Framework.Common.dll!", true)]
		public static Version GetExecutingAssemblyVersion()
		{
			// The executing assembly here is this library itself, not the caller. The Obsolete
			// error flag turns any call into a compile error.
			return GetAssemblyVersion(Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Gets the version of calling assembly.
		/// </summary>
		/// <returns>The version of calling assembly.</returns>
		public static Version GetCallingAssemblyVersion()
		{
			// Reports the assembly that called this method. A helper that wraps this call
			// therefore reports its own version.
			return GetAssemblyVersion(Assembly.GetCallingAssembly());
		}

		/// <summary>
		/// Gets the version of entry assembly.
		/// </summary>
		/// <returns>The version of entry assembly.</returns>
		public static Version GetEntryAssemblyVersion()
		{
			return GetAssemblyVersion(Assembly.GetEntryAssembly());
		}

		/// <summary>
		/// Gets the version of given assembly.
		/// </summary>
		/// <param name="asm">The assembly.</param>
		/// <returns>The version.</returns>
		public static Version GetAssemblyVersion(Assembly asm)
		{
			// asm must not be null because it is dereferenced without a check.
			return asm.GetName().Version;
		}
	}
}
