/*
 * Holds a block length, a list of 32-bit block checksums and the last offset recorded. Pack writes
 * them as an Int64 block length, an Int64 final offset, an Int32 count, then each checksum as a
 * UInt32. UpdateBlocks fills the list in order, and Unpack reverses Pack.
 */
using System;
using System.IO;
using System.Collections;

namespace Gardalia.Objects.Security {

    /// <summary>
    /// This handles the signatures from the server, which get sent as request data. A signature pair is a checksum
    /// and an offset. This allows the client to release the necessary blocks locally and not upload data.
    /// </summary>
    public class SignaturePairs : Interfaces.ITransmittable {

        #region Constructor
        public SignaturePairs(long blocklength) {
            this._blocklength = blocklength;
        }

        public SignaturePairs(byte[] data) {
            this.Unpack(data);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Appends the checksum but overwrites the offset, so only the most recent offset survives.
        /// </summary>
        public void UpdateBlocks(UInt32 checksum,Int64 offset) {
            this._blocks.Add(checksum);
            this._finaloffset = offset;
        }
        #region Data Marshalling
        public byte[] Pack() {
            using (MemoryStream ms = new MemoryStream()) {
                using (BinaryWriter bw = new BinaryWriter(ms)) {
                    // Three checksums pack to 8 + 8 + 4 + 3 × 4 = 32 bytes.
                    bw.Write(_blocklength);
                    bw.Write(_finaloffset);
                    bw.Write(_blocks.Count);
                    // Throws InvalidCastException if anything other than a UInt32 was added
                    // through Blocks.
                    foreach (UInt32 chk in _blocks) {
                        bw.Write(chk);
                    }
                    bw.Close();
                }
                // MemoryStream.ToArray still works after the writer has closed the stream.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Appends to the existing list without clearing it; data shorter than the count implies
        /// throws EndOfStreamException.
        /// </summary>
        public void Unpack(byte[] data) {
            using (MemoryStream ms = new MemoryStream(data)) {
                using (BinaryReader br = new BinaryReader(ms)) {
                    _blocklength = br.ReadInt64();
                    _finaloffset = br.ReadInt64();
                    int cnt = br.ReadInt32();
                    for (int i = 0; i < cnt; i++)
                        _blocks.Add(br.ReadUInt32());
                    br.Close();
                }
            }
        }
        #endregion
        #endregion

        #region Properties
        public Int64 BlockLength {
            get {
                return this._blocklength;
            }
            set {
                _blocklength = value;
            }
        }

        /// <summary>
        /// Returns the live list, so changes made through it alter what Pack writes.
        /// </summary>
        public ArrayList Blocks {
            get {
                return _blocks;
            }
        }

        public Int64 FinalOffset {
            get {
                return this._finaloffset;
            }
            set {
                this._finaloffset = value;
            }
        }
        #endregion

        #region Properties Variables
        /// <summary>
        /// The byte[] constructor sees this default only until Unpack replaces it.
        /// </summary>
        private Int64 _blocklength = 524288, _finaloffset;
        private ArrayList _blocks = new ArrayList();
        #endregion
    }
}
