/*
 * Runs posted work in order on one dedicated background thread, which installs this object as its
 * SynchronizationContext. Awaits that capture this context therefore resume on the same thread
 * through Post. Work posted before Start is queued until the thread begins.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Eldelin
{
    /// <summary>A thread that runs the work posted to it one item at a time, with itself as the SynchronizationContext.</summary>
    public sealed class SynchronizationContextThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;

        public SynchronizationContextThread(string name)
        {
            _thread = new Thread(_Run) { Name = name, IsBackground = true };
        }

        public void Start() => _thread.Start();

        public void Post(Action a) => _queue.Add(a);

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        void _Run()
        {
            SetSynchronizationContext(this);
            foreach (var a in _queue.GetConsumingEnumerable())
            {
                // An exception in one item is logged, and the loop continues with the next item.
                try { a(); }
                catch (Exception e) { Base.Log.WriteException("[" + _thread.Name + "] unhandled exception", e); }
            }
        }
    }
}
