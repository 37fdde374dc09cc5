using System;
using System.IO;

namespace Gardalia.Objects.Data_Objects {
    /// <summary>
    /// Settings for analytics collection. This allows us to define and push new settings from the server.
    /// </summary>
    [Serializable]
    public class AnalyticsSettings : Interfaces.ITransmittable {
        #region Properties
        /// <summary>
        /// System name that the analytics apply to.
        /// </summary>
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// Percentage threshold that this should be reporting at
        /// </summary>
        public double PercentThreshold {
            get;
            set;
        }

        /// <summary>
        /// Where should the telemetry be sent
        /// </summary>
        public string Endpoint {
            get;
            set;
        }

        /// <summary>
        /// What token to send along with the telemetry data (if any)
        /// </summary>
        public string Token {
            get;
            set;
        }
        #endregion

        #region Methods
        public AnalyticsSettings() { }

        /// <summary>
        /// Constructor with de-serialization of byte stream
        /// </summary>
        /// <param name="data"></param>
        public AnalyticsSettings(byte[] data) {
            this.Unpack(data);
        }

        /// <summary>
        /// The field order here is the wire format and must match Unpack. Write(string) throws on
        /// null, so Name, Endpoint and Token must be set, even to empty, before packing; the
        /// parameterless constructor leaves them null.
        /// </summary>
        public byte[] Pack() {
            using (MemoryStream ms = new MemoryStream()) {
                using (BinaryWriter bw = new BinaryWriter(ms)) {
                    bw.Write(this.Name);
                    // Written as an 8-byte double, between two length-prefixed strings.
                    bw.Write(this.PercentThreshold);
                    bw.Write(this.Endpoint);
                    bw.Write(this.Token);
                }
                // The writer is disposed first, which flushes it; ToArray still works on the
                // closed MemoryStream.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Throws EndOfStreamException if data ends before all four fields are read.
        /// </summary>
        public void Unpack(byte[] data) {
            using (MemoryStream ms = new MemoryStream(data)) {
                using (BinaryReader br = new BinaryReader(ms)) {
                    this.Name = br.ReadString();
                    this.PercentThreshold = br.ReadDouble();
                    this.Endpoint = br.ReadString();
                    this.Token = br.ReadString();
                }
            }
        }
        #endregion
    }
}
