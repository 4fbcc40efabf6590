/*
 * Receives and sends UDP multicast datagrams on every network adapter the base helper reports, and
 * passes each received datagram to the Data event. When an adapter is added, OnAdded starts one
 * receive loop on each of its send and receive sockets. The loop is either the callback-based
 * _ReadLoop or the task-based _ReadLoop2, chosen by a flag read once in the constructor. Both
 * loops capture the adapter's AddedSeq at start and stop when the receiver is disposed, the
 * adapter is inactive, or AddedSeq no longer matches, so loops left from an earlier addition of
 * the same adapter end by themselves.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;


namespace Eldelin
{
public class MulticastSocketReceiver : MulticastSocketHelper
{
	private int _bufsize;

	public MulticastSocketReceiver(IPEndPoint ep, int bufsize = 16384) : base(ep)
	{
          // The flag is read only here, so changing it affects only receivers created afterwards.
          _use_readloop2 = Bits.Get("zalsabex.broker.core.multicastsocketreceiver.use_readloop_v2.prod").GetBool(false);
		_bufsize = bufsize;
	}

	protected override void OnAdded(NetworkAdapter na)
	{
		lock (_lock)
		{
			Log.WriteDebug("------------------multicast receiver added socket " + na.Address);
	
			na.IsActive = true;

               if (_use_readloop2)
               {
                    if (na.SendSocket != null)
			     _ReadLoop2(na, na.SendSocket, new byte[_bufsize], na.AddedSeq);

                    if (na.RecvSocket != null)
                         _ReadLoop2(na, na.RecvSocket, new byte[_bufsize], na.AddedSeq);
               }
               else {
                    if (na.SendSocket != null)
                         _ReadLoop(na, na.SendSocket, new byte[_bufsize], na.AddedSeq);

                    if (na.RecvSocket != null)
                         _ReadLoop(na, na.RecvSocket, new byte[_bufsize], na.AddedSeq);
               }
		}
	}

	protected override void OnRemoved(NetworkAdapter na)
	{
		lock (_lock)
		{
			Log.WriteDebug("------------------multicast receiver removed socket " + na.Address);
			// Clearing IsActive makes both kinds of loop stop at their next check; the sockets
			// themselves are not touched here.
			na.IsActive = false;
		}
	}

	public void Send(byte[] bs)
	{
		lock (_lock)
		{
			if (_isdisposed) return;
			foreach (var na in _networkadapters.Values)
			{
				// Every adapter with a send socket sends the same buffer to _ep. Completion errors
				// are only logged, so Send never reports a failure to its caller.
				if (na.SendSocket != null)
					na.SendSocket.BeginSendTo(bs, 0, bs.Length, SocketFlags.None, _ep,
											  (ar) =>
											  {
												  // Seems like we don't need to keepAlive here the way
												  // the tcp socket routines need to do it.
												  try { na.SendSocket.EndSendTo(ar); }
												  catch (Exception e) { Log.WriteDebug("UDP EndSendTo({0}) failed: {1}", _ep, e); }
											  }, null);
			}
		}
	}

	/// <summary>
	/// Handlers receive the loop's shared buffer and the byte count. The next receive overwrites
	/// the buffer as soon as the handler returns, so any data needed later must be copied.
	/// </summary>
	public event Action<Socket, IPEndPoint, byte[], int> Data;

     private async Task _ReadLoop2(NetworkAdapter na, Socket sock, byte[] buf, long seq)
     {
          Log.WriteDebug($"readloop2 start, our seq: {seq} adapter seq: {na.AddedSeq}");

          while (true)
          {
               Log.WriteDebug($"readloop2 loop start, our seq: {seq} adapter seq: {na.AddedSeq}");

               Task<SocketReceiveFromResult> t;

               // lock
               try
               {
	            lock (_lock)
	            {
                         if (_isdisposed)
                              break;

                         if (!na.IsActive || seq != na.AddedSeq)
                              break;

		         EndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);
                      // The receive is started inside the lock but awaited outside it, because
                      // await cannot appear inside a lock block.
                      t = sock.ReceiveFromAsync(new ArraySegment<byte>(buf, 0, buf.Length), SocketFlags.None, remoteEp);
                    }
               }
               catch (ObjectDisposedException)
               {
                    break;
               }
               catch (SocketException)
               {
                    break;
               }
               catch (Exception ex)
               {
                    Log.WriteException("in readloop before receive", ex);
                    break;
               }

               try
               {
                    SocketReceiveFromResult r = await t;

                    lock (_lock)
                    {
                         if (_isdisposed)
                              break;

                         // The checks are repeated after the await because disposal or adapter
                         // removal may have happened while the receive was pending; in that case
                         // the datagram is discarded.
                         if (!na.IsActive || seq != na.AddedSeq)
                              break;

                    int bsz = r.ReceivedBytes;
                    EndPoint remoteEp = r.RemoteEndPoint;

                    Action<Socket, IPEndPoint, byte[], int> Hd = Data;

                    Log.WriteDebug("------------------multicast receiver async got {0} to address {1}", Utils.ToXxd(buf, 0, bsz), na.Address);
                    if (Hd != null)
                         Hd(sock, (IPEndPoint)remoteEp, buf, bsz);
                    continue;
                    }
               }
               catch (ObjectDisposedException)
               {
                    break;
               }
               catch (SocketException)
               {
                    break;
               }
               catch (Exception ex)
               {
                    // Unlike failures before the receive, any other exception here is logged and
                    // the loop goes on to the next receive.
                    Log.WriteException("in readloop after receive", ex);
               }
          }
     }

     private bool _use_readloop2;

     private void _ReadLoop(NetworkAdapter na, Socket sock, byte[] buf, long seq)
	{
          Log.WriteDebug($"readloop start, our seq: {seq} adapter seq: {na.AddedSeq}");

		lock (_lock)
		{
			if (_isdisposed) return;
               if (!na.IsActive || seq != na.AddedSeq) return;

			try
			{
                    EndPoint remoteep = new IPEndPoint(0, 0);
				sock.BeginReceiveFrom(buf, 0, buf.Length, SocketFlags.None, ref remoteep,
				(ar) =>
				{
                        Log.WriteDebug($"readloop beginreceivefrom callback, our seq: {seq} adapter seq: {na.AddedSeq}");

					try
					{
		               lock (_lock)
		               {
		                    if (_isdisposed) return;
		                    // When the loop should stop, the callback returns without calling
		                    // EndReceiveFrom and without posting another receive, which ends this
		                    // chain.
		                    if (!na.IsActive || seq != na.AddedSeq) return;
		               }
		                    try
		                    {
							int bsz = 0;
							EndPoint fromep = new IPEndPoint(0, 0);
							bsz = sock.EndReceiveFrom(ar, ref fromep);

							Action<Socket, IPEndPoint, byte[], int> Hd = Data;

							Log.WriteDebug("------------------multicast receiver got {0}", Utils.ToXxd(buf, 0, bsz));
							if (Hd != null)
								Hd(sock, (IPEndPoint)fromep, buf, bsz);
						}
						catch (Exception ex)
						{
							Base.Log.WriteException("in readloop async cb:", ex);
						}
						finally
						{
                                   // A synchronous completion runs this callback on the thread
                                   // that called BeginReceiveFrom, inside the previous _ReadLoop.
                                   // Queueing to the thread pool then avoids nesting one level
                                   // deeper on every datagram. The bit is checked again on every
                                   // completion.
                                   if (_bit_queue_read_loop_to_new_thread.GetBool(false) || ar.CompletedSynchronously)
                                   {
                                        Log.WriteDebug("queueing readloop to new thread");
							ThreadPool.QueueUserWorkItem((_) => _ReadLoop(na, sock, buf, seq));
                                   }
                                   else
                                   {
                                        Log.WriteDebug("running readloop in current thread");
                                        _ReadLoop(na, sock, buf, seq);
                                   }
						}
					}
					catch (Exception ex)
					{
						Log.WriteException("in readloop", ex);
					}
				}, this);
			}

			catch (Exception ex)
			{
				Log.WriteException("in readloop before receivefrom", ex);
			}
		}
	}

     private Bit _bit_queue_read_loop_to_new_thread = Bits.Get("zalsabex.broker.core.multicastsocketreceiver.queue_read_loop_to_new_thread");
     private Logger Log = new Logger("multicastreceiver", "multicastreceiverdebug", "zalsabex.broker.core.multicastreceiver_debug");
}
}
