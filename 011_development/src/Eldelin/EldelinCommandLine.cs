/*
 * Parses the process arguments once into a name-to-value dictionary and answers typed lookups
 * against it. Only arguments starting with '-' or '--' are kept. The text after the dashes is
 * split at the first '=' into name and value, and a bare flag gets the value "1". Inject writes
 * into the same cached dictionary, so later lookups see injected values, including lookups other
 * classes make through Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Eldelin
{
    /// <summary>
    /// Parses the commandline and makes it readable.
    /// </summary>
    public sealed class EldelinCommandLine
    {
        private static Dictionary<string, string> __commandline;

        public static Dictionary<string, string> CommandLine {
            get {
                if (__commandline == null)
                {
                    Dictionary<string, string> commandline = new Dictionary<string, string>();
                    foreach (string s in Base.CommandLine.Args)
                    {
                        string key;
                        if (s.StartsWith("--", StringComparison.Ordinal)) {
                            key = s.Substring(2);
                        } else if (s.StartsWith("-", StringComparison.Ordinal)) {
                            key = s.Substring(1);
                        } else {
                            continue;
                        }
                        // Example: "--level=a=b" gives name "level" and value "a=b"; "-v" gives
                        // "v" = "1"; a repeated name keeps its last value.
                        string[] arr = key.Split(new []{'='}, 2);
                        if (arr.Length == 1) {
                            commandline[arr[0]] = "1";
                        } else {
                            commandline[arr[0]] = arr[1];
                        }
                    }
                    // The barrier orders building the dictionary before publishing it to the
                    // static field, so another thread does not see a half-built dictionary. Two
                    // threads racing here may each build one, and the last assignment wins.
                    System.Threading.Thread.MemoryBarrier();
                    __commandline = commandline;
                }
                return __commandline;
            }
        }

        /// <summary>
        /// True for "true" in any letter case or a nonzero integer. A bare flag counts as true
        /// through its "1"; a missing name gives false.
        /// </summary>
        public static bool GetBool(string name) {
            string val;
            int val2;
            return CommandLine.TryGetValue(name, out val) && (val.ToLower() == "true" ||
                                                                Utils.TryParseInt(val, out val2) &&
                                                                val2 != 0);
        }

        /// <summary>
        /// Null both for a missing name and for a value Utils.TryParseInt rejects.
        /// </summary>
        public static int? GetInt(string name) {
            var val = Get(name);
            if (val != null && Utils.TryParseInt(val, out var v)) {
                return v;
            } else {
                return null;
            }
        }

        public static string Get(string name)
        {
            // returns null for non existing args, so they can be distinguished from empty string valued ones.
            string val;
            CommandLine.TryGetValue(name, out val);
            return val;
        }

        public static void Inject(string name, string val)
        {
            CommandLine[name] = val;
        }
    }
}
