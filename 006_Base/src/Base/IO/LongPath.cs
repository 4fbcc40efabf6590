using Pri.LongPath;
using System;
using System.IO;

namespace Base.IO
{
	public static class LongPath
	{
		/// <summary>
		/// Determines whether the specified path contains only valid path characters
		/// and has a valid file name
		/// <para>NOTE: The path does not have to exist to be valid.</para>
		/// </summary>
		/// <param name="path">The path to check.</param>
		/// <returns>True if path is valid; false if path is not valid.</returns>
		public static bool IsValid(string path)
		{
			var invalidPathChars = System.IO.Path.GetInvalidPathChars();
			var invalidfileChars = System.IO.Path.GetInvalidFileNameChars();

			var filename = GetFileName(path);

			foreach (var c in filename)
				if (invalidfileChars.Contains(c))
					return false;

			foreach (var c in path)
				if (invalidPathChars.Contains(c))
					return false;

			return true;
		}

		public static string GetFileName(string fn)
		{
			int i = fn.LastIndexOf('\\');
			if (i >= 0)
				return fn.Substring(i + 1);
			i = fn.LastIndexOf('/');
			if (i >= 0)
				return fn.Substring(i + 1);
			return fn;
		}

		public static string GetDirectoryName(string fn)
		{
			int i = fn.LastIndexOf('\\');
			if (i >= 0)
				return fn.Substring(0, i);
			i = fn.LastIndexOf('/');
			if (i >= 0)
				return fn.Substring(0, i);
			return string.Empty;
		}

		public static string GetFileNameWithoutExtension(string fn)
		{
			fn = GetFileName(fn);
			int i = fn.LastIndexOf('.');
			if (i >= 0)
				return fn.Substring(0, i);
			return fn;
		}

		public static string GetExtension(string fn)
		{
			if (fn == null)
				return null;
			fn = GetFileName(fn);
			int i = fn.LastIndexOf('.');
			if (i >= 0)
			{
				if (i < (fn.Length - 1))
					return fn.Substring(i);
			}
			return string.Empty;
		}

		public static string NormalizeLongPath(string path)
		{
			return Pri.LongPath.Path.NormalizeLongPath(path);
		}

		public static Pri.LongPath.DirectoryInfo GetDirectoryInfo(string path)
		{
			return new Pri.LongPath.DirectoryInfo(path);
		}

		public static Pri.LongPath.FileInfo GetFileInfo(string path)
		{
			return new Pri.LongPath.FileInfo(path);
		}
	}
}
