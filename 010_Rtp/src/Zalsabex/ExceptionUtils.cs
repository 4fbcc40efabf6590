/*
 * Formats diagnostic text: a one-line summary of the app, version, OS, machine and runtime, and a
 * multi-line dump of an exception and its inner chain.
 */
using System;
using System.Text;

namespace Zalsabex
{
    public static class ExceptionUtils
    {
        public static string SysInfoToString() =>
            $"app={Base.Utils.AppNameWithModifier} version={Eldelin.Debug.Version} os={Base.Utils.OSVersion} platform={Base.Utils.Platform} machine={Base.Utils.MachineName} clr={Environment.Version}";

        /// <summary>The exception and its inner exceptions, each line indented and the first one prefixed.</summary>
        public static string ExceptionToString(string indent, Exception e, string prefix = null)
        {
            var sb = new StringBuilder();
            for (var level = 0; e != null; e = e.InnerException, level++)
            {
                // Only the first level gets the prefix, or nothing when it is null; deeper levels
                // read "Inner: ".
                sb.Append(indent).Append(level == 0 ? prefix ?? "" : "Inner: ").Append(e.GetType().FullName).Append(": ").AppendLine(e.Message);
                // Stack lines are trimmed, blank ones dropped, and each is indented two spaces
                // past indent; a null trace adds nothing.
                foreach (var line in (e.StackTrace ?? "").Split('\n'))
                    if (line.Trim() != "") sb.Append(indent).Append("  ").AppendLine(line.Trim());
            }
            return sb.ToString();
        }
    }
}
