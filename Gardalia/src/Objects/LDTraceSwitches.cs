using System.Collections.Generic;
using System.Diagnostics;
namespace Gardalia.Objects {
    /// <summary>
    /// Tracing switch manager. This allows us to dynamically output what we need through 
    /// .NET's TraceSwitch model.
    /// </summary>
    public static class LDTraceSwitches {
        /// <summary>
        /// Every access goes through _globalLock, because Dictionary is not safe for concurrent
        /// writes.
        /// </summary>
        private static Dictionary<string, TraceSwitch> _switches = new Dictionary<string, TraceSwitch>();
        private static readonly object _globalLock = new object();

        /// <summary>
        /// Returns the switch specified by the name. If it doesn't exist we create it, switched off.
        /// </summary>
        /// <param name="name">name of the switch</param>
        /// <returns>TraceSwitch by name</returns>
        public static TraceSwitch GetSwitch(string name) {
            // Null or empty names share the "global" switch, the same one GlobalSwitch returns.
            if (string.IsNullOrEmpty(name))
                name = "global";
            lock (_globalLock) {
                if (!_switches.ContainsKey(name)) {
                    // A switch created here stays Off until a caller raises its Level or replaces
                    // it through SetSwitch.
                    var ts = new TraceSwitch(name, "") {
                        Level = TraceLevel.Off
                    };
                    _switches[name] = ts;
                }
                return _switches[name];
            }
        }

        /// <summary>
        /// Sets the switch specified by the value.
        /// </summary>
        /// <param name="name">name of the TraceSwitch to affect.</param>
        /// <param name="value">value to switch to</param>
        public static void SetSwitch(string name, TraceSwitch value) {
            lock (_globalLock) {
                // Replaces any existing entry, and callers already holding the old switch keep it.
                // A null name is not mapped to "global" here, so the dictionary throws.
                _switches[name] = value;
            }
        }

        /// <summary>
        /// Provides access to the global switch
        /// </summary>
        public static TraceSwitch GlobalSwitch {
            get {
                return GetSwitch("global");
            }
            set {
                SetSwitch("global", value);
            }
        }
    }
}
