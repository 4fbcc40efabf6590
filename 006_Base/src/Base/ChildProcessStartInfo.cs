/*
 * Holds the settings for launching a child process and freezes them once the internal Lock method
 * has run. After that, any setter throws InvalidOperationException. Each setter takes the shared
 * _lock and then calls _CheckLock, while the getters read without locking. UseShellExecute and
 * CreateNoWindow are fixed at false and true. The file also defines an exception whose message
 * names the current state and the allowed states.
 */
using System;
using System.Threading;
using System.Text;


namespace Base
{
	public class ChildProcessInvalidStateException : InvalidOperationException
	{
		internal ChildProcessInvalidStateException(ChildProcessState[] validstates, ChildProcessState processstate) :
			base(_BuildMessage(validstates, processstate))
		{
		}
		/// <summary>
		/// An empty array yields only the prefix. Every state is followed by one space, so the
		/// message ends with a trailing space.
		/// </summary>
		static string _BuildMessage(ChildProcessState[] validstates, ChildProcessState processstate)
		{
			StringBuilder ret = new StringBuilder("ChildProcess in state " + processstate.ToString() + ". Valid states for this operation: ");
			foreach (var s in validstates)
				ret.Append(s.ToString() + " ");
			return ret.ToString();
		}
	}

	public class ChildProcessStartInfo
	{
		private string _filename;
		public string FileName
		{
			get { return _filename; }
			set
			{
				// The check and the write happen under one lock, so a concurrent Lock() cannot
				// slip in between them.
				lock (_lock)
				{
					_CheckLock();
					_filename = value;
				}
			}
		}

		private string _arguments;
		public string Arguments
		{
			get { return _arguments; }
			set
			{
				lock (_lock)
				{
					_CheckLock();
					_arguments = value;
				}
			}
		}
		private string _workingdirectory;
		public string WorkingDirectory
		{
			get { return _workingdirectory; }
			set
			{
				lock (_lock)
				{
					_CheckLock();
					_workingdirectory = value;
				}
			}
		}

		private bool _enableprocessreaper;
		public bool EnableProcessReaper
		{
			get { return _enableprocessreaper; }
			set
			{
				lock (_lock)
				{
					_CheckLock();
					_enableprocessreaper = value;
				}
			}
		}

		private bool _redirectstderr;
		public bool RedirectStandardError
		{
			get { return _redirectstderr; }
			set
			{
				lock (_lock)
				{
					_CheckLock();
					_redirectstderr = value;
				}
			}
		}

		private bool _redirectstdout;
		public bool RedirectStandardOutput
		{
			get { return _redirectstdout; }
			set
			{
				lock (_lock)
				{
					_CheckLock();
					_redirectstdout = value;
				}
			}
		}

		private bool _redirectstdin;
		public bool RedirectStandardInput
		{
			get { return _redirectstdin; }
			set
			{
				lock (_lock)
				{
					_CheckLock();
					_redirectstdin = value;
				}
			}
		}

		/// <summary>
		/// Setting false is accepted and ignored. Only true is rejected.
		/// </summary>
		public bool UseShellExecute
		{
			get { return false; }
			set
			{
				if (value) throw new ArgumentException("ChildProcess doesn't support UseShellExecute=true");
			}
		}
		public bool CreateNoWindow
		{
			get { return true; }
			set
			{
				if (!value) throw new ArgumentException("ChildProcess doesn't support CreateNoWindow=false");
			}
		}

		private bool _islocked;
		private void _CheckLock()
		{
			// Setters call this while already holding _lock. That works because C# lock is
			// reentrant on the same thread.
			lock (_lock)
				if (_islocked) throw new InvalidOperationException("Attempted to change StartInfo after ChildProcess was started");
		}
		/// <summary>
		/// This is one-way: nothing resets _islocked, so the settings stay frozen for the life of
		/// the object.
		/// </summary>
		internal void Lock()
		{
			lock (_lock)
				_islocked = true;
		}
		private Object _lock = new Object();
	}
}
