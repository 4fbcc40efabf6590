/*
 * Reports the OS version from Gestalt selectors. Each component is cached after its first
 * successful read, and the components feed both a "major.minor.bugfix" string and the version
 * comparisons.
 */
using System;

using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
    public static class OSInfo
    {
        #region SystemVersion
        static string _version = null;
        static int? _major = null;
        static int? _minor = null;
        static int? _bugfix = null;

        /// <summary>
        /// Built once from the three component properties. A component that failed at that moment
        /// stays as 0 in the cached string.
        /// </summary>
        public static string Version
        {
            get
            {
                if (_version == null)
                    _version = String.Format("{0}.{1}.{2}", MajorVersion, MinorVersion, BugFixVersion);
                return _version;
            }
        }

        public static int MajorVersion
        {
            get
            {
                // When Gestalt fails, the getter returns 0 without caching, so the next access
                // tries again. The same holds for the minor and bug-fix values.
                if (_major == null)
                {
                    IntPtr val = IntPtr.Zero;
                    if (CoreServices.Gestalt(CoreServices.gestaltSystemVersionMajor, ref val) != 0)
                        return 0;
                    _major = val.ToInt32();
                }
                return (int)_major;
            }
        }

        public static int MinorVersion
        {
            get
            {
                if (_minor == null)
                {
                    IntPtr val = IntPtr.Zero;
                    if (CoreServices.Gestalt(CoreServices.gestaltSystemVersionMinor, ref val) != 0)
                        return 0;
                    _minor = val.ToInt32();
                }
                return (int)_minor;
            }
        }

        public static int BugFixVersion
        {
            get
            {
                if (_bugfix == null)
                {
                    IntPtr val = IntPtr.Zero;
                    if (CoreServices.Gestalt(CoreServices.gestaltSystemVersionBugFix, ref val) != 0)
                        return 0;
                    _bugfix = val.ToInt32();
                }
                return (int)_bugfix;
            }
        }

        /// <summary>
        /// Compares major first, then minor. On 10.9, (10, 8) and (9, 12) give true, while (10, 10)
        /// gives false.
        /// </summary>
        public static bool VersionAtLeast(int maj, int min)
        {
            return (MajorVersion > maj) ||
                    ((MajorVersion == maj) &&
                     (MinorVersion >= min));
        }

        /// <summary>
        /// Bug fix decides only when major and minor both match. On 10.9.2, (10, 9, 2) gives true
        /// and (10, 9, 3) gives false.
        /// </summary>
        public static bool VersionAtLeast(int maj, int min, int bugfix)
        {
            return (MajorVersion > maj) ||
                    (MajorVersion == maj && MinorVersion > min) ||
                    (MajorVersion == maj && MinorVersion == min && BugFixVersion >= bugfix);
        }
        #endregion
    }
}
