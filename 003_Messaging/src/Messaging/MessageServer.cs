/*
 * Serves requests over a decoder/encoder pair. DispatchRequests blocks reading requests, wraps
 * each one in a RequestContext tied to its request id, and raises DispatchRequest with it.
 * Handlers answer through that context, and its responses go out through a MessageWriteHelper.
 * Each context listens to the server's private Died event until it sends a final response, so
 * Close can tell every still-open context that the server went away. Close runs once: it fires
 * Died, ends the dispatch loop and shuts down the encoder and writer, ignoring errors from either.
 */
using System;
using PELRAVIA;
namespace Messaging
{
    public class MessageServer : IDisposable
    {
        public class RequestContext : IRequestContext
        {
            int _requestid;
            MessageServer _dis;
            public event RequestContextDiedDelegate Died;
            private bool _sentfinal;
            public RequestContext(MessageServer dis, int requestid)
            {
                _requestid = requestid;
                _dis = dis;
                // Subscribing here means a context is notified if the server closes before its
                // final response goes out.
                _dis.Died +=
                    new MessageServerDiedDelegate(_dis_Died);
            }
            private void _dis_Died()
            {
                // Removing a freshly built delegate works because delegates compare equal by
                // target and method. The context detaches before raising its own Died.
                _dis.Died -=
                    new MessageServerDiedDelegate(_dis_Died);
                if (Died != null)
                    Died(this);
            }
            public void SendResponse(IMessage m, bool isFinal)
            {
                if (isFinal)
                {
                    // Only one final response is allowed per context; a second one throws before
                    // anything is written.
                    if (_sentfinal)
                        throw new InvalidOperationException("can't send multiple final requests on same rcx");
                    // After the final response the context no longer needs the server's Died
                    // notice, so it unsubscribes.
                    _dis.Died -= _dis_Died;
                    _sentfinal = true;
                }
                // Validation runs before the write, so an exception from Validate stops the send
                // before anything is queued or logged.
                m.Validate(m.MessageTypeName);
                _dis._thread.WriteResponse(m, isFinal, _requestid);
                if (!MessageHelper.IsMuted(m))
                {
                    Base.Log.WriteTrace("SENT " + StringMessageWriter.MessageToStringForLog(m));
                }
            }
            public void SendResponse(IMessage m)
            {
                SendResponse(m, true);
            }
        }
        private object _lock = new object();
        private bool _closed;
        private bool _stop;
        private IMessageDecoder _dec;
        private IMessageEncoder _enc;
        private MessageWriteHelper _thread;
        private event MessageServerDiedDelegate Died;
        public event MessageDispatchCallback DispatchRequest;
        public void Close()
        {
            lock (_lock)
            {
                if (_closed)
                    return;
                // The flag is set first, so a repeat Close returns at once. That includes one
                // reached again on this thread from a Died handler, since the lock is reentrant.
                _closed = true;
                if (Died != null)
                    Died();
                Stop();
                try
                {
                    _enc.Close();
                }
                catch
                {

                }
                try
                {
                    _thread.Stop();
                }
                catch
                {

                }
            }
        }
        public void Dispose()
        {
            Close();
        }
        public MessageServer(IMessageDecoder dec, IMessageEncoder enc, bool syncwrites)
        {
            _dec = dec; _enc = enc;
            // The 200 ms value is the writer's queue wait, which bounds how long its thread takes
            // to notice Stop. With syncwrites no thread starts and writes go straight to the
            // encoder.
            _thread = new MessageWriteHelper(enc, syncwrites, new TimeSpan(TimeSpan.TicksPerMillisecond * 200));
            _thread.Start();
        }
        public MessageServer(IMessageDecoder dec, IMessageEncoder enc)
            : this(dec, enc, false)
        {

        }
        private void _DispatchRequest(IMessage m, int requestId)
        {
            RequestContext rcx = new RequestContext(this, requestId);
            if (DispatchRequest != null)
                DispatchRequest(rcx, m);
        }
        public void Stop()
        {
            _stop = true;
        }
        public void DispatchRequests()
        {
            // Clearing the flag lets a stopped server run the loop again. Stop only takes effect
            // after the current DecodeRequest returns.
            _stop = false;
            while (!_stop)
            {
                int reqid;
                IMessage m = _dec.DecodeRequest(out reqid);
                // A null from the decoder is skipped and the loop asks again.
                if (m != null)
                {
                    try
                    {
                        if (!MessageHelper.IsMuted(m))
                        {
                            Base.Log.WriteTrace("GOT " + StringMessageWriter.MessageToStringForLog(m));
                        }
                        _DispatchRequest(m, reqid);
                    }
                    catch (Exception e)
                    {
                        // Handler exceptions are logged with the message type and swallowed, so
                        // one bad request does not end the dispatch loop.
                        Base.Log.WriteError("Error processing message of type: " + m.MessageTypeName + ":\n" + e.ToString());
                    }
                }
            }
        }
        public void SendUnsolicitedResponse(IMessage m)
        {
            // Sent as final with request id 0, through the same writer as normal responses.
            _thread.WriteResponse(m, true, 0);
        }
    }
}
