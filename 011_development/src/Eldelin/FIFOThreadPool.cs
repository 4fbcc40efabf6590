/*
 * Runs queued Action delegates on a fixed set of worker threads in the order they were enqueued,
 * and keeps timing statistics for them. Enqueue appends to a queue under a shared lock and pulses
 * one waiting worker. Each worker dequeues under that lock, runs the item outside it, and records
 * its wait and processing times into two stats objects. Each worker also installs a private
 * SynchronizationContext whose Post re-enqueues, so continuations posted from pool code come back
 * to this pool. Dispose sets a flag, wakes all workers and joins them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Eldelin
{
    public class FIFOThreadPool : IDisposable
    {
        private readonly List<Thread> _threads = new List<Thread>();
        private readonly _Cx _cx;
        protected readonly object _lock = new object();
        protected bool _isdisposed;
        private readonly Queue<_WorkItem> _workitems = new Queue<_WorkItem>();

        private readonly FIFOThreadPoolStats _stats = new FIFOThreadPoolStats();
        private readonly FIFOThreadPoolStats _stats_alltime = new FIFOThreadPoolStats();
        private int _busythreadcount;
    
        /// <summary>
        /// Threads start at once, so _cx is built first because each worker installs it on entry.
        /// With nthreads of zero or less no worker exists, and enqueued items never run.
        /// </summary>
        public FIFOThreadPool(int nthreads)
        {
            _cx = new _Cx(this);
            for (int i = 0; i < nthreads; ++i)
            {
                var t = new Thread(_Thread);
                _threads.Add(t);
                t.Start();
            }
        }

        /// <summary>
        /// Takes the queue length and busy/idle counts under _lock, so both stats objects get one
        /// consistent view just before a caller clones them.
        /// </summary>
        private void UpdateStats()
        {
            lock (_lock)
            {
                _stats.UpdateQueueDepth(_workitems.Count);
                _stats.UpdateThreadCounts(_busythreadcount, _threads.Count - _busythreadcount);
                _stats_alltime.UpdateQueueDepth(_workitems.Count);
                _stats_alltime.UpdateThreadCounts(_busythreadcount, _threads.Count - _busythreadcount);
            }          
        }

        public FIFOThreadPoolStats AllTimeStats
        {
            get
            {
                UpdateStats();
                return _stats_alltime.Clone();
            }
        }

        public FIFOThreadPoolStats Stats
        {
            get
            {
                UpdateStats();
                return _stats.Clone();
            }
        }

        /// <summary>
        /// Resets only the windowed stats; AllTimeStats keeps accumulating from construction.
        /// </summary>
        public void ResetStats()
        {
            _stats.Reset();
        }

        public event Action<Exception> UnhandledException;
        
        private sealed class _Cx : SynchronizationContext  // exists solely to use Post for Enqueue
        {
            private readonly FIFOThreadPool _pool;

            public _Cx(FIFOThreadPool pool)
            {
                _pool = pool;
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;  // synchronization context used from any thread
            }

            /// <summary>
            /// Wraps the callback so async continuations run as ordinary FIFO work items, behind
            /// anything already queued.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                _pool.Enqueue(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                throw new InvalidOperationException("send not supported on FIFOThreadPool");
            }
        }

        private struct _WorkItem
        {
            public DateTime EnqueueTime;
            public Action Action;
        }

        /// <summary>
        /// Items enqueued after Dispose are still queued, but no worker remains to run them. Pulse
        /// wakes a single waiting worker, which is enough for one new item.
        /// </summary>
        public void Enqueue(Action work)
        {
            lock (_lock)
            {
                _workitems.Enqueue(new _WorkItem
                {
                    EnqueueTime = DateTime.UtcNow,
                    Action = work
                });
                Monitor.Pulse(_lock);
            }
        }

        public virtual void Dispose()
        {
            lock (_lock)
            {
                if (_isdisposed) return;  // can be called multiple times
                _isdisposed = true;
                // PulseAll wakes every idle worker, so each one sees the flag and returns.
                Monitor.PulseAll(_lock);
            }

            // Joining happens outside the lock so exiting workers can still take it. Calling
            // Dispose from inside a work item would wait on its own thread forever.
            foreach (var t in _threads)
            {
                t.Join();
            }
        }

        /// <summary>
        /// Exceptions thrown by the handler are logged and swallowed, so the worker thread keeps
        /// running.
        /// </summary>
        public virtual void OnUnhandledException(Exception e)
        {
            try
            {
                if (UnhandledException != null)
                    UnhandledException(e);
                else
                    Base.Log.WriteError("Unhandled exception in FIFOThreadPool: " + e);
            }
            catch (Exception ee)
            {
                Base.Log.WriteError("Exception in unhandled exception handler: " + ee);
            }
        }

        private void _Thread()
        {
            SynchronizationContext.SetSynchronizationContext(_cx);
            for (;;)
            {
                _WorkItem wi;
                lock (_lock)
                {
                    for (;;)
                    {
                        // The flag is checked before the queue, so items still queued at Dispose
                        // are left unrun.
                        if (_isdisposed)
                            return;

                        if (_workitems.Count > 0)
                        {
                            wi = _workitems.Dequeue();
                            break;
                        }
                        
                        // Wait releases _lock while sleeping and reacquires it before the loop
                        // rechecks both conditions.
                        Monitor.Wait(_lock);
                    }
                }
                
                var t0 = DateTime.UtcNow;   // processing start
                try
                {
                    Interlocked.Increment(ref _busythreadcount);
                    wi.Action();
                }
                catch (Exception e)
                {
                    OnUnhandledException(e);
                }
                finally // update stats
                {
                    Interlocked.Decrement(ref _busythreadcount);
                    var t1 = DateTime.UtcNow;   // processing end
                    // Wait time is queue latency and processing time is run duration. Enqueued at
                    // T, started at T+250 ms and finished at T+400 ms gives 250 and 150.
                    _stats.Update((t0 - wi.EnqueueTime).TotalMilliseconds, 
                        (t1 - t0).TotalMilliseconds);
                    _stats_alltime.Update((t0 - wi.EnqueueTime).TotalMilliseconds, 
                        (t1 - t0).TotalMilliseconds);
                    
                }
            }
        }
    }
}
