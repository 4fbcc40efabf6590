using System;
using System.IO;

namespace Base
{
	/// <summary>
	/// States move Init to Running on Start, then Running to Done once an exit is observed or on
	/// Kill or Terminate.
	/// </summary>
	enum ChildProcessState
	{
		Init,
		Running,
		Done,
		Disposed
	}

	public abstract class ChildProcessBase : IDisposable
	{
		private object _lock = new object();
		private ChildProcessStartInfo _startinfo = new ChildProcessStartInfo();
		private ChildProcessState _state;

		/// <summary>When implemented in a derived class, blocks until the process exits</summary>
		protected abstract void WaitForExitImp();

		/// <summary>When implemented in a derived class, starts the process</summary>
		protected abstract void StartImp(string binarypath);

		/// <summary>When implemented in a derived class, resolves the path to an executable</summary>
		protected abstract string ResolveImp(string path);

		/// <summary>When implemented in a derived class, kills the process</summary>
		protected abstract void KillImp();

		/// <summary>When implemented in a derived class, terminates the process as gracefully as possible</summary>
		protected abstract void TerminateImp();

		/// <summary>When implemented in a derived class, cleans up any held resources</summary>
		protected abstract void DisposeImp();

		/// <summary>When implemented in a derived class, returns the standard output (if configured)</summary>
		protected abstract Stream StandardOutputImp { get; }

		/// <summary>When implemented in a derived class, returns the standard input (if configured)</summary>
		protected abstract Stream StandardInputImp { get; }

		/// <summary>When implemented in a derived class, returns the standard error (if configured)</summary>
		protected abstract Stream StandardErrorImp { get; }

		/// <summary>When implemented in a derived class, returns the exit code of the process</summary>
		protected abstract int ExitCodeImp { get; }

		/// <summary>When implemented in a derived class, returns a flag that indicates whether the child has exited</summary>
		protected abstract bool HasExitedImp { get; }

		/// <summary>Raises an exception if the object is in the wrong state</summary>
		private void _CheckState(params ChildProcessState[] states)
		{
			// Disposed is checked first, so it gives ObjectDisposedException whichever states the
			// caller allows.
			if (_state == ChildProcessState.Disposed)
				throw new ObjectDisposedException("Attempted to manipulate disposed ChildProcess");
			foreach (ChildProcessState s in states)
				if (_state == s)
					return;
			throw new System.InvalidOperationException("Invalid state (" + _state.ToString() + ") for this operation");
		}

		public ChildProcessStartInfo StartInfo
		{
			get
			{
				return _startinfo;
			}
			set
			{
				lock (_lock) { _CheckState(ChildProcessState.Init); _startinfo = value; }
			}
		}

		public void Start()
		{
			lock (_lock)
			{
				// This check comes before the state change, so a missing FileName leaves the
				// object in Init and Start can be called again.
				if (StartInfo.FileName == null)
					throw new ArgumentException("ChildProcess.StartInfo.FileName must be set");
				_CheckState(ChildProcessState.Init);
				// From here on the state is Running, even if resolving or starting throws, so
				// Start cannot be repeated.
				_state = ChildProcessState.Running;
				_startinfo.Lock();
				string bin = ResolveImp(StartInfo.FileName);
				// A null result from ResolveImp makes File.Exists false, so an unresolvable name
				// also ends here.
				if (!File.Exists(bin))
					throw new ArgumentException("Executable '" + this.StartInfo.FileName + "' doesn't exist");
				StartImp(bin);
			}
		}

		public void Terminate()
		{
			lock (_lock)
			{
				_CheckState(ChildProcessState.Running, ChildProcessState.Done);
				// Done is allowed as well, so repeated Kill or Terminate calls do not throw. The
				// state changes before the OS call.
				_state = ChildProcessState.Done;
				TerminateImp();
			}
		}

		public void Kill()
		{
			lock (_lock)
			{
				_CheckState(ChildProcessState.Running, ChildProcessState.Done);
				_state = ChildProcessState.Done;
				KillImp();
			}
		}

		public Stream StandardInput
		{
			get
			{
				lock (_lock)
				{
					// The streams are only available while Running. Once HasExited or WaitForExit
					// has moved the state to Done, asking for a stream throws even if output is
					// still unread.
					_CheckState(ChildProcessState.Running);
					if (!StartInfo.RedirectStandardInput)
						throw new InvalidOperationException("Standard Input was not redirected for this ChildProcess");
					return StandardInputImp;
				}
			}
		}

		public Stream StandardError
		{
			get
			{
				lock (_lock)
				{
					_CheckState(ChildProcessState.Running);
					if (!StartInfo.RedirectStandardError)
						throw new InvalidOperationException("Standard Error was not redirected for this ChildProcess");
					return StandardErrorImp;
				}
			}
		}

