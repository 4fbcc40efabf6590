/*
 * Writes requests and responses through an encoder, either inline on the caller's thread or, once
 * Start has run without syncwrites, by queuing them for one background thread that encodes them in
 * order. The writers check _t: while it is null, writes bypass the queue, so writes before Start,
 * with syncwrites, or after Stop go straight to the encoder. The thread waits on the queue with a
 * timeout so it can see the stop flag. It reports socket and I/O style errors through Failure and
 * keeps going, and it ends on any other exception.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Threading;
namespace Messaging
{
    public class MessageWriteHelper : IDisposable
    {
        private Thread _t;
        public event MessageWriteFailure Failure;
        private object _lock = new object();
        private bool _stop;
        /// <summary>
        /// One queued write; IsFinal applies only to responses.
        /// </summary>
        private struct _Message
        {
            public bool IsRequest;
            public IMessage Message;
            public bool IsFinal;
            public int RequestId;
        };
        private MessagingWorkQueue<_Message> _q = new MessagingWorkQueue<_Message>();
        /// <summary>
        /// Queue wait per turn of the writer loop; when null the loop blocks until a message
        /// arrives.
        /// </summary>
        TimeSpan? _span;
        IMessageEncoder _enc;
        bool _syncwrites;
        public MessageWriteHelper(IMessageEncoder enc, bool syncwrites, TimeSpan towait)
        {
            _span = towait;
            _syncwrites = syncwrites;
            _enc = enc;
        }
        public void WriteRequest(IMessage m, int requestId)
        {
            // With no thread the encode happens now, on the caller's thread, and any exception
            // reaches the caller.
            if (_t == null)
                _enc.EncodeRequest(m, requestId);
            else
            {
                _Message msg = new _Message();
                msg.IsRequest = true;
                msg.RequestId = requestId;
                msg.Message = m;
                _q.Enqueue(msg);
            }
        }
        public void WriteResponse(IMessage m, bool isFinal, int requestId)
        {
            if (_t == null)
                _enc.EncodeResponse(m, isFinal, requestId);
            else
            {
                _Message msg = new _Message();
                msg.IsRequest = false;
                msg.IsFinal = isFinal;
                msg.RequestId = requestId;
                msg.Message = m;
                _q.Enqueue(msg);
            }

        }

        public void Start()
        {
            lock (_lock)
            {
                // With syncwrites no thread is made and all writes stay inline; a second Start
                // without syncwrites throws.
                if (_syncwrites == false)
                {
                    if (_t != null)
                        throw new InvalidOperationException();
                    // The stack size is set to 256 KB, and the thread is marked background so it
                    // does not keep the process alive.
                    _t = new Thread(new ThreadStart(_Go), 1024 * 256);
                    _t.IsBackground = true;
                    _t.Start();
                }
            }
        }
        private void _Go()
        {
            _Message m = new _Message();
            _stop = false;
            while (!_stop)
            {
                bool ok = true;
                if (_span == null)
                    _q.Dequeue(out m);
                else if (_q.Dequeue(out m, _span.Value) != true)
                    ok = false;
                if (ok == true)
                {
                    try
                    {
                        if (m.IsRequest)
                        {
                            _enc.EncodeRequest(m.Message, m.RequestId);
                        }
                        else
                        {
                            _enc.EncodeResponse(m.Message, m.IsFinal, m.RequestId);
                        }
                    }
                    catch (SocketException se)
                    {
                        if (Failure != null)
                            Failure(se);
                    }
                    catch (IOException ie)
                    {
                        if (Failure != null)
                            Failure(ie);
                    }
                    catch (ObjectDisposedException ode)
                    {
                        if (Failure != null)
                            Failure(ode);
                    }
                    catch (NotSupportedException nse)
                    {
                        if (Failure != null)
                            Failure(nse);
                    }
                    catch (Exception e)
                    {
                        // Logging the failed message is itself guarded, so a failure there does
                        // not skip the warning and the Failure event below.
                        try
                        {
                            Base.Log.WriteWarning("Message: --------------------------\n" + StringMessageWriter.MessageToStringForLog(m.Message) + "\n-----------------------------------------------");
                        }
                        catch
                        {
                            // don't let this break error logging
                        }
                        Base.Log.WriteWarning("Error Writing message to socket: " + e);
                        if (Failure != null)
                            Failure(e);
                        // Unlike the cases above, an unexpected exception ends the writer loop, so
                        // nothing further is taken from the queue.
                        break;
                    }
                }
            }
        }
        public void Stop()
        {
            Stop(false);
        }
        /// <summary>
        /// Stop the dispatcher, optionally waiting for the internal thread to terminate
        /// </summary>
        /// <param name="wait">if true, will wait for the internal dispatcher thread to quit.</param>
        public void Stop(bool wait)
        {
            Thread t = null;
            lock (_lock)
            {
                _stop = true;
                if (_syncwrites == false)
                {
                    t = _t;
                    // Clearing _t switches later writes to the inline path.
                    _t = null;
                }
            }
            // Join runs only when asked and when a queue wait is set, since without one the thread
            // could stay blocked in Dequeue.
            if (wait && _span.HasValue && t != null)
                t.Join();
        }
        public void Dispose()
        {
            Stop(false);
        }
    }
}
