/*
 * A registry whose values live directly in a settings root kept apart from the registry's default
 * root. Every key is a file in that root, because an empty product leaves Path.Combine(root,
 * product) equal to root. Its DefaultRoot hides the base one and likewise creates the folder on
 * first read; a null root passed to the constructor falls back to it.
 */
using System;
using System.IO;
namespace Eldelin
{
    public sealed class EldelinSettings : EldelinRegistry
    {
        static string __defaultroot;
        public static string DefaultRoot {
            get {
                if (__defaultroot == null) {
                    EldelinSettings.DefaultRoot=Path.Combine(Base.Utils.GetLocalApplicationDataDirectory(), "Settings");
                }
                return __defaultroot;
            }
            set {
                __defaultroot = value;
                Directory.CreateDirectory(__defaultroot);
            }
        }

        public EldelinSettings(string? root, string key): base(root??DefaultRoot, "", key) {}
        public EldelinSettings(String key): base(DefaultRoot, "", key) {}

        /// <summary>
        /// convenience initializer - this is usually what you want.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static EldelinSettings Get(string key) => new EldelinSettings(key);
    }
}
