/*
 * Runs a callback at most once per interval. A call inside the interval schedules a single
 * deferred run on the calling thread's timer. Further calls while that timer is pending are
 * dropped, so the deferred run uses the callback from the call that scheduled it.
 */
using System;
using Base;
using Eldelin;

namespace Zalsabex
{
    internal class Throttle : IDisposable
    {
        readonly TimeSpan _interval;
        readonly object _lock = new object();
        DateTime? _last;
        bool _timerpending;
        bool _isdisposed;

        public Throttle(TimeSpan interval)
        {
            _interval = interval;
        }

        public void Dispose()
        {
            lock(_lock) {
                if (_isdisposed) {
                    return;
                }

                _isdisposed = true;
            }
        }

        public void Do(Action cb)
        {
            DateTime now;
            lock(_lock) {
                now = DateTime.UtcNow;

                // The first call, or one after the interval has passed, runs the callback at once,
                // still holding the lock.
                if (_last == null || now > _last + _interval) {
                    _last = now;
                    cb();
                    return;
                }

                if (!_timerpending) {
                    _timerpending = true;
                    // The delay is whatever remains of the interval. For example, with a 30s
                    // interval, a last run at t=0 and a call at t=10, the timer fires 20s later.
                    CallingThread.Current.AddOneShotTimer(_last.Value + _interval - now, delegate {
                        now = DateTime.UtcNow;

                        lock(_lock) {
                            if (_isdisposed) {
                                return;
                            }
                            _timerpending = false;
                            _last = now;
                        }

                        // The deferred callback runs outside the lock.
                        cb();
                    });
                }
            }
        }
    }
}
