using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Prisarex.AstronomyV2.UI.Controls.Custom.ThreadQueue.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.ThreadQueue.Controllers
{
    /// <summary>
    /// Runs queued items on the thread pool, with at most _maxQueueLength open at once. Both timers
    /// are DispatcherTimers, so ticks run on the dispatcher of the constructing thread, which must
    /// be pumping messages.
    /// </summary>
    public class ThreadQueueManager
    {
        private readonly int _maxQueueLength;
        private readonly long _refreshInterval;
        private readonly DispatcherTimer _checkActivityTimer;
        private int _repeatCounter;
        private readonly DispatcherTimer _checkQueueTimer;
        private bool _isAvailable;
        private readonly object _countLock = new object();
        public List<ThreadQueueItem> Queue { get; set; }
        public int OpenProcessCount { get; internal set; }

        /*****************************************
         * Constructor                          **
         * *************************************/
        public ThreadQueueManager(int maxQueueLength = 8, long interval = 250)
        {
            _maxQueueLength = maxQueueLength;
            _refreshInterval = interval;
            _isAvailable = true;
            OpenProcessCount = 0;
            Queue = new List<ThreadQueueItem>();

            //start activity monitor
            _checkActivityTimer = new DispatcherTimer();
            _checkActivityTimer.Interval = TimeSpan.FromMilliseconds(2000);
            _checkActivityTimer.Tick += (sender, e) => CheckActivityStatus();
            _checkActivityTimer.Start();

            //start the queue timer
            _checkQueueTimer = new DispatcherTimer();
            _checkQueueTimer.Interval = TimeSpan.FromMilliseconds(_refreshInterval);
            _checkQueueTimer.Tick += (sender, e) => UpdateQueue();
            _checkQueueTimer.Start();
        }

        /// <summary>
        /// Runs every 2 s. While items wait, it keeps the queue timer on. On an empty queue the
        /// first check sets the counter to 1 and the second turns the timer off, so polling stops
        /// after two idle checks.
        /// </summary>
        private void CheckActivityStatus()
        {
            if (Queue.Any())
            {
                _checkQueueTimer.IsEnabled = true;
                _repeatCounter = 0;
            }
            else
            {
                if (_checkQueueTimer.IsEnabled)
                {
                    if (_repeatCounter == 1) //if repeat counter is 1 then disable timer
                    {
                        _checkQueueTimer.IsEnabled = false;
                        _repeatCounter = 0;
                        return;
                    }
                    _repeatCounter += 1;
                }
            }
        }

        private void UpdateQueue()
        {
            // A tick that arrives while a pass is still running is skipped.
            if (_isAvailable)
            {
                _isAvailable = false;
                //get max available processes after open processes are considered
                int maxProcessQueue = _maxQueueLength - OpenProcessCount;
                //get max ammount of processes that can be run from queue at a time
                int totalToProcess = Queue.Count > maxProcessQueue ? maxProcessQueue : Queue.Count;
                //launch new thread processes 
                if (totalToProcess > 0)
                {
                    for (var i = 0; i < totalToProcess; i++)
                    {
                        lock (_countLock) OpenProcessCount += 1;
                        // Items are taken from the front, so work starts in the order it was
                        // queued.
                        var work = Queue[0];
                        Queue.RemoveAt(0);
                        ThreadPool.QueueUserWorkItem(DoWorkAsync, work);
                    }
                }
                _isAvailable = true;
            }
        }

        //This method processes the work queue
        private void DoWorkAsync(object work)
        {
            //get the work
            var currentThreadQueueItem = work as ThreadQueueItem;
            // The slot is released only when Work calls this delegate, after CallBack has run. If
            // Work never calls it, the slot stays counted as open.
            Action<object> workdone = delegate(object result)
            {
                //fire the callback
                currentThreadQueueItem.CallBack(result);

                //decrement the open process count so that another thread from queue can be started
                lock (_countLock) OpenProcessCount -= 1;
            };
            if (currentThreadQueueItem == null || currentThreadQueueItem.Work == null) return;
            //invoke passing the workdone that will call the callback
            currentThreadQueueItem.Work(workdone);
        }
    }
}
