/*
 * Resolves a native tool by name to an executable in the application's startup folder, adding .exe
 * on Windows; existence is checked once, at construction. Found reports the result, while Exe and
 * Dir throw FileNotFoundException when the file was absent.
 */
using System;
using System.IO;
using Base;

namespace Eldelin
{
	/// <summary>Locates a native tool that ships beside the programs.</summary>
	public class ToolInfo
	{
		public enum ExecutableType { Native }

		readonly string _exe;
		readonly string _name;

		public ToolInfo(string name, ExecutableType type)
		{
			_name = name;
			var file = OperatingSystem.IsWindows() ? name + ".exe" : name;
			var p = Path.Combine(Utils.ApplicationStartupPath, file);
			if (File.Exists(p)) _exe = p;
		}

		public bool Found => _exe != null;
		public string Exe => _exe ?? throw new FileNotFoundException("External tool binary not found: " + _name);
		public string Dir => Path.GetDirectoryName(Exe);
	}
}
