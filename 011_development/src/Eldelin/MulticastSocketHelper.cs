/*
 * Keeps a UDP multicast group joined on each up, multicast-capable IPv4 address of the machine.
 * Bind runs Refresh once and again on every address change. Refresh compares current addresses
 * with the adapter table under _lock, opens a send/receive socket pair for each new address and
 * drops vanished ones. OnRemoved and OnAdded then run outside the lock, removals first. Dispose
 * flags the helper so later Refreshes return early, then removes every adapter the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Eldelin
{
/// <summary>One IPv4 interface of this machine, with a socket that sends to and one that receives the group.</summary>
public class NetworkAdapter
{
	public IPAddress Address { get; internal set; }
	public Socket SendSocket { get; internal set; }
	public Socket RecvSocket { get; internal set; }
	public bool IsActive { get; set; }
	public long AddedSeq { get; internal set; }
}

/// <summary>Keeps a multicast group joined on every IPv4 interface of this machine.</summary>
public class MulticastSocketHelper : IDisposable
{
	protected readonly object _lock = new object();
	protected readonly IPEndPoint _ep;
	protected readonly Dictionary<IPAddress, NetworkAdapter> _networkadapters = new Dictionary<IPAddress, NetworkAdapter>();
	protected bool _isdisposed;
	/// <summary>
	/// Grows by one per adapter created, so AddedSeq orders adapters by when they were added,
	/// starting at 1.
	/// </summary>
	long _seq;

	public MulticastSocketHelper(IPEndPoint ep)
	{
		_ep = ep;
	}

	public IEnumerable<Socket> Sockets
	{
		// Returns a list copied under the lock, so callers can enumerate it while Refresh changes
		// the table.
		get { lock (_lock) return _networkadapters.Values.SelectMany(x => new[] { x.SendSocket, x.RecvSocket }).Where(x => x != null).ToList(); }
	}

	/// <summary>Opens the sockets for the interfaces there are now, and follows them as they change.</summary>
	public void Bind()
	{
		Refresh();
		NetworkChange.NetworkAddressChanged += (s, e) => Refresh();
	}

	public void Refresh()
	{
		var now = NetworkInterface.GetAllNetworkInterfaces()
			.Where(x => x.OperationalStatus == OperationalStatus.Up && x.SupportsMulticast)
			.SelectMany(x => x.GetIPProperties().UnicastAddresses)
			.Select(x => x.Address)
			.Where(x => x.AddressFamily == AddressFamily.InterNetwork)
			.ToList();

		var added = new List<NetworkAdapter>();
		var removed = new List<NetworkAdapter>();
		lock (_lock)
		{
			if (_isdisposed) return;
			foreach (var gone in _networkadapters.Keys.Where(x => !now.Contains(x)).ToList())
			{
				removed.Add(_networkadapters[gone]);
				_networkadapters.Remove(gone);
			}
			foreach (var a in now.Where(x => !_networkadapters.ContainsKey(x)))
			{
				try
				{
					var na = new NetworkAdapter { Address = a, AddedSeq = ++_seq };
					na.SendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
					// Multicast sent on this socket leaves through interface a; binding to a with
					// port 0 lets the system choose a free local port.
					na.SendSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, a.GetAddressBytes());
					na.SendSocket.Bind(new IPEndPoint(a, 0));
					na.RecvSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
					// ReuseAddress lets the receive socket of every interface bind the same group
					// port on IPAddress.Any without an address-in-use error.
					na.RecvSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
					na.RecvSocket.Bind(new IPEndPoint(IPAddress.Any, _ep.Port));
					na.RecvSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(_ep.Address, a));
					_networkadapters[a] = na;
					added.Add(na);
				}
				catch (Exception e)
				{
					// An address that fails setup is logged and stays out of the table, so the
					// next Refresh tries it again.
					Base.Log.WriteDebug("multicast: could not join {0} on {1}: {2}", _ep, a, e.Message);
				}
			}
		}
		// Callbacks and closing run after the lock is released, so subclass handlers never execute
		// while _lock is held.
		foreach (var na in removed) { OnRemoved(na); _Close(na); }
		foreach (var na in added) OnAdded(na);
	}

	protected virtual void OnAdded(NetworkAdapter na) { }
	protected virtual void OnRemoved(NetworkAdapter na) { }

	static void _Close(NetworkAdapter na)
	{
		try { na.SendSocket?.Close(); } catch { }
		try { na.RecvSocket?.Close(); } catch { }
	}

	public void Dispose()
	{
		List<NetworkAdapter> all;
		lock (_lock)
		{
			if (_isdisposed) return;
			_isdisposed = true;
			all = _networkadapters.Values.ToList();
			_networkadapters.Clear();
		}
		foreach (var na in all) { OnRemoved(na); _Close(na); }
	}
}
}
