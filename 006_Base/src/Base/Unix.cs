using System;
using System.Runtime.InteropServices;

namespace Base
{
	public static class Unix
	{
		/// <summary>
		/// These values are passed straight to and from libc, so they must match the target
		/// system's headers.
		/// </summary>
		public const int	EAGAIN = 11;
		public const int	EWOULDBLOCK = 11; // The same value

		[DllImport("c", SetLastError = true)] public static extern uint getuid();
		[DllImport("c", SetLastError = true)] public static extern int getpid();

        [DllImport("c", SetLastError = true)] public static extern int open(string pathname, OpenFlags flags, FilePermissions mode);

		[DllImport("c", SetLastError = true)] public static extern int fcntl(int fd, FcntlCommand cmd, ref Flock @lock);
		[DllImport("c", SetLastError = true)] public static extern int fcntl(int fd, FcntlCommand cmd, FileDescriptorFlags @lock);
		[DllImport("c", SetLastError = true)] public static extern int close(int fd);

		/// <summary>
		/// With SetLastError = true, this returns the errno saved after the last P/Invoke call.
		/// </summary>
		public static int GetLastError() { return Marshal.GetLastWin32Error(); }

		// When `filename` is a symbolic link, `readlink` replaces
		// the contents of `buf`, a buffer of `bufsize`, with the filename.
		// Return the length of the string if succesful, -1 on failure.
		[DllImport("c", SetLastError = true)]
		public static extern int readlink(string path, IntPtr buf_ptr, nuint buf_size);
		/// <summary>
		/// Returns null when readlink fails. The buffer starts at 2048 bytes and doubles until the
		/// target fits.
		/// </summary>
		public static string	ReadLink(string path) {
			int len = 2048;

			while (true) {
				IntPtr buf_ptr = Marshal.AllocHGlobal(len);
				// readlink writes no terminating NUL, so the buffer is zeroed first for
				// PtrToStringUTF8 to find the end.
				Marshal.Copy(new byte[len], 0, buf_ptr, len);
				int n = readlink(path, buf_ptr, (nuint)len);
				if (n < 0) {
					Marshal.FreeHGlobal(buf_ptr);
					return null;
				}
				// n == len may mean the target was cut off. Only n < len guarantees at least one
				// zero byte after the name.
				if (n < len) {
					string s = Marshal.PtrToStringUTF8(buf_ptr);
					Marshal.FreeHGlobal(buf_ptr);
					return s;
				}
				
				// For example, 2048 grows to 4096 and then 8192. The old buffer is freed before
				// the next pass allocates.
				len *= 2;
				Marshal.FreeHGlobal(buf_ptr);
			}
		}

		public class Passwd {
			public string pw_name;
			public string pw_passwd;
			public uint pw_uid;
			public uint pw_gid;
			public string pw_gecos;
			public string pw_dir;
			public string pw_shell;
		}

		/// <summary>
		/// Fills pwd with pointers into buf. result is non-zero only when an entry was found.
		/// </summary>
		[DllImport("c", EntryPoint = "getpwuid_r", SetLastError = true)]
			private static extern int _getpwuid_r(uint uid, out _Passwd pwd, IntPtr buf, nint buflen, out nint result);

		/// <summary>
		/// The field order and types must match the C struct passwd, because it is marshalled by
		/// layout.
		/// </summary>
		private struct	_Passwd {
			public IntPtr pw_name;
			public IntPtr pw_passwd;
			public uint pw_uid;
			public uint pw_gid;
			public IntPtr pw_gecos;
			public IntPtr pw_dir;
			public IntPtr pw_shell;
		}

		private static void CopyPasswd(Passwd to, _Passwd from_pwd) {
			to.pw_name = Marshal.PtrToStringUTF8(from_pwd.pw_name);
			to.pw_passwd = Marshal.PtrToStringUTF8(from_pwd.pw_passwd);
			to.pw_uid = from_pwd.pw_uid;
			to.pw_gid = from_pwd.pw_gid;
			to.pw_gecos = Marshal.PtrToStringUTF8(from_pwd.pw_gecos);
			to.pw_dir = Marshal.PtrToStringUTF8(from_pwd.pw_dir);
			to.pw_shell = Marshal.PtrToStringUTF8(from_pwd.pw_shell);
		}

		/// <summary>
		/// Returns null when the lookup fails, including when 2048 bytes cannot hold the entry, or
		/// when no user has uid.
		/// </summary>
		public static unsafe Passwd getpwuid(uint uid) {
			nint					buflen = 2048;
			Span<byte>				buf = stackalloc byte[(int)buflen];
			_Passwd					pwd;
			nint					pwd_len;
			var						cpwd = new Passwd();

			unsafe {
				fixed (byte* buf_ptr = buf) {
					// pwd_len == 0 means no entry exists for uid, even though the call itself
					// returned 0.
					if (_getpwuid_r(uid, out pwd, (IntPtr)buf_ptr, buflen, out pwd_len) != 0 || pwd_len == 0) return null;
					// The strings point into the stack buffer, so they must be copied out while it
					// is still fixed and in scope.
					CopyPasswd(cpwd, pwd);
					return cpwd;
				}
			}
		}

