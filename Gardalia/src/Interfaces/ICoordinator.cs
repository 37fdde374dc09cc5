namespace Gardalia.Interfaces
{
    /// <summary>
    /// Coordinates filesystem access.
    /// </summary>
    public interface ICoordinator
    {
        /// <summary>
        /// Determines if the locker was interrupted prior to initiating
        /// the transaction.
        /// </summary>
        bool AllInterrupted { get; }

        /// <summary>
        /// Marks an id as actively being used
        /// </summary>
        /// <param name="id"></param>
        void MarkInUseId(string id);

        /// <summary>
        /// Gets whether or not the id is in use.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool IsIdInUse(string id);

        /// <summary>
        /// Unmarks an id as being in use.
        /// </summary>
        /// <param name="id"></param>
        void UnmarkInUseId(string id);

        /// <summary>
        /// Creates a simple empty reader lock without
        /// any internal state.  The lock can be disposed
        /// or effectively ignored without causing any harm.
        /// </summary>
        /// <returns></returns>
        IPathLock CreateEmptyReaderLock();

        /// <summary>
        /// Locks an entire path and its parents for reading
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        IPathLock LockPathForReading(string path);

        /// <summary>
        /// Locks an entire path for writing, which means
        /// the directory cannot be enumerated and files
        /// cannot be changed.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        IPathLock LockPathForWriting(string path);
        /// <summary>
        /// Overload with a bounded wait in milliseconds. The overload without it sets no timeout.
        /// </summary>
        IPathLock LockPathForWriting(string path, int timeoutInMilliseconds);

        /// <summary>
        /// Query only; it takes no lock.
        /// </summary>
        bool IsPathLockedForWriting(string path);

        /// <summary>
        /// Returns a PathMatch describing where the path is in use.
        /// </summary>
        Gardalia.Objects.PathMatch WhereIsPathInUse(string path);
        /// <summary>
        /// UnlockExactPath affects only the exact path. UnlockPath is the other form, taking the
        /// same single path.
        /// </summary>
        void UnlockExactPath(string path);
        void UnlockPath(string path);

        /// <summary>
        /// This method will abort interrupt activity on a path.
        /// That means that the lock will be interrupted.  The lock
        /// owner is responsible for monitoring the interrupt state
        /// of the lock using the IsInterrupted property.
        /// 
        /// If the lock owner cannot be aborted, MarkFailedActivity is
        /// called on the associated filemap entry.
        /// </summary>
        /// <param name="path">Path to abort</param>
        /// <returns>True if the path had a lock</returns>
        bool AbortActivityForPath(string path);

        /// <summary>
        /// This method will abort all activity
        /// </summary>
        /// <returns>True if paths were aborted</returns>
        bool AbortAllActivity();
    }
}
