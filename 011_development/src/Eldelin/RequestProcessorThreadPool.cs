/*
 * Runs work for many requests on a shared FIFO pool while keeping each request's work strictly one
 * at a time. Each Enqueue(request, work) wraps the request in a _Request, which is also a
 * SynchronizationContext. While its work runs, that context is current, so continuations posted to
 * it go back into the same request's queue. Exceptions escaping any piece of work go to the
 * UnhandledRequestException event, or to the error log when nothing is subscribed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Base;

namespace Eldelin
{
    public class RequestProcessorThreadPool<REQUEST> : FIFOThreadPool
    {
        public RequestProcessorThreadPool(int nthreads)
            : base(nthreads)
        {
        }

        /// <summary>
        /// Per-request queue and context. _inprogress, guarded by the pool's lock, lets at most one
        /// of its actions run at a time.
        /// </summary>
        private sealed class _Request : SynchronizationContext
        {
            private readonly RequestProcessorThreadPool<REQUEST> _pool;
            private readonly REQUEST _request;
            private bool _inprogress;
            private readonly Queue<Action> _work = new Queue<Action>();

            public _Request(RequestProcessorThreadPool<REQUEST> pool, REQUEST request)
            {
                _pool = pool;
                _request = request;
            }

            /// <summary>
            /// Each queued action also schedules one _DoWork on the pool. Extra _DoWork calls that
            /// find the request busy or its queue empty just return.
            /// </summary>
            public void Enqueue(
                Action work
                )
            {
                lock (_pool._lock) {
                    _work.Enqueue(work);
                    _pool.Enqueue(_DoWork);
                }
            }

            /// <summary>
            /// Drains the queue in a loop. If another thread is already running this request's
            /// work, it leaves at once, and the running loop picks up the new action on its next
            /// pass.
            /// </summary>
            private void _DoWork()
            {
                for (;;) {
                    Action work;
                    lock (_pool._lock) {
                        if (_inprogress) {
                            break;
                        } else if (_work.Count == 0) {
                            break;
                        }

                        work = _work.Dequeue();
                        _inprogress = true;
                    }

                    // Makes this request the current context while the action runs, so awaits and
                    // posts inside it come back to this queue. The previous context is restored
                    // afterwards, even when the action threw.
                    var orig_capture_cx = Current;
                    SetSynchronizationContext(this);
                    try {
                        work();
                    } catch (Exception ex) {
                        _pool.OnUnhandledRequestException(_request, ex);
                    }
                    SetSynchronizationContext(orig_capture_cx);

                    lock (_pool._lock) {
                        _inprogress = false;
                    }
                }
            }

            /// <summary>
            /// Returns the same instance rather than a copy, so captured contexts keep feeding this
            /// request's queue.
            /// </summary>
            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                Enqueue(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                throw new InvalidOperationException("send not supported on RequestProcessorThreadPool");
            }
        }

        public event Action<REQUEST,Exception> UnhandledRequestException;

        protected virtual void OnUnhandledRequestException(
            REQUEST r,
            Exception e
            )
        {
            try {
                if (UnhandledRequestException != null) {
                    UnhandledRequestException(r, e);
                } else {
                    Log.WriteError("Unhandled request ({0}) exception in RequestProcessorThreadPool {1}", r, e);
                }
            } catch (Exception ex) {
                Log.WriteError("Exception in unhandled request ({0}) exception handler: {1}", r, ex);
            }
        }

        /// <summary>
        /// Every call creates a new _Request. Only continuations posted through its context share
        /// its queue, so separate calls for the same request value are not serialized with each
        /// other.
        /// </summary>
        public void Enqueue(
            REQUEST request,
            Action work
            )
        {
            var req = new _Request(this, request);
            req.Enqueue(work);
        }
    }
}
