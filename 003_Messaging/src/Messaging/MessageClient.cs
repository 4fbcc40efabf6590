using System;
using System.Collections.Generic;
using System.Threading;
using Base;

namespace Messaging
{
    /// <summary>
    /// server side message client: handles a socket connection for a given client: this allows a client
    /// to take either side of the connection: i.e., the object that is instantiated with a socket can
    /// either send requests back to the client and receive responses and also respond to requests from
    /// the remote client.
    /// </summary>
    public class MessageClient: IDisposable, IMessageClient
    {        
        bool _isdisposed;
        IMessageDecoder _dec;
        IMessageEncoder _enc;
        object _lock = new object();
        /// <summary>
        /// Starts at 1 because id 0 is sent by SendRequest(IMessage) when no response is expected.
        /// </summary>
        int _responseId = 1;

        /// <summary>
        /// Guarded by _lock. An entry is removed only when its final response arrives.
        /// </summary>
        Dictionary<int, MessageResponseCallback> _pendingResponses = new Dictionary<int, MessageResponseCallback>();

        bool _stop;

        MessageWriteHelper _writethread;
        /// <summary>
        /// indicates a write failure to the network. When this occurs, the MessageClient
        /// does not actually shutdown.
        /// </summary>
        public event MessageWriteFailure WriteFailure;
        
        /// <summary>
        /// Forwards write thread failures; the client itself keeps running.
        /// </summary>
        void _writethread_Failure(Exception e)
        {
            if(this.WriteFailure!=null)
            {
                this.WriteFailure(e);
            }
        }

        /// <summary>
        /// event fired when a given message response call back is not registered with the system.
        /// Usually this means that the message is unsolicited.
        /// </summary>
        public event MessageResponseCallback UnhandledMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="dec">decoder to use</param>
        /// <param name="enc">encoder to use</param>
        public MessageClient(IMessageDecoder dec, IMessageEncoder enc): this(dec, enc, false)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="dec">decoder to use</param>
        /// <param name="enc">encoder to use</param>
        /// <param name="syncwrites">If true, request the message encoder to use synchronous writes</param>
        public MessageClient(IMessageDecoder dec, IMessageEncoder enc, bool syncwrites)
        {
            this._dec = dec;
            this._enc = enc;

            // The 200 ms dequeue timeout lets the write thread see its stop flag and lets
            // Stop(true) join it. With syncwrites no thread runs, and the caller encodes.
            this._writethread = new MessageWriteHelper(enc, syncwrites, new TimeSpan(0, 0, 0, 0, 200));
            this._writethread.Failure += new MessageWriteFailure(this._writethread_Failure);
            this._writethread.Start();
        }

        /// <summary>
        /// sends a request with no callback: use this for message like 'chat' or 'debug log event'
        /// where no response is expected
        /// </summary>
        /// <param name="m"></param>
        public void SendRequest(IMessage m)
        {
            m.Validate(m.MessageTypeName);
            // this is why messages for a given message client have to be sent in order.
            lock(this._enc)
            {
                // Holding the encoder lock keeps concurrent senders from interleaving their
                // writes.
                this._writethread.WriteRequest(m, 0);
            }
            if(!MessageHelper.IsMuted(m))
            {
                Log.WriteTrace("SENT " + StringMessageWriter.MessageToStringForLog(m));
            }
        }

        /// <summary>
        /// sends a request with a callback of a specific type
        /// </summary>
        /// <typeparam name="T">message type to expect in response</typeparam>
        /// <param name="m">messaget data</param>
        /// <param name="cb">callback</param>
        public void SendRequest<T>(IMessage m, Action<T> cb) where T: class, IMessage
        {
            this.SendRequest(m, delegate(IMessage mp, bool isfinal)
            {
                // cb receives null when the response is not a T.
                cb(mp as T);
            });
        }

