using System;
using System.IO;
using System.Linq;
using ZallaDor.Framework;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// Containes assertion methods
	/// </summary>
	public static class AssertHelper
	{
		/// <summary>
		/// Asserts the given object is null.
		/// </summary>
		/// <typeparam name="T">The type of the object.</typeparam>
		/// <param name="obj">The object.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsNull<T>(T obj)
		{
			// obj is checked at its static type T. For a non-nullable value type it is never null,
			// so this always throws.
			if (null != obj) throw new BradatiaValidationException(Resources.EXC_Object_Not_Initialized, typeof(T).FullName);
		}

		/// <summary>
		/// Asserts the given object is not null.
		/// </summary>
		/// <typeparam name="T">The type of the object.</typeparam>
		/// <param name="obj">The object.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsNotNull<T>(T obj)
		{
			// For a non-nullable value type this never throws, even for a default value such as 0.
			// The message names typeof(T), not the runtime type.
			if (null == obj) throw new BradatiaValidationException(Resources.EXC_Object_Not_Initialized, typeof(T).FullName);
		}

		/// <summary>
		/// Asserts the given string is empty.
		/// </summary>
		/// <param name="str">The string.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsEmpty(string str)
		{
			// The null check runs first so Length is never read on null. A null string fails with
			// the not-initialized error, not the not-empty one.
			AssertIsNotNull(str);
			if (0 != str.Length) throw new BradatiaValidationException(Resources.EXC_String_Is_Not_Empty);
		}

		/// <summary>
		/// Asserts the given array is initialized and empty.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsEmpty(Array array)
		{
			// A null array fails with the not-initialized error before Length is read.
			AssertIsNotNull(array);
			if (0 != array.Length) throw new BradatiaValidationException(Resources.EXC_Array_Is_Not_Empty);
		}

		/// <summary>
		/// Asserts the given string is not null and not empty.
		/// </summary>
		/// <param name="str">The string.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsNotEmpty(string str)
		{
			// Null and empty strings fail with different messages.
			AssertIsNotNull(str);
			if (0 == str.Length) throw new BradatiaValidationException(Resources.EXC_String_Is_Empty);
		}

		/// <summary>
		/// Asserts the given array is not empty and initialized.
		/// </summary>
		/// <param name="array">The array.</param>
		public static void AssertIsNotEmpty(Array array)
		{
			AssertIsNotNull(array);
			if (0 == array.Length) throw new BradatiaValidationException(Resources.EXC_Array_Is_Empty);
		}

		/// <summary>
		/// Asserts the given object is of the desired type.
		/// </summary>
		/// <typeparam name="T">The desired type of the object.</typeparam>
		/// <param name="obj">The object.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsType<T>(object obj)
		{
			// The static type here is object, so a null failure names System.Object rather than T.
			AssertIsNotNull(obj);
			var type = obj.GetType();
			// Only an exact type match passes, so an instance of a derived class fails here.
			// AssertIsBaseType accepts subclasses.
			if (!typeof(T).Equals(type)) throw new BradatiaValidationException(Resources.EXC_Object_Not_Of_ExpectedType, type.FullName, typeof(T));
		}

		/// <summary>
		/// Asserts the given object is of the desired type or derives from it.
		/// </summary>
		/// <typeparam name="T">The desired type of the object.</typeparam>
		/// <param name="obj">The object.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsBaseType<T>(object obj)
		{
			AssertIsNotNull(obj);
			var type = typeof(T);
			// IsSubclassOf does not look at implemented interfaces. If T is an interface, every
			// object fails this check.
			if (!(obj.GetType().Equals(type) || obj.GetType().IsSubclassOf(type))) throw new BradatiaValidationException(Resources.EXC_Object_Not_Of_ExpectedBaseType, obj.GetType().FullName, typeof(T));
		}

		/// <summary>
		/// Asserts the given object is a string.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertIsString(object obj)
		{
			// string is sealed, so an exact type check and a base type check give the same answer.
			AssertIsType<String>(obj);
		}

		/// <summary>
		/// Asserts the given objects are equal.
		/// </summary>
		/// <param name="arg1">The argument 1.</param>
		/// <param name="arg2">The argument 2.</param>
		public static void AssertAreEqual<T>(T arg1, T arg2)
		{
			// arg1 must be non-null even when arg2 is also null. arg1's Equals override decides
			// equality.
			AssertIsNotNull(arg1);
			if (!arg1.Equals(arg2)) throw new BradatiaValidationException(Resources.EXC_Objects_Not_Equal, arg1, arg2);
		}

		/// <summary>
		/// Asserts the given objects are not equal.
		/// </summary>
		/// <param name="arg1">The argument 1.</param>
		/// <param name="arg2">The argument 2.</param>
		public static void AssertAreNotEqual<T>(T arg1, T arg2)
		{
			AssertIsNotNull(arg1);
			if (arg1.Equals(arg2)) throw new BradatiaValidationException(Resources.EXC_Objects_Equal, arg1, arg2);
		}

		/// <summary>
		/// Asserts the file exists.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertFileExists(string fileName)
		{
			// File.Exists returns false rather than throwing for null, empty or invalid paths and
			// for paths it cannot access. A path to a folder also fails here.
			if (!File.Exists(fileName)) throw new BradatiaValidationException(Resources.EXC_FileDoesNotExist);
		}

		/// <summary>
		/// Asserts the folder exists.
		/// </summary>
		/// <param name="folderName">Name of the folder.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertFolderExists(string folderName)
		{
			// Directory.Exists returns false rather than throwing for null, empty, invalid or
			// inaccessible paths. A path to a file also fails here.
			if (!Directory.Exists(folderName)) throw new BradatiaValidationException(Resources.EXC_FolderDoesNotExist);
		}

		/// <summary>
		/// Asserts the file does not exists.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertFileDoesNotExists(string fileName)
		{
			if (File.Exists(fileName)) throw new BradatiaValidationException(Resources.EXC_FileExists);
		}

		/// <summary>
		/// Asserts the folder does not exists.
		/// </summary>
		/// <param name="folderName">Name of the folder.</param>
		/// <exception cref="BradatiaValidationException">Thrown when assert is failed.</exception>
		public static void AssertFolderDoesNotExists(string folderName)
		{
			if (Directory.Exists(folderName)) throw new BradatiaValidationException(Resources.EXC_FolderExists);
		}
	}
}
