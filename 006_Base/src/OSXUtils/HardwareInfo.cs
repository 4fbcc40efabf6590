/*
 * Reads kernel values by name through sysctlbyname. Strings take two calls: one to learn the size,
 * one to fill a buffer. Integers are read straight into a pointer-sized slot. Every failure is
 * logged as a warning.
 */
using System;
using System.Runtime.InteropServices;

using Base;
using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
    public static class HardwareInfo
    {
        #region HardwareInfo
        [DllImport("libc", EntryPoint = "sysctlbyname")]
        internal static extern int sysctlbyname([MarshalAs (UnmanagedType.LPStr)]string property, IntPtr oldvalp, ref IntPtr oldlenp, IntPtr newp, IntPtr newlen);

        [DllImport("libc", EntryPoint = "sysctlbyname")]
        internal static extern int sysctlbyname([MarshalAs (UnmanagedType.LPStr)]string property, ref IntPtr oldvalp, ref IntPtr oldlenp, IntPtr newp, IntPtr newlen);

        /// <summary>
        /// The first call passes no buffer, so sysctlbyname only writes the required size into
        /// length. The second call fills an unmanaged buffer of that size, which is read up to its
        /// NUL terminator. The buffer is freed on every path.
        /// </summary>
        public static string GetSysctlString(string name)
        {
            IntPtr length = new IntPtr(IntPtr.Size);
            int ret;

            if ((ret = sysctlbyname(name, IntPtr.Zero, ref length, IntPtr.Zero, IntPtr.Zero)) != 0)
            {
                Log.WriteWarning("could not receive length of {0}: rc:{1}", name, ret);
                return null;
            }

            IntPtr buffer = Marshal.AllocHGlobal(length.ToInt32());

            try
            {
                if ((ret = sysctlbyname(name, buffer, ref length, IntPtr.Zero, IntPtr.Zero)) != 0)
                {
                    Log.WriteWarning("could not receive body of {0}: rc:{1}", name, ret);
                    return null;
                }

                return Marshal.PtrToStringAnsi(buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// The value is written into the pointer-sized buffer variable itself. Because that
        /// variable starts at zero, a value narrower than a pointer leaves the remaining bytes
        /// zero. A failure returns -1.
        /// </summary>
        public static long GetSysctlInt(string name)
        {
            IntPtr length = new IntPtr(IntPtr.Size);
            IntPtr buffer = IntPtr.Zero;
            int ret;

            if ((ret = sysctlbyname(name, ref buffer, ref length, IntPtr.Zero, IntPtr.Zero)) != 0)
            {
                Log.WriteWarning("could not receive length of {0}: rc:{1}", name, ret);
                return -1;
            }

            return buffer.ToInt64();
        }

        /// <summary>
        /// A failed read gives -1 from GetSysctlInt, and -1 counts as true here.
        /// </summary>
        public static bool GetSysctlBool(string name)
        {
            return GetSysctlInt(name) != 0;
        }
        #endregion
    }
}
