using System;

namespace Gardalia.Interfaces {
    /// <summary>
    /// Classes that implement this interface can be used with the pipeline system. When the pipeline
    /// descends the chain it will initiate calls to Start and Stop and when the class has stopped raise
    /// an event on OnComplete. Some objects require special interaction with the pipeline first.
    /// </summary>
    public interface IRunnable {
        /// <summary>
        /// Called to instruct the class to start whatever activity it needs to do.
        /// </summary>
        void Start();
        /// <summary>
        /// Called to instruct the class to halt any activity it is currently engaging in. It may block
        /// whilst doing so.
        /// </summary>
        void Stop();
        /// <summary>
        /// Used by the pipeline to query the current state of the object.
        /// </summary>
        bool Running { get; }
        /// <summary>
        /// Event that an object can call back on when it completes an activity.
        /// </summary>
        event Action<bool> OnComplete;
    }
}