		public Stream StandardOutput
		{
			get
			{
				lock (_lock)
				{
					_CheckState(ChildProcessState.Running);
					if (!StartInfo.RedirectStandardOutput)
						throw new InvalidOperationException("Standard Output was not redirected for this ChildProcess");
					return StandardOutputImp;
				}
			}
		}

		public bool HasExited
		{
			get
			{
				lock (_lock)
				{
					_CheckState(ChildProcessState.Running, ChildProcessState.Done, ChildProcessState.Init);
					// Before Start this reports false instead of throwing.
					if (_state == ChildProcessState.Init)
						return false;
					bool exited = HasExitedImp;
					// An exit seen here moves the state to Done, which is what makes ExitCode
					// readable.
					if (exited && _state == ChildProcessState.Running)
						_state = ChildProcessState.Done;
					return exited;
				}
			}
		}

		public int ExitCode
		{
			get
			{
				lock (_lock)
				{
					_CheckState(ChildProcessState.Done);
					return ExitCodeImp;
				}
			}
		}


		public void Dispose()
		{
			lock (_lock)
			{
				if (_state == ChildProcessState.Disposed)
					return;
				DisposeImp();
			}
		}

		public void WaitForExit()
		{
			// The lock is released around the blocking wait, so Kill, HasExited and the streams
			// stay usable meanwhile.
			lock (_lock)
			{
				_CheckState(ChildProcessState.Done, ChildProcessState.Running);
				if (_state == ChildProcessState.Done)
					return;
			}
			
			WaitForExitImp();

			lock (_lock)
			{
				// Only Running moves to Done; if another call already changed the state, it is
				// left as is.
				if (_state == ChildProcessState.Running)
					_state = ChildProcessState.Done;
			}
		}
	}

	///<summary>Child process abstraction that's implemented through System.Diagnostics.Process</summary>
	public class DotNetChildProcess : ChildProcessBase
	{
		private object _reaperlock = new object();
		private IDisposable? _reaper;
		private System.Diagnostics.Process? _p;

		/// <summary>
		/// An existing path, relative to the current directory, wins. Otherwise PATH entries are
		/// tried in order and the first match is used. No extension is added, and null means not
		/// found.
		/// </summary>
		protected override string ResolveImp(string filename)
		{
			//If the filename is already a valid filename, there's little for us to do
			var fi = new FileInfo(filename);
			if (fi.Exists)
				return fi.FullName;

			//Otherwise, extract the directories on the PATH and resolve the binary
			var dirs = new System.Collections.Generic.List<string>();
			string? pathenv = System.Environment.GetEnvironmentVariable("PATH");
			if (pathenv != null)
				foreach (var dir in pathenv.Split(new[] { Path.PathSeparator }, System.StringSplitOptions.RemoveEmptyEntries))
					dirs.Add(dir);

			//Resolve via PATH
			foreach (string dir in dirs)
			{
				fi = new FileInfo(Path.Combine(dir, filename));
				if (fi.Exists)
					return fi.FullName;
			}
			return null; // Couldn't find the exe...
		}

		protected override void StartImp(string filename)
		{
			// Create goodies
			_p = new System.Diagnostics.Process();

			// Set up the start info
			_p.StartInfo.FileName = filename;
			if (this.StartInfo.Arguments != null)
			{
				// Each parsed argument goes into ArgumentList as a separate entry, so Process
				// passes it through without re-joining it into one string.
				string[] parsedargs = CommandLineParser.Split(this.StartInfo.Arguments);
				foreach (string arg in parsedargs)
					_p.StartInfo.ArgumentList.Add(arg);
			}

			if (this.StartInfo.WorkingDirectory != null)
				_p.StartInfo.WorkingDirectory = this.StartInfo.WorkingDirectory;
			_p.StartInfo.CreateNoWindow = true;
			// Process requires UseShellExecute false for any of the redirections below.
			_p.StartInfo.UseShellExecute = false;
			_p.StartInfo.RedirectStandardError = StartInfo.RedirectStandardError;
			_p.StartInfo.RedirectStandardInput = StartInfo.RedirectStandardInput;
			_p.StartInfo.RedirectStandardOutput = StartInfo.RedirectStandardOutput;

			// Start the process
			_p.Start();

			//Enable process reaping
			lock (_reaperlock)
			{
				if (StartInfo.EnableProcessReaper)
				{
					// The reaper is given both the parent and child process ids. Without a
					// configured reaper, the process still runs, only without reaping.
					if (ChildProcess.ProcessReaper != null)
						_reaper = ChildProcess.ProcessReaper.ReapProcess(System.Diagnostics.Process.GetCurrentProcess().Id, _p.Id);
					else
						Log.WriteError("Warning: process reaping was requested but no process reaper is configured");
				}
			}
		}

