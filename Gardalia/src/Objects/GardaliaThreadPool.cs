/*
 * Runs queued callbacks on its own background threads. QueueUserWorkItem first hands the item
 * straight to an idle worker. If no worker is idle, it starts a new thread while under the
 * maximum; otherwise it queues the item. Each worker loops on DequeueWork, which returns queued
 * work or parks the worker on a waiter entry for up to 60 seconds. A worker that times out leaves
 * through RemoveThread only while the count is above the minimum. Start must be called for workers
 * to keep looping. Stop drops queued items and wakes every idle worker with no work.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Diagnostics;

namespace Gardalia.Objects
{
    public class GardaliaThreadPool : IDisposable
    {
        /// <summary>
        /// Pairs a callback with its state so it can be queued or handed to a worker and run later
        /// with Execute.
        /// </summary>
        internal class WaitClass
        {
            private WaitCallback Callback;
            private object State;

            public WaitClass(WaitCallback callback)
                : this(callback, null)
            {

            }

            public WaitClass(WaitCallback callback, object state)
            {
                Callback = callback;
                State = state;
            }

            public void Execute()
            {
                Callback(State);
            }
        }

        /// <summary>
        /// One-shot handshake between a thread handing out work and the worker waiting for it. The
        /// lock makes signalling and timing out exclusive, so a work item is never handed to a
        /// worker that has already given up.
        /// </summary>
        internal class WaiterClass
        {
            public WaitClass Work { get; private set; }

            private ManualResetEvent WaitEvent = new ManualResetEvent(false);

            public void Reset()
            {
                _IsSignalled = false;
                _DidTimeout = false;
                WaitEvent.Reset();
            }

            private bool _IsSignalled;
            private bool _DidTimeout;

            /// <summary>
            /// Returns false once the waiter has timed out, so the caller can try another waiter or
            /// queue the work instead. A null work item wakes the worker without giving it anything
            /// to run.
            /// </summary>
            public bool Signal(WaitClass work)
            {
                lock (this)
                {
                    if (_DidTimeout)
                        return false;

                    _IsSignalled = true;
                    Work = work;
                    WaitEvent.Set();

                    return true;
                }
            }

            /// <summary>
            /// The outcome is decided under the lock, not by WaitOne's result. A Signal that lands
            /// just after the timeout, but before this lock, still counts as delivered.
            /// </summary>
            public bool Wait(int timeout)
            {                
                //wait for a work item or timeout
                WaitEvent.WaitOne(timeout);

                //work out what happened
                lock (this)
                {
                    if (_IsSignalled)
                    {
                        return true;
                    }

                    _DidTimeout = true;
                    return false;
                }
            }

            public void Close()
            {
                WaitEvent.Close();
            }
            
        }

        /// <summary>
        /// A pool worker: one background thread that runs an optional first work item and then
        /// pulls further work from its owning pool.
        /// </summary>
        internal class GardaliaThread
        {
            private GardaliaThreadPool _owner;
            private Thread _worker;
            private WaitClass _work;
            private WaiterClass _waitEntry;

            public DateTime LastUsed { get; private set; }

            private bool Running { get { return _owner.Running; } }

            public GardaliaThread(GardaliaThreadPool Owner)
            {
                _owner = Owner;
                // 524288 is the maximum stack size in bytes (512 KB). As a background thread, it
                // does not keep the process alive.
                _worker = new Thread(ThreadProc, 524288) { IsBackground = true };
            }

            public void Start()
            {
                _worker.Start();
            }

            public void SetWork(WaitClass work)
            {
                _work = work;
            }

            /// <summary>
            /// Each worker reuses one waiter entry. Reset clears the signalled and timed-out flags
            /// left over from its previous wait.
            /// </summary>
            public WaiterClass GetWaiterEntry()
            {
                if (_waitEntry == null)
                {
                    _waitEntry = new WaiterClass();
                }

                _waitEntry.Reset();

                return _waitEntry;
            }

            public string CaptureStack()
            {
                // The thread is suspended so a stack trace can be taken from it. Resume runs in
                // finally, so the thread continues even if building the trace throws.
                _worker.Suspend();
                try
                {
                    StackTrace stack = new StackTrace(_worker, true);
                    return string.Format("Thread ID: {0}\r\n{1}", _worker.ManagedThreadId, stack);
                }
                finally
                {
                    _worker.Resume();
                }
            }

            private void ThreadProc()
            {
                // Set once RemoveThread has taken this worker off the count.
                bool removed = false;
                // An exception from a work item ends the loop. The empty catch keeps it from
                // escaping the thread, and finally then takes the thread off the count.
                try
                {
                    // The first item comes from StartThread. Threads started by StartThreads have
                    // none and go straight to the loop.
                    if (_work != null)
                    {
                        LastUsed = DateTime.Now;
                        _work.Execute();
                        _work = null;
                    }

                    while (Running)
                    {
                        // A null result means a timeout, an over-limit pool or a wake-up with no
                        // work. In each case the worker offers to exit.
                        WaitClass work = _owner.DequeueWork(this, 60000);

                        if (work == null)
                        {
                            // When refused because the count is at or below the minimum, the
                            // worker loops and waits another 60 seconds.
                            if (_owner.RemoveThread(this))
                            {
                                removed = true;
                                break;
                            }
                        }
                        else
                        {
                            LastUsed = DateTime.Now;
                            work.Execute();
                        }
                    }
                }
                catch
                {

                }
                finally
                {
                    // A worker that leaves after Stop or a throwing work item leaves the count too.
                    if (!removed)
                    {
                        _owner.RemoveThread(this, true);
                    }
                    // Closing the event is left until the thread exits, because the entry is
                    // reused across every wait this thread makes.
                    if (_waitEntry != null)
                    {
                        _waitEntry.Close();
                    }
                }
            }
        }

        private int _minthreads;
        private int _maxthreads;
        /// <summary>
        /// Changed only through Interlocked. It is read without a lock by ThreadCount and by the
        /// limit checks in StartThreads.
        /// </summary>
        private int _currentthreads;
        private readonly bool _logthreads;

        /// <summary>
        /// All access to the queue and the waiter list goes through lock(this).
        /// </summary>
        private volatile Queue<WaitClass> _work = new Queue<WaitClass>();
        private volatile LinkedList<WaiterClass> _waiters = new LinkedList<WaiterClass>();
        
        /// <summary>
        /// Filled only when logging is on, and guarded by its own lock, for DumpThreads.
        /// </summary>
        private List<GardaliaThread> _threads = new List<GardaliaThread>();

        public int MaxThreads
        {
            get { return _maxthreads; }
        }

        public int MinThreads
        {
            get { return _minthreads; }
        }

        public int WaitingThreads
        {
            get
            {
                lock (this)
                {
                    return _waiters.Count;
                }
            }
        }

        public int ThreadCount
        {
            get { return _currentthreads; }
        }

        public GardaliaThreadPool()
        {
            // With 4 processors the pool allows up to 1000 threads and keeps at least 16.
            _maxthreads = Environment.ProcessorCount * 250;
            _minthreads = Environment.ProcessorCount * 4;
        }

        public GardaliaThreadPool(bool LogThreads) : this()
        {
            _logthreads = LogThreads;
        }

        public string DumpThreads()
        {
            // Suspends each tracked thread in turn to read its stack. Without logging, _threads
            // stays empty, so only the fixed message is returned.
            if (_logthreads)
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine(string.Format("Current Thread Count: {0}", _currentthreads));
                sb.AppendLine("-------------------------------------------------");

                lock (_threads)
                {
                    foreach (GardaliaThread t in _threads)
                    {
                        sb.AppendLine(t.CaptureStack());
                        sb.AppendLine("-------------------------------------------------");
                    }
                }

                return sb.ToString();
            }
            else
            {
                return "Logging not enabled";
            }
        }

        /// <summary>
        /// Read by every worker each time round its loop. Clearing it makes idle and finishing
        /// workers exit.
        /// </summary>
        internal volatile bool Running = false;

        public void Start()
        {
            if (Running)
                return;

            Running = true;

            // Starts the minimum number of idle workers, capped by the maximum.
            StartThreads(_minthreads);
        }

        public void Stop()
        {
            if (!Running)
                return;

            Running = false;

            StopThreads();
        }

        public void SetMaxThreads(int max)
        {
            _maxthreads = max;

            if (!Running)
                return;

            lock (this)
            {
                // Each woken waiter gets null work, so its worker returns from DequeueWork
                // empty-handed and tries RemoveThread. That succeeds only above the minimum. Busy
                // workers notice the lower limit on their next DequeueWork call.
                while (_currentthreads > _maxthreads && _waiters.Count > 0)
                {
                    WaiterClass waiter = _waiters.First.Value;
                    waiter.Signal(null);
                    _waiters.RemoveFirst();
                }
            }
        }

        public void SetMinThreads(int min)
        {
            _minthreads = min;

            if (!Running)
                return;

            // Extra workers are started on a system ThreadPool thread rather than the caller's.
            // Lowering the minimum does nothing now; idle workers leave on their next timeout.
            if (_currentthreads < _minthreads)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(StartThreads));
            }
        }

        public void QueueUserWorkItem(WaitCallback callback)
        {
            QueueUserWorkItem(callback, null);
        }

        public void QueueUserWorkItem(WaitCallback callback, object state)
        {
            lock (this)
            {
                // Waiters sit most-recent-first, so the most recently idle worker gets the item. A
                // waiter that already timed out refuses it and is dropped, and the next one is
                // tried.
                while (_waiters.Count > 0)
                {
                    WaiterClass waiter = _waiters.First.Value;
                    _waiters.RemoveFirst();

                    if (waiter.Signal(new WaitClass(callback, state)))
                        return;
                }

                //there are no waiting threads so means we can start a new one
                if (_currentthreads < _maxthreads)
                {
                    StartThread(new WaitClass(callback, state));
                }
                else
                {
                    // At the thread limit the item waits in the queue until some worker calls
                    // DequeueWork.
                    _work.Enqueue(new WaitClass(callback, state));
                }
            }
        }

        internal WaitClass DequeueWork(GardaliaThread caller, int timeout)
        {
            WaiterClass waitEntry;
            LinkedListNode<WaiterClass> node;

            lock (this)
            {
                // Over the maximum, the worker is refused work so it will try to leave the pool.
                if (_currentthreads > _maxthreads)
                    return null;

                if (_work.Count > 0)
                    return _work.Dequeue();

                //ok so there is no work queued so we add a wait handle
                waitEntry = caller.GetWaiterEntry();
                waitEntry.Reset();

                // Added at the head so the most recently idle thread is signalled first. Threads
                // at the tail time out and can be retired.
                node = _waiters.AddFirst(waitEntry);
            }

            try
            {
                //and we wait until a job arrives or we timeout
                if (waitEntry.Wait(timeout))
                    return waitEntry.Work;
                else
                    return null;
            }
            finally
            {
                // A signalled node was already removed by the signaller. Only a node left after a
                // timeout is still in the list and must be taken out here.
                lock (this)
                {
                    //make sure we remove any waiter nodes if still waiting.  This primarily after a SetMaxThreads.
                    if (node.List != null)
                    {
                        if (object.ReferenceEquals(node.List, _waiters))
                        {
                            try
                            {
                                _waiters.Remove(node);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks and lowers the count under the pool lock, so two idle threads cannot both pass
        /// the minimum check at the same moment. An exiting thread is removed whatever the minimum.
        /// </summary>
        internal bool RemoveThread(GardaliaThread thread, bool exiting = false)
        {
            lock (this)
            {
                // With a minimum of 16, an idle thread at a count of 16 is refused and keeps
                // waiting. At 17 it is removed and the count drops to 16.
                if (!exiting && _currentthreads <= _minthreads)
                    return false;

                if (_logthreads)
                {
                    lock (_threads)
                    {
                        _threads.Remove(thread);
                    }
                }

                Interlocked.Decrement(ref _currentthreads);

                return true;
            }
        }

        private void StartThread(WaitClass work)
        {
            GardaliaThread thread = new GardaliaThread(this);

            thread.SetWork(work);

            // The thread starts before the count is raised. QueueUserWorkItem calls this inside
            // the pool lock.
            thread.Start();

            if (_logthreads)
            {
                lock (_threads)
                {
                    _threads.Add(thread);
                }
            }

            Interlocked.Increment(ref _currentthreads);
        }

        private void StartThreads(object state)
        {
            // Started through SetMinThreads, this tops the pool up to the minimum. With a minimum
            // of 16 and 10 threads, it starts 6.
            StartThreads(_minthreads - _currentthreads);
        }

        private void StartThreads(int threadcount)
        {
            for (int x = 0; x < threadcount; x++)
            {
                // The cap is checked before each start. With a maximum of 1000 and 998 threads, a
                // request for 16 starts only 2.
                if (_currentthreads >= _maxthreads)
                    break;

                GardaliaThread thread = new GardaliaThread(this);

                thread.Start();

                if (_logthreads)
                {
                    lock (_threads)
                    {
                        _threads.Add(thread);
                    }
                }

                Interlocked.Increment(ref _currentthreads);
            }
        }

        private void StopThreads()
        {
            lock (this)
            {
                // Queued items that have not started are discarded and never run.
                _work.Clear();
            }

            lock (this)
            {
                // Each waiter is woken with no work. Because Running is already false, its worker
                // leaves the loop and exits. Busy workers finish their current item first.
                while (_waiters.Count > 0)
                {
                    WaiterClass waiter = _waiters.First.Value;

                    _waiters.RemoveFirst();

                    waiter.Signal(null);
                }
            }
        }

        public void Dispose()
        {
            // Disposal only stops the pool; calling Stop a second time returns at once.
            Stop();
        }
    }
}
