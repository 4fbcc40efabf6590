using System.Diagnostics.CodeAnalysis;
using System.IO;
namespace Base.IO;

/// <summary>
/// Key-level path resolution for a client-supplied &lt;key&gt; against a
/// store root directory.
/// </summary>
public static class StorageKeyPath
{
    public static bool TryResolve(string basedir, string key, [NotNullWhen(true)] out string? path)
    {
        path = null;

        if (key is null)
            return false;

        // A bare drive ("C:") is drive-relative; append a separator so that
        // keys combine under the drive root.
        bool iswindows = OperatingSystem.IsWindows();
        if (iswindows && basedir.Length == 2 && basedir[1] == ':')
            basedir += System.IO.Path.DirectorySeparatorChar;

        // Convert path separators to the OS convention (network clients send '/')
        key = iswindows ? key.Replace('/', '\\') : key.Replace('\\', '/');

        // Rooted keys and keys with a '..' segment are rejected, keeping the
        // result under the store root.
        if (System.IO.Path.IsPathRooted(key) || _HasParentSegment(key))
            return false;

        path = System.IO.Path.Combine(basedir, key);
        return true;
    }

    /// <summary>
    /// Variant of <see cref="TryResolve"/> that takes the key's separators as given;
    /// it too rejects rooted absolute paths, confining the result under <paramref name="basedir"/>.
    /// </summary>
    public static bool TryResolveRelative(string basedir, string key, [NotNullWhen(true)] out string? path)
    {
        path = null;

        if (key is null || System.IO.Path.IsPathRooted(key) || _HasParentSegment(key))
            return false;

        path = System.IO.Path.Combine(basedir, key);
        return true;
    }

    static bool _HasParentSegment(string key) =>
        key.Split([System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar])
           .Contains("..");
}
