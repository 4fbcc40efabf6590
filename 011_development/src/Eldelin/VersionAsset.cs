using System.IO;

namespace Eldelin
{
	public static class VersionAsset
	{
		extension(Base.Utils)
		{
			/// <summary>Reads the version from the file of that name beside the programs (Version.Serialize's form: machine value, display value, branch).</summary>
			public static bool GetVersionFromAsset(string name, out Version version)
			{
				var path = Base.Utils.PathForResource(name);
				// Carriage returns are stripped so CRLF files split cleanly on '\n'. The result is
				// true whenever the file exists, even if parsing fails and version is null.
				version = path == null ? null : Version.Deserialize(File.ReadAllText(path).Replace("\r", ""));
				return path != null;
			}
		}
	}
}
