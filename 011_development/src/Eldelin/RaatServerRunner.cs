/*
 * Keeps a RAATServer connected or running for the life of the process: Go starts a background
 * thread that repeatedly connects to it or launches it, logs each status and any exception, then
 * waits 0.5 to 2.5 seconds before the next attempt.
 */
using System;
using System.Threading;
using Base;

namespace Eldelin
{
	public static class RaatServerRunner
	{
		public static void Go() {
			new System.Threading.Thread(RunThread) { IsBackground = true }.Start();
		}

		static void RunThread() {
			while (true) {
				try {
					Log.WriteInfo("[raatserver] [runner] Start or Connect...");

					ChildProcess p;
					var path = Base.Utils.PathForResource("RAATServer.exe", false);
					Log.WriteInfo("[raatserver] [runner] Start or Connect... {0}", path);
					RAATServer.ConnectOrStartAndWaitForExit(path, "", status => {
						Log.WriteInfo("[raatserver] [runner] Status: {0}", status);
					}, out p);
				} catch (System.Exception ex) {
					Log.WriteException("[raatserver] [runner]", ex);
				}

				Thread.Sleep(500 + Utils.Random.Next(2000));
			}
		}
	}
}
