using System;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// Contains methods for string operations.
	/// </summary>
	public static class StringHelper
	{
		/// <summary>
		/// Replaces the format items in the given format with the string representations of the arguments.
		/// </summary>
		/// <param name="format">The composite format string.</param>
		/// <param name="args">The objects to format.</param>
		/// <returns>The formatted string.</returns>
		public static string Format(string format, params object[] args)
		{
			return String.Format(format, args);
		}
	}
}
