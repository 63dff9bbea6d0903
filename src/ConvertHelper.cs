using System;
using System.ComponentModel;
using System.Globalization;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// Contains methods for conversions.
	/// </summary>
	public static class ConvertHelper
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <typeparam name="T">The type of target.</typeparam>
		/// <param name="val">The value.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The converted value.</returns>
		public static T GetValue<T>(string val, T defaultValue)
		{
			// Null and empty text return the default without consulting the converter.
			if (String.IsNullOrEmpty(val)) return defaultValue;
			Type t = typeof(T);
			TypeConverter tc = TypeDescriptor.GetConverter(t);
			try
			{
				// Any failure, including text the converter rejects or a target type it cannot
				// convert to, is swallowed and yields the default.
				return (T)tc.ConvertFrom(val);
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="val">The value.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The converted value.</returns>
		public static DateTime GetValue(string val, DateTime defaultValue)
		{
			if (String.IsNullOrEmpty(val)) return defaultValue;
			DateTime dtValue;
			// Parsing follows the current culture's date format, so the same text can give
			// different dates on different machines.
			if (DateTime.TryParse(val, out dtValue)) return dtValue;
			return defaultValue;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="val">The value.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The converted value.</returns>
		public static int GetValue(string val, int defaultValue)
		{
			if (String.IsNullOrEmpty(val)) return defaultValue;
			int intValue;
			// Out-of-range text such as "3000000000" fails TryParse and returns the default.
			if (Int32.TryParse(val, out intValue)) return intValue;
			return defaultValue;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="val">The value.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The converted value.</returns>
		public static bool GetValue(string val, bool defaultValue)
		{
			if (String.IsNullOrEmpty(val)) return defaultValue;
			bool boolValue;
			if (Boolean.TryParse(val, out boolValue)) return boolValue;
			// Fallback spellings are compared ordinally, ignoring case. "0" and "no" give false,
			// "1" and "yes" give true, and anything else, for example "on", gives the default.
			if (0 == String.Compare(val, "0", CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase)) return false;
			if (0 == String.Compare(val, "false", CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase)) return false;
			if (0 == String.Compare(val, "no", CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase)) return false;
			if (0 == String.Compare(val, "1", CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase)) return true;
			if (0 == String.Compare(val, "true", CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase)) return true;
			if (0 == String.Compare(val, "yes", CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase)) return true;
			return defaultValue;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="val">The value.</param>
		/// <returns>The converted value.</returns>
		public static string GetValue(bool val)
		{
			// Writes "1" or "0", which GetValue(string, bool) reads back to the same value.
			return val ? "1" : "0";
		}
	}
}
