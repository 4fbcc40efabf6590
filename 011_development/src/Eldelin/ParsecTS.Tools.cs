/*
 * Finds the executables of external helper tools. ScriptInfo takes candidate paths in order of
 * preference and keeps the first one that exists on disk. Its Exe and Dir getters throw when
 * nothing was found, while Found only reports the result. Each static wrapper class holds one
 * ToolInfo, built from a tool name and the native executable type, and passes its Exe, Dir and
 * Found straight through to it.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Eldelin
{
	class ScriptInfo
	{
		string _exe;
		string _exename;
		string _dir;

		/// <summary>
		/// Exe and Dir go through _Check and throw when no candidate existed, so a caller that can
		/// work without the tool should test Found first, which never throws.
		/// </summary>
		public string Exe { get { _Check(); return _exe; } }
		public string Dir { get { _Check(); return _dir; } }
		public bool Found { get { return _exe != null && _dir != null; } }

		void _Check()
		{
			if (_exe == null || _dir == null)
				throw new Exception("External tool binary not found: " + _exename);
		}

		public ScriptInfo(params string[] paths)
		{
			try
			{
				foreach (string path in paths)
				{
					// _exename is always taken from the first candidate, whichever path is being
					// tested, so the not-found message names the preferred path.
					_exename = Path.GetFileName(paths[0]);
					// The first existing path wins and the break ends the scan, so later entries
					// are only fallbacks. For example, given ("a/tool", "b/tool") where only
					// b/tool exists, Exe is "b/tool" and Dir is "b". If no path exists, or none
					// are given, both fields stay null and Found is false.
					if (File.Exists(path))
					{
						_dir = Path.GetDirectoryName(path);
						_exe = path;
						break;
					}
				}
			}
			catch (Exception e)
			{
				// A failure during the scan is logged rather than rethrown, which leaves the
				// object in its not-found state; the empty inner catch keeps a logging failure
				// from escaping the constructor.
				try{ Debug.WriteError("While trying to find: " + paths[0] + " (or similar): " + e); }
				catch{}
			}
		}
	}

	public static class ProcessReaperInfo
	{
		/// <summary>
		/// The ToolInfo is created by the static field initializer, so the lookup runs once per
		/// class, no later than the first read of a member, and every later call reuses that same
		/// instance.
		/// </summary>
		private static ToolInfo __info = new ToolInfo("processreaper", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class AudioHelperArmInfo
	{
		private static ToolInfo __info = new ToolInfo("audio_helper_arm", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class AudioHelperX86Info
	{
		private static ToolInfo __info = new ToolInfo("audio_helper_x86", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}
	public static class CoreAudioHelperInfo
	{
		private static ToolInfo __info = new ToolInfo("coreaudio_helper", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class SonavoxHelperInfo
	{
		private static ToolInfo __info = new ToolInfo("sonavox_audio_helper", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class AlsaHelperInfo
	{
		private static ToolInfo __info = new ToolInfo("alsa_helper", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class MediaToolInfo
	{
		private static ToolInfo __info = new ToolInfo("mediatool", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class LameInfo
	{
		private static ToolInfo __info = new ToolInfo("lame", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class AnalyzerInfo
	{
		private static ToolInfo __info = new ToolInfo("analyzer", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class CdParanoiaInfo
	{
		private static ToolInfo __info = new ToolInfo("cdparanoia", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class TagToolInfo
	{
		private static ToolInfo __info = new ToolInfo("tagtool", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class CdRipperInfo
	{
		private static ToolInfo __info = new ToolInfo("CdRipper", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class ImageCompareInfo
	{
		private static ToolInfo __info = new ToolInfo("imagecompare", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class GenerateFingerprintInfo
	{
		private static ToolInfo __info = new ToolInfo("generatefingerprint", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class BSortInfo
	{
		private static ToolInfo __info = new ToolInfo("bsort", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	public static class EchoprintCodegenInfo
	{
		private static ToolInfo __info = new ToolInfo("echoprint-codegen", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}

	/// <summary>
	/// Follows the same pattern as the wrappers above; the name string is passed to ToolInfo
	/// exactly as written, including its mixed casing.
	/// </summary>
	public static class RaatServerInfo
	{
		private static ToolInfo __info = new ToolInfo("RAATServer", ToolInfo.ExecutableType.Native);
		public static string Exe { get { return __info.Exe; } }
		public static string Dir { get { return __info.Dir; } }
		public static bool Found { get { return __info.Found; } }
	}
}
