/*
 * Launches the reaper executable with the parent and child process ids as its arguments and
 * returns the started process as the disposable handle.
 */
using System;
using Base;

namespace Eldelin
{
	public class StandaloneProcessReaper : Base.IProcessReaper
	{
		public IDisposable ReapProcess(int parentpid, int childpid)
		{
			var p = new ChildProcess {
				StartInfo = {
					FileName = ProcessReaperInfo.Exe,
					Arguments = parentpid + " " + childpid
				}
			};
			p.Start();

			return p;
		}
	}
}
