using System;
using System.IO;

namespace Gardalia.Objects {

    /// <summary>
    /// Version is block data that is keeping our history of files.
    /// </summary>
    [Serializable]
    public class Version : Interfaces.ITransmittable {

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public Version() { }

        /// <summary>
        /// Constructor with ID designation. This should only really be useful on the server, as we designate
        /// ourselves where to go to find details of files.
        /// </summary>
        /// <param name="id"></param>
        public Version(long id) {
            this._id = id;
        }

        /// <summary>
        /// Constructor with data, used for resurrecting a version from scratch.
        /// </summary>
        /// <param name="data"></param>
        public Version(byte[] data) {
            this.Unpack(data);
        }

        #region Data marshalling
        /// <summary>
        /// Packs this file into a running byte stream of data, useful for sending across sockets etc.
        /// </summary>
        /// <returns></returns>
        public byte[] Pack() {
            using (MemoryStream ms = new MemoryStream()) {
                using (BinaryWriter w = new BinaryWriter(ms)) {
                    w.Write(this._id);
                    // When raw id bytes exist they take precedence over the text id.
                    if (RawFileIdBytes != null) {
                        w.WriteGuid(RawFileIdBytes);
                    }
                    else {
                        // Write(string) throws on null, so a version with neither a FileId nor raw
                        // bytes cannot be packed.
                        w.Write(this._fileid);
                    }
                    w.Write(this._dataid);
                    w.Write(this._versionnumber);
                    // MinValue is stored as 0 because ToFileTimeUtc throws for dates before 1601,
                    // and Unpack maps 0 back to MinValue. Other pre-1601 dates still throw. The
                    // conditional widens 0 to long, so 8 bytes are written either way, matching
                    // ReadInt64.
                    w.Write(this._timestamp == DateTime.MinValue ? 0 : this._timestamp.ToFileTimeUtc());
                    // Size is written last so Unpack can treat it as optional.
                    w.Write(this._size);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Unpacks data and populates this instance.
        /// </summary>
        /// <param name="data"></param>
        public void Unpack(byte[] data) {
            using (MemoryStream ms = new MemoryStream(data)) {
                using (BinaryReader r = new BinaryReader(ms)) {
                    this._id = r.ReadInt64();
                    // Goes through the FileId setter, which drops RawFileIdBytes whenever the text
                    // differs from the current id.
                    this.FileId = r.ReadString();
                    this._dataid = r.ReadInt64();
                    this._versionnumber = r.ReadInt32();
                    long time = r.ReadInt64();
                    this._timestamp = time == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(time);
                    // Size is read only if bytes remain. Data packed without it leaves _size
                    // unchanged, which is 0 on a new instance.
                    if (ms.Position < ms.Length) {
                        this._size = r.ReadInt64();
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// The Id of this file version
        /// </summary>
        public Int64 Id {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// FileId is the id of the file that this version is relevant to
        /// </summary>
        public String FileId {
            get {
                // The text form is built from the raw bytes on first read and cached in _fileid.
                // After that the cached string is returned without looking at the bytes again.
                if (String.IsNullOrEmpty(_fileid) && RawFileIdBytes != null) {
                    _fileid = RawFileIdBytes.ToGuidString();
                }
                
                return _fileid;
            }
            set {
                // Assigning the same text keeps RawFileIdBytes. A different value drops them, so
                // Pack then writes the string form.
                if (_fileid != value) {
                    this._fileid = value;
                    this.RawFileIdBytes = null;
                }
            }
        }

        /// <summary>
        /// Used to store file id bytes without converting to text.
        /// </summary>
        public byte[] RawFileIdBytes { get; protected set; }

        /// <summary>
        /// DataId is the Id of the data block that is referenced for this version instance.
        /// </summary>
        public Int64 DataId {
            get { return this._dataid; }
            set { this._dataid = value; }
        }

        /// <summary>
        /// Version number
        /// </summary>
        public Int32 VersionNumber {
            get { return this._versionnumber; }
            set { this._versionnumber = value; }
        }

        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime TimeStamp {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }

        /// <summary>
        /// Size of the file
        /// </summary>
        public long Size {
            get { return this._size; }
            set { this._size = value; }
        }

        #endregion

        #region Properties variables

        Int64 _id;
        String _fileid;
        Int64 _dataid;
        Int32 _versionnumber;
        DateTime _timestamp;
        long _size;

        #endregion

    }
}
