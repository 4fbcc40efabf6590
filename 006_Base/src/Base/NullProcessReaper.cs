using System;

namespace Base
{
	// used on operating systems where ProcessReaper doesn't work
	public class NullProcessReaper : IProcessReaper
	{
		private class _Disposable : IDisposable
		{
			public void Dispose() { }
		}
		/// <summary>
		/// Both pids are ignored, and the returned handle does nothing when disposed.
		/// </summary>
		public IDisposable ReapProcess(int parentpid, int childpid)
		{
			return new _Disposable();
		}
	}
}
