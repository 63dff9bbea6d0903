using System;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// Arithmetic methods and 2^x calculations
	/// </summary>
	public static class MathHelper
	{
		/// <summary>
		/// Gets the number of bits per byte. 
		/// It is 8 in fact.
		/// </summary>
		public static int BitsPerByte
		{
			get
			{
				// Computed as log2(256) = 8 in floating point, then truncated to int.
				return (int)Math.Log(256, 2);
			}
		}
	}
}