		// File Permissions
		public enum FilePermissions : uint {
			/* S_ISUID = 04000 */ /* set user id on execution */
			S_ISUID = 2048,
			/* S_ISGID = 02000 */ /* set group id on execution */
			S_ISGID = 1024,
			/* S_ISVTX = 01000 */ /* save swapped text even after use */
			S_ISVTX = 512,
			/* S_IRUSR = 0400 */  /* read permission, owner */
			S_IRUSR = 256,
			/* S_IWUSR = 0200 */  /* write permission, owner */
			S_IWUSR = 128,
			/* S_IXUSR = 0100 */   /* execute/search permission, owner */
			S_IXUSR = 64,
			/* S_IRGRP = 0040 */   /* read permission, group */
			S_IRGRP = 32,
			/* S_IWGRP = 0020 */   /* write permission, group */
			S_IWGRP = 16,
			/* S_IXGRP = 0010 */   /* execute/search permission, group */
			S_IXGRP = 8,
			/* S_IROTH = 0004 */   /* read permission, other */
			S_IROTH = 4,
			/* S_IWOTH = 0002 */   /* write permission, other */
			S_IWOTH = 2,
			/* S_IXOTH = 0001 */   /* execute/search permission, other */
			S_IXOTH = 1,
			/// <summary>
			/// The decimal values equal the octal ones: S_IRWXG = 56 = 0070, S_IRWXU = 448 = 0700
			/// (256+128+64), S_IRWXO = 0007.
			/// </summary>
			S_IRWXG = 56,
			S_IRWXU = 448,
			S_IRWXO = 7,
			/// <summary>
			/// ACCESSPERMS = 0777, ALLPERMS = 07777, DEFFILEMODE = 0666, and S_IFMT = 0170000 is
			/// the mask for the S_IF* file types.
			/// </summary>
			ACCESSPERMS = 511,
			ALLPERMS = 4095,
			DEFFILEMODE = 438,
			S_IFMT = 61440,
			S_IFDIR = 16384, /* directory */
			S_IFCHR = 8192, /* character special */
			S_IFBLK = 24576, /* block special */
			S_IFREG = 32768, /* regular */
			S_IFIFO = 4096, /* fifo */
			S_IFLNK = 40960, /* symbolic link */
			S_IFSOCK = 49152, /* socket */
		};

		/// <summary>
		/// The numbers go unchanged to open(), so they must equal the platform's O_* values.
		/// </summary>
		public enum OpenFlags {
			O_RDONLY = 0,
			O_WRONLY = 1,
			O_RDWR = 2,
			O_CREAT = 64,
			O_EXCL = 128,
			O_NOCTTY = 256,
			O_TRUNC = 512,
			O_APPEND = 1024,
			O_NONBLOCK = 2048,
			O_SYNC = 4096,
		}

		public enum FcntlCommand {
			F_DUPFD = 0,
			F_GETFD = 1,
			F_SETFD = 2,
			F_GETFL = 3,
			F_SETFL = 4,
			F_GETLK = 5,
			F_SETLK = 6,
			F_SETLKW = 7,
			F_SETOWN = 8,
			F_GETOWN = 9,
			F_SETSIG = 10,
			F_GETSIG = 11,
			F_NOCACHE = 48,
			F_SETLEASE = 1024,
			F_GETLEASE = 1025,
			F_NOTIFY = 1026,
		}

		public enum FileDescriptorFlags {
			FD_CLOEXEC = 1,
		}

		/// <summary>
		/// Marshalled by layout into the C struct flock, so field order and sizes must match it.
		/// </summary>
		public struct Flock {
			public LockType l_type;
			public SeekFlags l_whence;
			public long l_start;
			public long l_len;
			public int l_pid;
		};

		public enum LockType : short {
			F_RDLCK = 0,
			F_WRLCK = 1,
			F_UNLCK = 2,
		}

		public enum SeekFlags : short {
			SEEK_SET = 0,
			SEEK_CUR = 1,
			SEEK_END = 2,
			L_SET = 0,
			L_INCR = 1,
			L_XTND = 2
		}

		public enum DirectoryNotifyFlags {
			DN_ACCESS = 0x00000001,		/* File accessed */
			DN_MODIFY = 0x00000002,		/* File modified */
			DN_CREATE = 0x00000004,		/* File created */
			DN_DELETE = 0x00000008,		/* File removed */
			DN_RENAME = 0x00000010,		/* File renamed */
			DN_ATTRIB = 0x00000020,		/* File changed attributes */
			/// <summary>
			/// The high bit overflows int, so unchecked is needed to store it as a negative value.
			/// </summary>
			DN_MULTISHOT = unchecked((int)0x80000000)	/* Don't remove notifier */
		}
	}
}