        /// <summary>
        /// sends a requests with a callback for asynchronous responses
        /// </summary>
        /// <param name="m">the message</param>
        /// <param name="cb">the callback</param>
        public void SendRequest(IMessage m, MessageResponseCallback cb)
        {
            m.Validate(m.MessageTypeName);
            // The callback is posted to the caller's context, if any; otherwise it runs on the
            // thread in DispatchMessages.
            SynchronizationContext cx = SynchronizationContext.Current;

            int useId;

            lock(this._lock)
            {
                //
                // get a requestid
                // if the encoding of
                // the message fails we have an id we have allocated in our table that we will never free
                //
                useId = this._responseId++;
                if (cx == null)
                {
                    this._pendingResponses[useId] = cb;
                }
                else
                {
                    // Post is asynchronous, so a posted callback can run after its entry has been
                    // removed.
                    _pendingResponses[useId] = delegate(IMessage mm, bool isf)
                    {
                        cx.Post(delegate
                        {
                            cb(mm, isf);
                        }, null);
                    };
                }
            }

            lock(this._enc)
            {
                // this is why messages for a given message client have to be sent in order.
                this._writethread.WriteRequest(m, useId);
            }

            if(!MessageHelper.IsMuted(m))
            {
                Log.WriteTrace("SENT " + StringMessageWriter.MessageToStringForLog(m));
            }
        }
        /// <summary>
        /// shut the message pump down
        /// </summary>
        /// <param name="wait">if true, wait for underlying system to shutdown before returning</param>
        public void StopDispatchingMessages(bool wait)
        {
            // Checked only between decodes, so the loop ends after the next message arrives or
            // when the decoder returns null.
            this._stop = true;
            this._writethread.Stop(wait);
        }

        /// <summary>
        /// shut the message pump down, do not wait for shutdown to complete
        /// </summary>
        public void StopDispatchingMessages()
        {
            this.StopDispatchingMessages(false);
        }

        /// <summary>
        /// start dispatching messages on calling thread
        /// </summary>
        public void DispatchMessages()
        {
            this._stop = false;
            while(!this._stop)
            {
                int reqId;
                bool isFinal;

                IMessage m = this._dec.DecodeResponse(out reqId, out isFinal);
                if(m==null)
                {
                    // A null message from the decoder ends dispatching.
                    break;
                }
                if(!MessageHelper.IsMuted(m))
                {
                    Log.WriteTrace("GOT " + StringMessageWriter.MessageToStringForLog(m));
                }

                MessageResponseCallback cb;
                bool found;
                lock(this._lock)
                {
                    // Only the lookup holds the lock; the callback runs outside it so a slow
                    // callback does not block senders.
                    found = this._pendingResponses.TryGetValue(reqId, out cb);
                }
                if(found)
                {
                    cb(m, isFinal);
                    // Non-final responses keep the entry, so one request can receive several
                    // responses.
                    if(isFinal)
                    {
                        lock(this._lock)
                        {
                            this._pendingResponses.Remove(reqId);
                        }
                    }
                }
                else if(this.UnhandledMessage!=null) 
                {
                   // Unsolicited messages are always reported as final.
                   this.UnhandledMessage(m, true);
                }
            }
        }

        /// <summary>
        /// Send a request and wait for a single response. Should be used by newer clients only, since it blocks messsage processing
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public IMessage SendSyncRequest(IMessage m)
        {
            AutoResetEvent are = new AutoResetEvent(false);
            IMessage ret = null;
            m.Validate("");
            SynchronizationContext prevcx = SynchronizationContext.Current;
            // Cleared so SendRequest registers the callback directly. A posted callback would wait
            // for this thread, which is blocked in WaitOne.
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
            this.SendRequest(m, delegate(IMessage mp, bool isFinal)
            {
                if(isFinal)
                {
                    ret = mp;
                    are.Set();
                }
            });
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(prevcx);
            }
            // Waits with no timeout for the final response, which DispatchMessages must deliver on
            // another thread.
            are.WaitOne();
            return ret;
        }

        /// <summary>
        /// free all associated data with this object and shutdown the message
        /// pump.
        /// </summary>
        public void Dispose()
        {
            lock(this._lock)
            {
                // A second Dispose does nothing.
                if(this._isdisposed)
                {
                    return;
                }
                this._isdisposed = true;
                this.StopDispatchingMessages();
            }
        }
    }
}
