namespace Base.IO
{
	using System.IO;

	/// <summary>Static class providing methods to deal with Directory objects using very long names</summary>
	public static class LongPathDirectory
	{
		/// <summary>Determines if a path exists and refers to a writable directory. Links are ignored.</summary>
		/// <param name="path">Path to check</param>
		/// <returns>True if the path refers to a directory</returns>
		public static bool Exists(string path)
		{
			bool isdir;
			// Requires both existence and a directory; an existing regular file yields false.
			return LongPathCommon.Exists(path, out isdir) && isdir;
		}

		public static string[] GetDirectories(string path)
		{
			return Pri.LongPath.Directory.GetDirectories(path);
		}

		public static string[] GetFiles(string path)
		{
			return Pri.LongPath.Directory.GetFiles(path);
		}

		/// <summary>Creates the directory and any parent directories that don't yet exist, if any</summary>
		/// <param name="path">Path of directory</param>
		public static void CreateDirectory(string path)
		{
			Pri.LongPath.Directory.CreateDirectory(path);
		}

		/// <summary>Moves the directory at the specified path to the specified destination</summary>
		/// <param name="srcpath">Path of source file</param>
		/// <param name="dstpath">Path of destination file</param>
		public static void Move(string srcpath, string dstpath)
		{
			Pri.LongPath.Directory.Move(srcpath, dstpath);
		}

		/// <summary>Deletes the directory at the specified path</summary>
		/// <param name="path">Directory to remove</param>
		public static void Delete(string path, bool recursive)
		{
			Pri.LongPath.Directory.Delete(path, recursive);
		}

		public static void Delete(string path)
		{
			Pri.LongPath.Directory.Delete(path);
		}

		internal static bool IsDirectory(FileAttributes attributes)
		{
			// This is a mask test, so other flags set alongside Directory still count as a
			// directory.
			return (attributes & FileAttributes.Directory) == FileAttributes.Directory;
		}
	} //class LongPathDirectory

	/// <summary>Static class providing methods to deal with File objects using very long names</summary>
	public static class LongPathFile
	{
		/// <summary>Determines if a path exists and refers to a writable regular file (not a directory).</summary>
		/// <param name="path">Path to check</param>
		/// <returns>True if the path refers to a file</returns>
		public static bool Exists(string path)
		{
			bool isdir;
			// Mirrors the directory check, so an existing directory yields false here.
			return LongPathCommon.Exists(path, out isdir) && !isdir;
		}

		/// <summary>Copies a file (by path)</summary>
		/// <param name="srcpath">Path of source file</param>
		/// <param name="dstpath">Path of destination file</param>
		public static void Copy(string srcpath, string dstpath)
		{
			Pri.LongPath.File.Copy(srcpath, dstpath);
		}

		/// <summary>Moves a file (by path)</summary>
		/// <param name="srcpath">Path of source file</param>
		/// <param name="dstpath">Path of destination file</param>
		public static void Move(string srcpath, string dstpath)
		{
			Pri.LongPath.File.Move(srcpath, dstpath);
		}

		/// <summary>Deletes a file (by path)</summary>
		/// <param name="path">Path of file to remove</param>
		public static void Delete(string path)
		{
			Pri.LongPath.File.Delete(path);
		}

		/// <summary>
		/// The path is normalized before the handle is requested so long names can be opened;
		/// closing the returned stream closes that handle.
		/// </summary>
		public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
		{
			//NOTE: IO.FileInfo.Open passes access to File.Open only when mode == FileMode.Append, we always pass it
			return new FileStream(LongPathCommon.GetFileHandle(LongPath.NormalizeLongPath(path), mode, access, share, FileOptions.None), access);
		}

		public static FileStream OpenRead(string path)
		{
			// Other openers may read concurrently, but none may write while this stream is open.
			return Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		public static FileStream OpenWrite(string path)
		{
			// OpenOrCreate does not truncate, so writing less than the existing length leaves the
			// old trailing bytes. No sharing is allowed while the stream is open.
			return Open(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
		}
	} //class LongPathFile
} //namespace Base.IO
