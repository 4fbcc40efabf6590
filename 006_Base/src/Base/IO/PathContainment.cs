using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Base.IO;

/// <summary>
/// Containment guards for paths built from data-origin values (manifest fields,
/// downloaded file names). The raw string inputs common in those call sites let
/// <c>..</c> segments or rooted members escape the intended
/// directory via <c>Path.Combine</c>.
/// </summary>
public static class PathContainment
{
    /// <summary>
    /// Resolve a potentially-untrusted relative path under a base directory.
    /// Returns false if the combined path escapes the base, is rooted
    /// or drive-qualified, or cannot be resolved.
    /// </summary>
    public static bool TryResolveContained(string basedir, string relativepath, [NotNullWhen(true)] out string? fullpath)
    {
        fullpath = null;

        if (string.IsNullOrWhiteSpace(basedir) || string.IsNullOrWhiteSpace(relativepath))
            return false;

        // Normalise slashes to '/' for consistent comparisons
        string normalised = relativepath.Replace('\\', '/');

        // Reject rooted and drive-qualified paths outright
        if (_LooksRooted(normalised))
            return false;

        // GetFullPath throws on invalid or over-long paths; the catch turns every such failure
        // into false.
        try
        {
            string normalisedBasedir = Path.GetFullPath(basedir);
            // GetFullPath resolves ".." segments, so the prefix check compares final locations:
            // base "/data" with "a/../../etc" becomes "/etc" and fails.
            string combined = Path.GetFullPath(Path.Combine(normalisedBasedir, normalised));

            // Trim trailing directory separators before the containment check
            combined = Path.TrimEndingDirectorySeparator(combined);
            // The trailing separator keeps a sibling such as "/data2" from passing as inside
            // "/data". A path that resolves to the base itself, such as ".", also fails.
            string bd = Path.EndsInDirectorySeparator(normalisedBasedir)
                ? normalisedBasedir : normalisedBasedir + Path.DirectorySeparatorChar;

            if (!combined.StartsWith(bd, StringComparison.Ordinal))
                return false;

            fullpath = combined;
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Validate a file extension supplied by an untrusted source. Accepts empty
    /// (caller leaves extension off the leaf), or a '.' followed by 1–8 ASCII
    /// alphanumeric characters. Rejects traversal segments, separators,
    /// and non-ASCII.
    /// </summary>
    public static bool IsSafeFileExtension(string? extension)
    {
        if (extension is null)
            return false;

        if (extension.Length == 0)
            return true;

        // Length counts the dot, so 2 to 9 means 1 to 8 characters after it.
        if (extension.Length is < 2 or > 9)
            return false;

        if (extension[0] != '.')
            return false;

        for (int i = 1; i < extension.Length; i++)
        {
            if (!char.IsAsciiLetterOrDigit(extension[i]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Catches "/x" and "C:x". Callers turn backslashes into '/' first, so "\x" and UNC "\\server"
    /// forms are caught here too.
    /// </summary>
    static bool _LooksRooted(string rel) =>
        rel.StartsWith('/') || (rel.Length >= 2 && rel[1] == ':' && char.IsAsciiLetter(rel[0]));
}
