using System;
using System.Threading;
using Gardalia.Exceptions;
using Gardalia.Win32;

namespace Gardalia.Objects.Threading
{
    /// <summary>
    /// Supports both Manual-Reset and Auto-Reset modes.  Wraps a Win32 event handle.
    /// </summary>
    public class WaitObject
    {
        /// <summary>
        /// Wraps a Win32 event. _set mirrors the last Set or Reset done through this object, not
        /// changes made by other handles to the same named event.
        /// </summary>
        private SecurityAttributes sa;
        private IntPtr _event;
        private volatile bool _handleClosed;
        private volatile bool _set;
        private readonly bool _manual = true;

        #region Constructors

        /// <summary>
        /// Create a new event with a possible initial state, and whether to reset automatically or not, with the specified name
        /// </summary>
        /// <param name="initialState">The starting state to create it with.</param>
        /// <param name="autoReset">Whether or not to automatically reset the event after being set.</param>
        /// <param name="name">The name to use for the event</param>
        /// <param name="useNullDacl">Set to true for World All access acl</param>
        public WaitObject(bool initialState, bool autoReset, string name, bool useNullDacl)
        {
            _set = initialState;
            _manual = !autoReset;

            // Without useNullDacl, sa stays null and the event gets default security.
            if (useNullDacl)
            {
                sa = new SecurityAttributes();
            }
            
            _event = WinAPI.CreateEvent(sa, !autoReset, initialState, name);
        }

        /// <summary>
        /// Create a new event with a possible initial state, and whether to reset automatically or not, with the specified name
        /// </summary>
        /// <param name="initialState">The starting state to create it with.</param>
        /// <param name="autoReset">Whether or not to automatically reset the event after being set.</param>
        /// <param name="name">The name to use for the event</param>
        public WaitObject(bool initialState, bool autoReset, string name)
        {
            _set = initialState;
            _manual = !autoReset;

            _event = WinAPI.CreateEvent(null, !autoReset, initialState, name);
        }

        /// <summary>
        /// Create a new manual reset event with a possible initial state, with the specified name
        /// </summary>
        /// <param name="initialState">The starting state to create it with.</param>
        /// <param name="name">The name to use for the event</param>
        public WaitObject(bool initialState, string name)
        {
            // This overload and the single-argument one always create manual-reset events, since
            // _manual defaults to true.
            _set = initialState;

            _event = WinAPI.CreateEvent(null, true, initialState, name);
        }

        /// <summary>
        /// Create a new unnamed event with a possible initial state, and whether to reset automatically or not.
        /// </summary>
        /// <param name="initialState">The starting state to create it with.</param>
        /// <param name="autoReset">Whether or not to automatically reset the event after being set.</param>
        public WaitObject(bool initialState, bool autoReset)
        {
            _set = initialState;
            _manual = !autoReset;

            _event = WinAPI.CreateEvent(IntPtr.Zero, !autoReset, initialState, IntPtr.Zero);
        }

        /// <summary>
        /// Create a new unnamed manual reset event with a possible initial state.
        /// </summary>
        /// <param name="initialState">The starting state to create it with.</param>
        public WaitObject(bool initialState)
        {
            _set = initialState;

            _event = WinAPI.CreateEvent(IntPtr.Zero, true, initialState, IntPtr.Zero);
        }

        /// <summary>
        /// Closes the handle in finalizer
        /// </summary>
        ~WaitObject()
        {
            // The event is set before the handle is closed so no waiter stays blocked on it.
            if (!_handleClosed)
            {
                _handleClosed = true;

                //Set the event so other processes are not stuck
                //we do not want this code to hang in the finalize queue
                //because the event handle still has 1 reference
                WinAPI.SetEvent(_event);
                _set = true;

                //Then close the handle
                WinAPI.CloseHandle(_event);
            }

            if (sa != null)
            {
                sa.Dispose();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Check the state of the eventreset.(Manual reset events only)
        /// </summary>
        public bool IsSet
        {
            // An auto-reset event clears itself when a waiter is released, so its state cannot be
            // tracked here.
            get
            {
                if (!_manual)
                    throw new NotSupportedException("Cannot get state for autoreset event");
                else
                    return _set;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Wait for the event indefinitely.
        /// </summary>
        /// <returns>Returns true if event was signalled, otherwise false</returns>
        public bool WaitOne()
        {
            // Only a result of 0, meaning the event was signalled, counts as success; timeouts and
            // failures return false.
            return WinAPI.WaitForSingleObject(_event, Timeout.Infinite) == 0;
        }

        public bool WaitOne(int wait)
        {
            return WinAPI.WaitForSingleObject(_event, wait) == 0;
        }

        /// <summary>
        /// Wait for the event for Timeout.  Supports use of -1 to wait indefinitely.
        /// </summary>
        /// <param name="wait">Number of milliseconds to wait.  Use -1 to wait indefinitely.</param>
        /// <returns>Returns true if event was signalled, otherwise false</returns>
        public bool WaitOne(int wait, bool exitContext)
        {
            uint result = WinAPI.WaitForSingleObject(_event, wait);
            if (result == 0) return true;

            // When exitContext is true, an abandoned wait throws AbandonedMutexException; a
            // timeout returns false.
            if (exitContext && result == WinAPI.WAIT_ABANDONED)
            {
                throw new AbandonedMutexException();
            }

            return false;
        }

        /// <summary>
        /// Set the wait handle so that a waiting thread(s) can return from their wait.
        /// </summary>
        public void Set()
        {
            _set = true;
            WinAPI.SetEvent(_event);
        }

        /// <summary>
        /// Reset the wait handle so other threads calling WaitOne will block until it is reset
        /// </summary>
        public void Reset()
        {
            _set = false;
            WinAPI.ResetEvent(_event);
        }

        /// <summary>
        /// Closes the Win32 handle.
        /// </summary>
        public void Close()
        {
            // Only the first Close acts; later calls and the finalizer skip the already closed
            // handle.
            if (!_handleClosed)
            {
                _handleClosed = true;

                //Set the event so other processes are not stuck
                //we do not want this code to hang in the finalize queue
                //because the event handle still has 1 reference
                WinAPI.SetEvent(_event);

                //Then close the handle
                WinAPI.CloseHandle(_event);
            }
        }
        #endregion
    }
}
