using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using ZallaDor.Framework.Common.Properties;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// Contains methods for file operations.
	/// </summary>
	public static class FileSystemHelper
	{
		/// <summary>
		/// Combines the given paths.
		/// </summary>
		/// <param name="paths">The paths to combine.</param>
		/// <returns>The combined path.</returns>
		/// <exception cref="BradatiaValidationException">Thrown when paths is null or does not include at least one directory.</exception>
		public static string CombinePath(params string[] paths)
		{
			// A null array fails with the not-initialized error, and an empty array fails with the
			// objects-equal error.
			AssertHelper.AssertIsNotNull(paths);
			AssertHelper.AssertAreNotEqual(paths.Length, 0);
			var target = paths[0];
			for (int i = 1; i < paths.Length; i++)
			{
				// Path.Combine discards everything before a rooted segment, so ("C:\a", "\b")
				// yields "\b". ("a", "b", "c") yields "a\b\c". A null segment throws
				// ArgumentNullException.
				target = Path.Combine(target, paths[i]);
			}
			return target;
		}

		/// <summary>
		/// Combines the filename.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="extension">The extension.</param>
		/// <returns>The combined filename</returns>
		public static string CombineFileName(string path, string fileName, string extension)
		{
			// The placeholder order is {0}{2}{1}, so the separator goes between name and
			// extension. A dot is added only when extension contains none, and a dot anywhere in
			// it counts. extension must not be null.
			return StringHelper.Format("{0}{2}{1}", CombinePath(path, fileName), extension, extension.Contains(".") ? string.Empty : ".");
		}

		/// <summary>
		/// Gets the files from a folder using a given regular expression.
		/// </summary>
		/// <param name="path">The path of the folder.</param>
		/// <param name="regexPattern">The regex pattern.</param>
		/// <returns>List of files matching regex pattern in the folder</returns>
		public static string[] GetFiles(string path, string regexPattern)
		{
			// The default options make matching case-insensitive and culture-invariant.
			return GetFiles(path, regexPattern, RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		}

		/// <summary>
		/// Gets the files from a folder using a given regular expression.
		/// </summary>
		/// <param name="path">The path of the folder.</param>
		/// <param name="regexPattern">The regex pattern.</param>
		/// <param name="regexOptions">The regex options.</param>
		/// <returns>List of files matching regex pattern in the folder</returns>
		public static string[] GetFiles(string path, string regexPattern, RegexOptions regexOptions)
		{
			return GetFiles(path, regexPattern, regexOptions, SearchOption.TopDirectoryOnly);
		}

		/// <summary>
		/// Gets the files from a folder using a given regular expression.
		/// </summary>
		/// <param name="path">The path of the folder.</param>
		/// <param name="regexPattern">The regex pattern.</param>
		/// <param name="regexOptions">The regex options.</param>
		/// <param name="searchOption">The search option.</param>
		/// <returns>List of files matching regex pattern in the folder</returns>
		public static string[] GetFiles(string path, string regexPattern, RegexOptions regexOptions, SearchOption searchOption)
		{
			return GetFiles(path, regexPattern, regexOptions, searchOption, "*.*");
		}

		public static string[] GetFiles(string path, string regexPattern, RegexOptions regexOptions, string searchPattern)
		{
			return GetFiles(path, regexPattern, regexOptions, SearchOption.TopDirectoryOnly, searchPattern);
		}

		/// <summary>
		/// Gets the files from a folder using a given regular expression.
		/// </summary>
		/// <param name="path">The path of the folder.</param>
		/// <param name="regexPattern">The regex pattern.</param>
		/// <param name="regexOptions">The regex options.</param>
		/// <param name="searchOption">The search option.</param>
		/// <param name="searchPattern">The file system search pattern.</param>
		/// <returns>List of files matching regex pattern in the folder</returns>
		public static string[] GetFiles(string path, string regexPattern, RegexOptions regexOptions, SearchOption searchOption, string searchPattern)
		{
			// Directory.GetFiles returns paths prefixed with path, so the regex is matched against
			// the whole path, not just the file name. An unanchored pattern can therefore match a
			// folder name.
			var files = System.IO.Directory.GetFiles(path, searchPattern, searchOption);
			IList<string> list = null;
			// When no files are found the result is an empty array, never null.
			if (null != files && 0 < files.Length)
			{
				list = new List<string>(files.Length);
				// The regex is built only after files are found, so an invalid pattern throws only
				// when the listing is non-empty.
				var rx = new Regex(regexPattern, regexOptions);
				files.ToList().ForEach(item => { if (rx.IsMatch(item)) list.Add(item); });
			}
			else
			{
				list = new List<string>(0);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Roots the given path. In other words, makes a relative path into absolute if the path given is relative.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		public static string RootPath(string path)
		{
			// A relative path is resolved against the entry assembly's folder, not the current
			// directory. This requires an entry assembly to exist.
			if (Path.IsPathRooted(path)) return path;
			FileInfo fi = new FileInfo(Assembly.GetEntryAssembly().Location);
			return CombinePath(fi.DirectoryName, path);
		}

		/// <summary>
		/// Loads the complete file and returns the contents as string.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns>The string of contents of the file.</returns>
		public static string LoadFile(string fileName)
		{
			// StreamReader detects the encoding from a byte order mark and falls back to UTF-8
			// when there is none.
			using (StreamReader sr = new StreamReader(fileName))
			{
				return sr.ReadToEnd();
			}
		}

		/// <summary>
		/// Loads the complete file and returns the contents as string using the given encoding.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="encoding">The encoding.</param>
		/// <returns>The string of contents of teh file.</returns>
		public static string LoadFile(string fileName, Encoding encoding)
		{
			// A byte order mark in the file still takes precedence over the given encoding.
			using (StreamReader sr = new StreamReader(fileName, encoding))
			{
				return sr.ReadToEnd();
			}
		}

		/// <summary>
		/// Loads the file contents and converts it to base64 string.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="encoding">The encoding to use while converting the file content to byte array.</param>
		/// <returns>Base64 conversion of the contents of the file.</returns>
		public static string LoadFileBase64(string fileName, Encoding encoding)
		{
			// The text is decoded and then re-encoded, so the bytes can differ from the file. A
			// byte order mark is dropped, and bytes the encoding cannot decode are replaced.
			return Convert.ToBase64String(encoding.GetBytes(LoadFile(fileName, encoding)));
		}

		/// <summary>
		/// Adds folder permission.
		/// </summary>
		/// <param name="directoryName">Name of the directory.</param>
		/// <param name="accountName">Name of the account.</param>
		/// <param name="rights">The rights.</param>
		/// <param name="controlType">Type of the control.</param>
		public static void AddDirectoryPermission(string directoryName, string accountName, FileSystemRights rights, AccessControlType controlType)
		{
			// The folder must exist; otherwise a validation error is thrown before any ACL is
			// read.
			AssertHelper.AssertFolderExists(directoryName);

			DirectoryInfo directoryInfo = new DirectoryInfo(directoryName);
			DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();

			// The first rule is InheritOnly and applies only to subfolders and files. The second
			// applies to the folder itself. SetAccessControl then writes the whole modified ACL
			// back.
			directorySecurity.AddAccessRule(new FileSystemAccessRule(accountName, rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, controlType));
			directorySecurity.AddAccessRule(new FileSystemAccessRule(accountName, rights, controlType));
			directoryInfo.SetAccessControl(directorySecurity);
		}

		/// <summary>
		/// Removes the folder permission.
		/// </summary>
		/// <param name="directoryName">Name of the directory.</param>
		/// <param name="accountName">Name of the account.</param>
		/// <param name="rights">The rights.</param>
		/// <param name="controlType">Type of the control.</param>
		public static void RemoveDirectoryPermission(string directoryName, string accountName, FileSystemRights rights, AccessControlType controlType)
		{
			AssertHelper.AssertFolderExists(directoryName);

			DirectoryInfo directoryInfo = new DirectoryInfo(directoryName);
			DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();

			// Removal uses the same two rules as AddDirectoryPermission, so both the inherited
			// entry and the folder's own entry lose these rights.
			directorySecurity.RemoveAccessRule(new FileSystemAccessRule(accountName, rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, controlType));
			directorySecurity.RemoveAccessRule(new FileSystemAccessRule(accountName, rights, controlType));
			directoryInfo.SetAccessControl(directorySecurity);
		}

		/// <summary>
		/// Adds file permission.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="accountName">Name of the account.</param>
		/// <param name="rights">The rights.</param>
		/// <param name="controlType">Type of the control.</param>
		public static void AddFilePermission(string fileName, string accountName, FileSystemRights rights, AccessControlType controlType)
		{
			AssertHelper.AssertFileExists(fileName);

			FileInfo fileInfo = new FileInfo(fileName);
			FileSecurity fileSecurity = fileInfo.GetAccessControl();

			// Two rules are added for the file, mirroring the folder case. The whole ACL is
			// written back afterwards.
			fileSecurity.AddAccessRule(new FileSystemAccessRule(accountName, rights, InheritanceFlags.None, PropagationFlags.None, controlType));
			fileSecurity.AddAccessRule(new FileSystemAccessRule(accountName, rights, controlType));
			fileInfo.SetAccessControl(fileSecurity);
		}

		/// <summary>
		/// Removes the file permission.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="accountName">Name of the account.</param>
		/// <param name="rights">The rights.</param>
		/// <param name="controlType">Type of the control.</param>
		public static void RemoveFilePermission(string fileName, string accountName, FileSystemRights rights, AccessControlType controlType)
		{
			AssertHelper.AssertFileExists(fileName);

			FileInfo fileInfo = new FileInfo(fileName);
			FileSecurity fileSecurity = fileInfo.GetAccessControl();

			// These mirror the two rules built in AddFilePermission so that both entries lose the
			// given rights.
			fileSecurity.RemoveAccessRule(new FileSystemAccessRule(accountName, rights, InheritanceFlags.None, PropagationFlags.None, controlType));
			fileSecurity.RemoveAccessRule(new FileSystemAccessRule(accountName, rights, controlType));
			fileInfo.SetAccessControl(fileSecurity);
		}
	}
}
