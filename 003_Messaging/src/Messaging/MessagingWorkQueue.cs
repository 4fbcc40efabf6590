/*
 * Blocking FIFO queue guarded by a lock on the inner Queue, with Monitor.Pulse waking one waiting
 * reader per Enqueue. One Dequeue waits until an item exists; the other waits at most a given time
 * and returns false if none arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace Messaging
{
    class MessagingWorkQueue<T> {
        private Queue<T> _q = new Queue<T>();
        public MessagingWorkQueue() {

        }
        public void Enqueue(T data) {
            lock(_q) {
                _q.Enqueue(data);
                Monitor.Pulse(_q);
            }
        }
        public int Count {
            get {
                lock(_q) return _q.Count;
            }
        }
        public void Dequeue(out T ret) {
            lock(_q) {
                if (_q.Count != 0)
                    ret = _q.Dequeue();
                else {
                    do {
                        if (!Monitor.Wait(_q))
                            Monitor.Wait(_q);
                    }
                    while (_q.Count == 0);
                        ret = _q.Dequeue();
                }
            }
        }
        /// <summary>
        /// Returns true with an item, or false with ret at its default when the queue stays empty.
        /// A zero or negative wait returns false at once, and only one wait is made, so a wake-up
        /// that finds the queue empty also returns false.
        /// </summary>
        public bool Dequeue(out T ret, TimeSpan towait) {
            ret = default(T);
            lock(_q) {
                if (_q.Count != 0) {
                    ret = _q.Dequeue();
                    return true;
                }
                else {
                    if (towait > new TimeSpan(0)) {
                        if (Monitor.Wait(_q, towait)) {
                            if (_q.Count != 0)
                            {
                                ret = _q.Dequeue();
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }
        }
    }
}
