using System;

namespace Base
{
    /// <summary>
    /// Interface to a static process reaper
    /// </summary>
    public interface IProcessReaper
    {
        /// <summary>
        /// Creates a linkage between a parent and a child process such that the child process is terminated if the parent process is killed.
        /// Actually, underlying implementations *may* be somewhat limited..
        /// </summary>
        /// <param name="parentpid">Parent PID</param>
        /// <param name="childpid">Child PID</param>
        /// <returns>An IDisposable whose disposal disposes the reaping instance</returns>
        IDisposable ReapProcess(int parentpid, int childpid);
    }
}
