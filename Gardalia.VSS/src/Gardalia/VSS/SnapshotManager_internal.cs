/*
 * Holds the snapshot manager's internal state, which is a readiness flag, a timer, a lock object
 * and an unmanaged snapshot-record pointer, and routes every Dispose call to ReleaseResources.
 */
using System.CodeDom.Compiler;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace Gardalia.VSS {
    public partial class SnapshotManager {
        public bool Initialized;
        private Timer timer;
        private object mapLock;
        /// <summary>
        /// Raw pointer, so any access needs unsafe code.
        /// </summary>
        private unsafe std.SnapshotRecord* snapshots;

        public void TimerCallback(object state) {
        }

        protected virtual void Dispose(bool disposing) {
            // Explicit disposal and the finalizer both release the resources.
            ReleaseResources();
        }
    }
}
