/*
 * Listens on a fixed multicast endpoint for UDP datagrams that carry XML log commands, and raises
 * LogMessageReceived with a LogMessage and the sender's IP for each one that parses. The
 * constructor binds the socket helper. Start moves the state from Init to Running and begins one
 * receive chain per socket. Each completed receive is parsed under _lock before the next receive
 * is posted, so event handlers run on the receive callback thread while holding that lock.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Xml;
using Eldelin;
using Eldelin.JSONExtensions;

namespace Eldelin
{
////////////////////////////////////////////////////////////////////////
public sealed class LogMessage
{
	public readonly string Serial;
	public readonly string Assembly;
	/// <summary>
	/// Version and SystemVersion come from _ParseVersion, so they are 0 when the attribute is
	/// absent or not an integer, for example "1.2".
	/// </summary>
	public readonly int Version;
	public readonly int SystemVersion;
	public readonly string Source;
	public readonly UInt32 SequenceNumber;
	public readonly string Text;
	public readonly LogLevel Level;
	
	public LogMessage(LogLevel level, string serial, string asm, 
		int vers, int sysvers, string source, UInt32 seqnum, string text)
	{
		Level = level;
		Serial = serial;
		Assembly = asm;
		Version = vers;
		Source = source;
		SystemVersion = sysvers;
		SequenceNumber = seqnum;
		Text = text;
	}
}

////////////////////////////////////////////////////////////////////////
public sealed class LogMessageReceiver : IDisposable
{
	public event LogMessageReceivedDelegate LogMessageReceived;
	private object _lock = new object();
	/// <summary>
	/// Start moves it from Init to Running, Stop moves it back to Init, and Dispose moves it to
	/// Disposed; receive callbacks check it before parsing and before posting again.
	/// </summary>
	private _State _state = _State.Init;
	private MulticastSocketHelper _sock;

	private enum _State
	{
		Init, Running, Disposed
	};

	////////////////////////////////////////////////////////////////////////
	public LogMessageReceiver()
	{
		_sock = new MulticastSocketHelper(new IPEndPoint(IPAddress.Parse("239.255.255.248"), 9002));
		_sock.Bind();
	}

	////////////////////////////////////////////////////////////////////////
	public void Start()
	{
		lock (_lock) {
			if (_state != _State.Init)
				throw new InvalidOperationException();
			_state = _State.Running;
		}

		foreach (var sock in _sock.Sockets) {
			// Each socket gets its own 32 KB buffer, reused for every datagram on that socket.
			// This works because the next receive is posted only after parsing has finished.
			_ReadLoop(sock, new byte[32768]);
		}
	}

	private void _ReadLoop(System.Net.Sockets.Socket sock, byte[] readbuf)
	{
		lock (_lock) {
			if (_state != _State.Running)
				return;

		try {
			EndPoint remoteep = new IPEndPoint(IPAddress.Any, 0);
			sock.BeginReceiveFrom(readbuf, 0, readbuf.Length, 0, ref remoteep,
								  (ar) => { try { int bsz = sock.EndReceiveFrom(ar, ref remoteep);
															lock (_lock) {
																if (_state == _State.Running) {
																	_ParseLog(readbuf, bsz, ((IPEndPoint) remoteep).Address);
																} }
															// Posting the next receive only after parsing keeps
															// one receive in flight per socket. Once the state
															// leaves Running, _ReadLoop returns and the chain
															// ends.
															_ReadLoop(sock, readbuf); }
					  catch (System.IO.IOException) { }
					  catch (System.Net.Sockets.SocketException) { }
					  catch (System.ObjectDisposedException) { }
					  catch (Exception ec) { Base.Log.WriteError("Error(1): {0}", ec); } },
								  null);
		}
		catch (Exception ew) {
			Base.Log.WriteError("Error(2): {0}", ew);
		}
		}
	}
	
	////////////////////////////////////////////////////////////////////////
	public void Stop()
	{
		lock (_lock) {
			if (_state != _State.Running)
				throw new InvalidOperationException();
			// Stop only changes the state. A receive already posted still completes, but its
			// datagram is dropped and no new receive follows.
			_state = _State.Init;
		}
	}

	////////////////////////////////////////////////////////////////////////
	public void Dispose()
	{
		lock (_lock) {
			if (_state == _State.Disposed)
				return;
			if (_state == _State.Running)
				Stop();
			_state = _State.Disposed;
		}
	}

	////////////////////////////////////////////////////////////////////////
	private void _ParseLog(byte[] bytes, int bsz, IPAddress sourceip)
	{
		try {
			var msg = UTF8Encoding.UTF8.GetString(bytes, 0, bsz);
			XmlDocument doc = new XmlDocument();
			// With no resolver, the parser does not fetch external DTDs or entities that the
			// datagram refers to.
			doc.XmlResolver = null;
			doc.LoadXml(msg);
			// FirstChild is the first node of any kind, so a datagram that begins with an XML
			// declaration or a comment is ignored.
			XmlNode cmd = doc.FirstChild;
			if (cmd.Name != "cmd") return;
			if (cmd.Attributes["type"].Value != "log") return;
		
			// The level, seq, serial and source attributes are required. If one is missing, Value
			// throws and the outer catch drops the message silently, as it also does for malformed
			// XML or numbers.
			LogLevel level = (LogLevel)Convert.ToInt32(cmd.Attributes["level"].Value);
			UInt32 seq = Convert.ToUInt32(cmd.Attributes["seq"].Value);
			string serial = cmd.Attributes["serial"].Value;
			string asm = cmd.Attributes["assembly"] != null ? cmd.Attributes["assembly"].Value : "";

		       var vNode = cmd.Attributes["version"];
			string vers = vNode != null ? vNode.Value : "";

			var sysvNode = cmd.Attributes["sysversion"];
			string sysvers = sysvNode != null ? sysvNode.Value : "";

			string source = cmd.Attributes["source"].Value;
			string text = cmd.InnerText;
			if (LogMessageReceived != null)
				LogMessageReceived(new LogMessage(level, serial, asm, _ParseVersion(vers), _ParseVersion(sysvers), source, seq, text), sourceip);
		}
		catch { }
	}

	////////////////////////////////////////////////////////////////////////
	int _ParseVersion(string s)
	{
		if (s == null) return -1;
		s = s.Trim();
		int iversion;
		if (int.TryParse(s, out iversion))
			return iversion;
		return 0;
	}

	////////////////////////////////////////////////////////////////////////
	~LogMessageReceiver()
	{
		try { Dispose(); }
		catch { }
	}
}
}
