using System;
using Gardalia.Interfaces;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Interface defines the behavior for an object that
    /// can be locked.
    /// </summary>
    public interface IPathLock : IDisposable
    {
        /// <summary>
        /// Begin and End bracket the locked work. The lock is IDisposable, so use it in a using
        /// block.
        /// </summary>
        void Begin();
        bool End();
        bool IsActive { get; }
        string Path { get; }
        /// <summary>
        /// Returns within the timeout, in milliseconds. The bool result reports whether the lock
        /// was interrupted.
        /// </summary>
        bool WaitUntilInterrupted(int millisecondTimeout);
        /// <summary>
        /// Sets IsInterrupted. The holder must check it and stop, because Interrupt does not stop
        /// the holder itself.
        /// </summary>
        void Interrupt();
        bool IsInterrupted { get; }
    }
}