		protected override void WaitForExitImp()
		{
			var p = _p; //We may interleave with Kill/Dispose, so we keep a local reference
			if (p != null)
			{
				// Errors from the wait are ignored so the reaper cleanup below always runs.
				try { p.WaitForExit(); }
				catch { }
			}

			//Clean up the process reaper
			_KillReaper();
		}

		protected override bool HasExitedImp
		{
			get { return this._p!.HasExited; }
		}

		protected override void TerminateImp()
		{
			// This ends the process the same way as KillImp; errors from Kill are ignored.
			try { _p!.Kill(); }
			catch { }
			_KillReaper();
		}

		protected override void KillImp()
		{
			try { _p!.Kill(); }
			catch { }
			_KillReaper();
		}

		protected override Stream StandardOutputImp
		{
			get { return this._p!.StandardOutput.BaseStream; }
		}

		protected override Stream StandardInputImp
		{
			get { return this._p!.StandardInput.BaseStream; }
		}

		protected override Stream StandardErrorImp
		{
			get { return this._p!.StandardError.BaseStream; }
		}

		protected override int ExitCodeImp
		{
			get { return this._p!.ExitCode; }
		}

		protected override void DisposeImp()
		{
			if (_p != null)
			{
				// The process is killed before its handle is disposed. _p is only non-null once
				// StartImp has created it.
				KillImp();
				try { _p.Dispose(); }
				catch { }
			}
			_KillReaper();
		}

		/// <summary>
		/// Safe to call repeatedly, because the reaper is nulled after disposal. It has its own
		/// lock because WaitForExitImp calls it outside the base class lock.
		/// </summary>
		private void _KillReaper()
		{
			lock (_reaperlock)
			{
				if (_reaper != null)
				{
					try { _reaper.Dispose(); }
					catch { }
					_reaper = null;
				}
			}
		}
	} //class DotNetChildProcess

	/// <summary>
	/// Manages a child process
	/// </summary>
	public class ChildProcess : IDisposable
	{
		private readonly ChildProcessBase _imp;
		/// <summary>Assigns a static process reaper. If a process has EnableProcessReaper set, and a reaper is installed, process reaping is enabled</summary>
		public static IProcessReaper? ProcessReaper
		{
			get;
			set;
		}

		/// <summary>Flag for using a Unix-specific child process implementation on Unixoid systems</summary>
		public static bool UseUnixChildProcess
		{
			get;
			set;
		}

		/// <summary>Creates a new child process. Use the StartInfo to configure the new process</summary>
		public ChildProcess()
		{
			_imp = new DotNetChildProcess();
		}


		/// <summary>
		/// Starts the process. You must first configure <see cref="StartInfo"/>.
		/// </summary>
		public void Start() { _imp.Start(); }

		/// <summary>
		/// Terminates the process as gracefully as possible. Unlike <see cref="Kill"/> and <see cref="Dispose"/>,
		/// Terminate() returns immediately and the process should exit on its own.
		/// </summary>
		public void Terminate() { _imp.Terminate(); }

		/// <summary>
		/// Kills the process.
		/// </summary>
		public void Kill() { _imp.Kill(); }

		/// <summary>
		/// Kills and disposes of the process, relinquishing any acquired handles.
		/// </summary>
		public void Dispose() { _imp.Dispose(); }

		/// <summary>
		/// Blocks until the process exits.
		/// </summary>
		public void WaitForExit() { _imp.WaitForExit(); }

		/// <summary>
		/// Configuration of the process to start
		/// </summary>
		public ChildProcessStartInfo StartInfo
		{
			get { return _imp.StartInfo; }
			set { _imp.StartInfo = value; }
		}

		/// <summary>
		/// Stream connected to the process's standard input. InvalidOperationException is raised if the process was not configured with RedirectStandardInput prior to Start().
		/// </summary>
		public Stream StandardInput { get { return _imp.StandardInput; } }

		/// <summary>
		/// Stream connected to the process's standard error. InvalidOperationException is raised if the process was not configured with RedirectStandardError prior to Start().
		/// </summary>
		public Stream StandardError { get { return _imp.StandardError; } }

		/// <summary>
		/// Stream connected to the process's standard output. InvalidOperationException is raised if the process was not configured with RedirectStandardOutput prior to Start().
		/// </summary>
		public Stream StandardOutput { get { return _imp.StandardOutput; } }

		/// <summary>
		/// Returns true if the process has exited
		/// </summary>
		public bool HasExited { get { return _imp.HasExited; } }

		/// <summary>
		/// Returns the exit code of the process. Raises an InvalidOperationException if the process is not yet exited.
		/// </summary>
		public int ExitCode { get { return _imp.ExitCode; } }
	} //class ChildProcess

} //namespace Base
