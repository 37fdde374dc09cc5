/*
 * Packs a file id, a data id, a partial checksum, a partial hash and a position into a byte array,
 * and unpacks them again. Pack and Unpack must use the same field order. Unpack treats the hash
 * and the position as optional trailing fields.
 */
using System.IO;

namespace Gardalia.Objects
{
    public class DownloadData : Interfaces.ITransmittable
    {
        private string _fileid;
        private long _dataid;
        private ulong _partialchecksum;
        private byte[] _partialhash = new byte[0];
        private long _position;


        public string FileId
        {
            get { return _fileid; }
            set { _fileid = value; }
        }

        public long DataId
        {
            get { return _dataid; }
            set { _dataid = value; }
        }

        public ulong PartialChecksum
        {
            get { return _partialchecksum; }
            set { _partialchecksum = value; }
        }

        public byte[] PartialHash
        {
            get { return _partialhash; }
            set { _partialhash = value; }
        }

        public long Position
        {
            get { return _position; }
            set { _position = value; }
        }

        #region ITransmittable Members

        public DownloadData()
        {

        }

        public DownloadData(byte[] data)
        {
            Unpack(data);
        }

        /// <summary>
        /// BinaryWriter writes FileId with a length prefix and throws if it is null. It writes
        /// PartialHash as raw bytes with no length. So the output reads back correctly only when
        /// the hash is empty or exactly 104 bytes long.
        /// </summary>
        public byte[] Pack()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    //write our file id
                    bw.Write(_fileid);

                    //data id
                    bw.Write(_dataid);

                    //partial checksum
                    bw.Write(_partialchecksum);

                    //partial hash
                    bw.Write(_partialhash);

                    //then the position
                    bw.Write(_position);
                }

                return ms.ToArray();
            }
        }

        public void Unpack(byte[] data)
        {
            
            using (MemoryStream ms = new MemoryStream(data))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    //get our file id
                    _fileid = br.ReadString();

                    //data id
                    _dataid = br.ReadInt64();

                    //and our checksum
                    _partialchecksum = br.ReadUInt64();

                    // A hash is read only if at least 104 bytes remain. With an empty hash only
                    // the 8 position bytes follow, so the hash is skipped and the position is
                    // still read.
                    if ((ms.Length - ms.Position) >= 104)
                    {
                        //and our partial hash
                        _partialhash = br.ReadBytes(104);
                    }

                    // If the data ends here, the position is not read and keeps its current value,
                    // which is 0 for a freshly built object.
                    if ((ms.Length - ms.Position) >= sizeof(long))
                    {
                        //then the position
                        _position = br.ReadInt64();
                    }
                }
            }
        }

        #endregion
    }
}
