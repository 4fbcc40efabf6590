/*
 * Finds an iTunes installation and its library XML in the standard Windows folders, and pulls the
 * file paths listed in that XML. The library lookup picks the newest matching XML in the music
 * folder's iTunes subfolder. The path reader scans the file line by line instead of parsing it as
 * XML.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Web;

namespace Zalsabex
{
	public static class ITunes
	{
		public static string GetStandardITunesLibraryPath()
		{
			var basedir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "iTunes");
			return basedir;
		}

		/// <summary>
		/// Tries Program Files first, then the same path with its last six characters removed, so
		/// "C:\Program Files (x86)" falls back to "C:\Program Files".
		/// </summary>
		public static bool IsITunesInstalled()
		{
			var programfiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			var exe_exists = File.Exists(Path.Combine(Path.Combine(programfiles, "iTunes"), "iTunes.exe"));
			if (exe_exists) return exe_exists;

			if (programfiles.Length > 6)
			{
				// check x86 -> x64 dir replacement
				programfiles = programfiles.Substring(0, programfiles.Length - 6);
				exe_exists = File.Exists(Path.Combine(Path.Combine(programfiles, "iTunes"), "iTunes.exe"));
				if (exe_exists) return exe_exists;
			}

			return false;
		}

		/// <summary>
		/// Returns null if the folder is missing or holds no match. On equal write times, the file
		/// found first is kept.
		/// </summary>
		public static string GetITunesXmlPath(string basedir)
		{
			if (!Directory.Exists(basedir))
			{
				return null;
			}

			string retval = null;
			long ticks = 0;
			foreach (var filename in Directory.GetFiles(basedir, "iTunes*.xml"))
			{
				var writetime = new FileInfo(filename).LastWriteTimeUtc.Ticks;
				if (writetime <= ticks)
				{
					continue;
				}
				ticks = writetime;
				retval = filename;
			}
			return retval;
		}

		public static string GetITunesXmlPath()
		{
			var basedir = GetStandardITunesLibraryPath();
			if (basedir == null)
			{
				return null;
			}
			return GetITunesXmlPath(basedir);
		}

		/// <summary>
		/// Lazily yields at most one decoded path per line. Lines where the string element doesn't
		/// close on the same line are skipped. The file stays open until enumeration finishes or is
		/// disposed.
		/// </summary>
		public static IEnumerable<string> GetPathsFromITunesXml(string xmlpath)
		{
			using (var xmlfile = new StreamReader(xmlpath))
			{
				string line;
				while ((line = xmlfile.ReadLine()) != null)
				{					
					var index_file = line.IndexOf(@"<string>file://", StringComparison.Ordinal);
					if (index_file == -1)
					{
						continue;
					}

					var index_end = line.IndexOf(@"</string>", index_file, StringComparison.Ordinal);
					if (index_end == -1)
					{
						continue;
					}

					index_file += @"<string>file://".Length;
					var path = line.Substring(index_file, index_end - index_file);

                    yield return HttpUtility.UrlDecode(path);
				}
			}

		}
	}
}
