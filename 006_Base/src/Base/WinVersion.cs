/*
 * Maps Environment.OSVersion to a Windows name. Major version 10 with build 22000 or higher gives
 * "Windows 11", while 10.0.19045 gives "Windows 10".
 */
using System;

namespace Base
{
	public static class WinVersion
	{
		public static string OSVersion
		{
			get
			{
				Version v = Environment.OSVersion.Version;
				if (v.Major == 10 && v.Build >= 22000) return "Windows 11";
				if (v.Major == 10) return "Windows 10";
				if (v.Major == 6 && v.Minor == 3) return "Windows 8.1";
				if (v.Major == 6 && v.Minor == 2) return "Windows 8";
				if (v.Major == 6 && v.Minor == 1) return "Windows 7";
				return "Windows (Unknown)";
			}
		}
	}
}
