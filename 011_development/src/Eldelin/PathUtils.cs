/*
 * Joins one or more path parts left to right with Path.Combine, starting from the first part,
 * which must be present.
 */
using System.IO;

namespace Eldelin {
	public class PathUtils {
		public static string Combine( params string[] parts ) {
			string path = parts[0];
			for( int i = 1; i < parts.Length; ++i ) {
				path = Path.Combine( path, parts[i] );
			}

			return path;
		}
	}
}
