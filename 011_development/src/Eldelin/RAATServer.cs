using System;
using System.Net.Sockets;
using Base;

namespace Eldelin
{
	public static class RAATServer
	{
		// Hardcoded service ID for Zalsabex
		public static readonly Guid ZalsabexServiceId = new Guid("d7634b85-8190-470f-aa51-6cb5538dc1b9");

		public static readonly Guid ServiceId = ZalsabexServiceId;

		static int? _port;
		/// <summary>
		/// Without a modifier, or with "-dev", the port is fixed. "-dsd2" uses 9999. Otherwise the
		/// command line decides, or a random port of 10000 plus Utils.Random.Next(20000) is picked
		/// once and cached.
		/// </summary>
		public static int RefCountPort
		{
            get {
			    if (string.IsNullOrEmpty(Base.Utils.AppNameModifier))      return ZalsabexPorts.ZALLEROREFCOUNT;
                if (Base.Utils.AppNameModifier == "-dev")                  return ZalsabexPorts.ZALLEROREFCOUNT_DEV;
                if (Base.Utils.AppNameModifier == "-dsd2")                 return 9999;

				if (EldelinCommandLine.Get("refcountport") != null) {
					// Read again on every access. int.Parse throws if the option is not a number.
					_port = int.Parse(EldelinCommandLine.Get("refcountport"));
					return _port.Value;
				}
                if (_port == null) {
                    // Cached so later reads, and the -refcountport argument passed to a started
                    // server, use the same port.
                    _port = 10000 + Utils.Random.Next(20000);
                }
                return _port.Value;
            }
		}

		public static void ConnectOrStartAndWaitForExit(string path, string args, Action<RAATStartStatus> status, out ChildProcess p)
		{
			// p stays null unless this call starts a new process.
			p = null;

			Debug.WriteInfo("ConnectOrStartAndWaitForExit RAATServer, path: {0}", path);
			try {
				// Normally RAATServer should already be running so we don't need to start it.
				// Otherwise, this will start it.
				try {
					Debug.WriteInfo("ConnectOrStartAndWaitForExit RAATServer: Try to connect to existing raatserver");

					// If successful, we should return, leaving the socket dangling intentionally since
					// this will keep RAATServer alive.
					var s = new TcpClient("127.0.0.1", RefCountPort).GetStream();
					if (status != null)
						status(RAATStartStatus.Connected);

					// Blocks until the server sends a byte or closes the connection, so this call
					// waits for that server to exit.
					s.ReadByte();
				} catch {
					Debug.WriteInfo("ConnectOrStartAndWaitForExit RAATServer: Failed to connect to existing raatserver, let's start one");

					p = new ChildProcess {
						StartInfo = {
							FileName = path
						}
					};

					if (ServiceId != ZalsabexServiceId) {
						args += " -serviceid=" + ServiceId;
					}

					if (!string.IsNullOrEmpty(Base.Utils.AppNameModifier)) {
						// Substring(1) drops the leading character, e.g. "-dev" is passed as
						// "-app=dev".
						args += " -app=" + Base.Utils.AppNameModifier.Substring(1);
					}

					if (_port != null) args += " -refcountport=" + _port;
                    if ((Debug.IsLogToConsole)||(Debug.IsColorConsole)) {
                        if (Debug.IsLogToConsole)   args += " -logtoconsole";
                        if (Debug.IsColorConsole)   args += " -colorconsole";
                    }
					// If RAATServer crashes we want this to restart it, so it should be a child and not spawnbackground'd
					p.StartInfo.EnableProcessReaper = false;
					p.StartInfo.Arguments = args;
					p.StartInfo.UseShellExecute = false;
					p.StartInfo.CreateNoWindow = true;
					p.Start();

					if (status != null)
						status(RAATStartStatus.Started);

					// Give RAATServer time to start before connecting
					System.Threading.Thread.Sleep(6000);

					// Blocks on the new server just as on an existing one. If either connection
					// fails, the outer catch logs a warning, and p still refers to any process
					// that was started.
					using (var s = new TcpClient("127.0.0.1", RefCountPort)) {
						s.GetStream().ReadByte();
					}
				}
			} catch (Exception ex) {
				Log.WriteWarning("exception starting raatserver: {0}", ex);
			}
		}
	}
}
