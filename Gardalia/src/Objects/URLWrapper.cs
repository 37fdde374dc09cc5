using System;
using System.Linq;

namespace Gardalia.Objects
{
    /// <summary>
    /// Defines a URL to follow
    /// </summary>
    public class URLWrapper : Gardalia.Interfaces.ITransmittable
    {
        private string _url;

        /// <summary>
        /// Gets or sets the URL
        /// </summary>
        public string URL
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        /// <summary>
        /// Creates a new instance of URLWrapper
        /// </summary>
        /// <param name="url">The URL to return</param>
        public URLWrapper(string url)
        {
            _url = url;
        }

        /// <summary>
        /// Creates a new instance of URLWrapper
        /// </summary>
        /// <param name="data">Byte data referring to a wrapper object</param>
        public URLWrapper(byte[] data)
        {
            Unpack(data);
        }

        #region ITransmittable Members

        /// <summary>
        /// Packs this object
        /// </summary>
        /// <returns>Byte data representing this object</returns>
        public byte[] Pack()
        {
            using (System.IO.MemoryStream m = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                {
                    w.Write(_url);

                    // Reading the buffer before the writer is disposed is fine because
                    // Write(string) goes straight to the stream, which ToArray still reads.
                    return m.ToArray();
                }
            }
        }

        /// <summary>
        /// Unpacks the given data
        /// </summary>
        /// <param name="data">Byte data representing an instance of this class</param>
        public void Unpack(byte[] data)
        {
            using (System.IO.MemoryStream m = new System.IO.MemoryStream(data))
            {
                using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                {
                    // Expects the length-prefixed UTF-8 layout written by Pack; a truncated buffer
                    // throws EndOfStreamException, and any bytes after the string are ignored.
                    _url = r.ReadString();
                }
            }
        }

        #endregion
    }
}
