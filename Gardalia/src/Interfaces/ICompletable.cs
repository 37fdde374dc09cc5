namespace Gardalia.Interfaces
{
    /// <summary>
    /// Represents an operation of some type where a
    /// caller can request to complete that operation
    /// gracefully.  Once the Complete() call has ended
    /// the user can determine if the timeout was reached.
    /// </summary>
    public interface ICompletable
    {
        /// <summary>
        /// Asks the operation to finish gracefully. Check TimedOut afterwards to see whether the
        /// timeout was reached.
        /// </summary>
        void Complete();
        /// <summary>
        /// The flag chooses whether the wait is bounded by a timeout.
        /// </summary>
        void WaitForFinish(bool timeout);
        /// <summary>
        /// Only meaningful once Complete or WaitForFinish has returned.
        /// </summary>
        bool TimedOut { get; }
        /// <summary>
        /// Stops the operation without the graceful finish that Complete gives.
        /// </summary>
        void Abort();
    }
}
