/*
 * Decides once, during type initialization, whether ntdll.dll loads and exports wine_get_version,
 * which is treated as running under Wine. Any exception counts as not Wine.
 */
using System;
using System.Runtime.InteropServices;

namespace Base
{
	public static class WineDetect
	{
		// https://gitlab.winehq.org/wine/wine/-/wikis/FAQ#how-can-i-detect-that-im-running-under-wine
		static readonly bool _isWine = DetectWine();
		static bool DetectWine()
		{
			try
			{
				if (NativeLibrary.TryLoad("ntdll.dll", out nint ntmod) &&
				  NativeLibrary.TryGetExport(ntmod, "wine_get_version", out _))
					return true;
			}
			catch { }
			return false;
		}
		public static bool IsWine
		{
			get { return _isWine; }
		}
	}
}
