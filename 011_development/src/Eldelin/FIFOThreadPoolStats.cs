/*
 * Accumulates per-work-item wait and processing times for FIFOThreadPool, along with the last
 * recorded queue depth and thread counts. Writers go through internal update methods that take a
 * private lock, and pool callers receive copies from Clone rather than the live object. Averages
 * are derived on read, from running totals divided by the item count.
 */
using System;

namespace Eldelin
{
    public class FIFOThreadPoolStats
    {
        private readonly object _statslock = new object();
        private long _workitemsprocessed;
        private double _totalproctime;
        private double _maxproctime;
        /// <summary>
        /// Starting at double.MaxValue lets the first Update's Math.Min replace it. Until then
        /// MinProcessingTime and MinWaitTime read double.MaxValue, and the maxima read 0.
        /// </summary>
        private double _minproctime = double.MaxValue;
        private double _totalwaittime;
        private double _maxwaittime;
        private double _minwaittime = double.MaxValue;

        private int _queuedepth;
        private int _busythreads;
        private int _idlethreads;

        /// <summary>
        /// Restores the same starting values the field initializers set, including the MaxValue
        /// sentinels.
        /// </summary>
        public void Reset()
        {
            lock (_statslock)
            {
                _workitemsprocessed = 0;
                _totalproctime = 0.0;
                _minproctime = double.MaxValue;
                _maxproctime = 0.0;
                _totalwaittime = 0.0;
                _minwaittime = double.MaxValue;
                _maxwaittime = 0.0;
                
                _queuedepth = 0;
                _busythreads = 0;
                _idlethreads = 0;
            }            
        }

        public long WorkItemsProcessed
        {
            get
            {
                return _workitemsprocessed;
            }
        }

        public int QueueDepth 
        {
            get 
            { 
                return _queuedepth; 
            } 
        }

        public int BusyThreadCount
        {
            get 
            { 
                return _busythreads; 
            } 
        }

        public int IdleThreadCount
        {
            get 
            { 
                return _idlethreads; 
            } 
        }
        
        /// <summary>
        /// In milliseconds: a total of 300 over 4 items gives 75. With zero items processed, 0.0/0
        /// yields NaN rather than throwing.
        /// </summary>
        public double AverageProcessingTime
        {
            get 
            { 
                return _totalproctime/_workitemsprocessed; 
            } 
        }

        public double MaxProcessingTime
        {
            get 
            { 
                return _maxproctime; 
            } 
        }

        public double MinProcessingTime
        {
            get 
            { 
                return _minproctime; 
            } 
        }

        public double AverageWaitTime
        {
            get 
            { 
                return _totalwaittime/_workitemsprocessed; 
            } 
        }

        public double MaxWaitTime
        {
            get 
            { 
                return _maxwaittime; 
            } 
        }

        public double MinWaitTime
        {
            get 
            { 
                return _minwaittime; 
            } 
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the same lock object but gets its own
        /// numeric fields, frozen at this moment.
        /// </summary>
        internal FIFOThreadPoolStats Clone()
        {
            lock (_statslock)
            {
                return (FIFOThreadPoolStats)this.MemberwiseClone();
            }
        }
        
        internal void UpdateThreadCounts(int busythreads, int idlethreads)
        {
            lock (_statslock)
            {
                _busythreads = busythreads;
                _idlethreads = idlethreads;
            }       
        }

        internal void UpdateQueueDepth(int len)
        {
            lock (_statslock)
            {
                _queuedepth = len;
            }                   
        }
        
        /// <summary>
        /// Both arguments are milliseconds computed by the pool worker. Each call counts one
        /// finished item, whether its action returned normally or threw.
        /// </summary>
        internal void Update(double waittime, double proctime)
        {
            lock (_statslock)
            {
                _workitemsprocessed += 1;
                _totalwaittime += waittime;
                _totalproctime += proctime;
                _minwaittime = Math.Min(waittime, _minwaittime);
                _maxwaittime = Math.Max(waittime, _maxwaittime);
                _minproctime = Math.Min(proctime, _minproctime); 
                _maxproctime = Math.Max(proctime, _maxproctime); 
            }
        }
    }
}
