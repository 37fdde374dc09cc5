namespace Gardalia.Objects
{
    using Gardalia.Interfaces;

    /// <summary>
    /// Represents all the parameters a scanner needs to have to get the job done.
    /// </summary>
    public class ScanContext
    {
        private IFileProgress _fileProgress;
        private int _idlethreadsleep;
        private int _busythreadsleep;
        private IPathLock _pathLock;
        private IUserSession _session;

        #region Properties

        /// <summary>
        /// Grabs the proper sleep time based on the IUserSession's idle state.
        /// * The busy sleep is used only when there is a session and it is busy.
        /// * Otherwise the idle sleep is used.
        /// </summary>
        public int ThreadSleep
        {
            get { return _session != null && _session.IdleState == MachineIdleState.Busy ? _busythreadsleep : _idlethreadsleep; }
        }

        /// <summary>
        /// The progress object the scanner reports to.
        /// </summary>
        public IFileProgress FileProgress
        {
            get { return _fileProgress; }
            set { _fileProgress = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sleeps for the busy or idle time picked by the session state. The return value is
        /// whatever the path lock reports about being interrupted.
        /// </summary>
        public bool Yield()
        {
            return _pathLock.WaitUntilInterrupted(ThreadSleep);
        }

        public bool Yield(int sleep)
        {
            return _pathLock.WaitUntilInterrupted(sleep);
        }
        #endregion

        public IPathLock PathLock
        {
            get { return _pathLock; }
        }

        /// <summary>
        /// Leaves FileProgress null; callers must set it before the scanner reports progress.
        /// </summary>
        public ScanContext(IPathLock pathLock, IUserSession session, int IdleThreadSleep, int BusyThreadSleep)
        {
            _pathLock = pathLock;
            _idlethreadsleep = IdleThreadSleep;
            _busythreadsleep = BusyThreadSleep;
            _session = session;
        }

        public ScanContext(IPathLock pathLock, IFileProgress progress, IUserSession session, int IdleThreadSleep, int BusyThreadSleep)
        {
            _pathLock = pathLock;
            _fileProgress = progress;
            _idlethreadsleep = IdleThreadSleep;
            _busythreadsleep = BusyThreadSleep;
            _session = session;
        }
    }
}
