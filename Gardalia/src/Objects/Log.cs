/*
 * Bundles a message with the bytes of up to three log files and moves them as one byte array. The
 * three logs are gzip-compressed together behind a header that holds the message and each log's
 * length. Unpack splits the decompressed stream back apart using those lengths.
 */
using System;
using System.Text;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.GZip;

namespace Gardalia.Objects
{
    public class Log : Interfaces.ITransmittable
    {
        private string _message;
        private byte[] _log1;
        private byte[] _log2;
        private byte[] _log3;

        public string Message { get { return _message; } }
        /// <summary>
        /// Each log is decoded from UTF-8 on every access, and nothing is cached.
        /// </summary>
        public string Log1 { get { return Encoding.UTF8.GetString(_log1); } }
        public string Log2 { get { return Encoding.UTF8.GetString(_log2); } }
        public string Log3 { get { return Encoding.UTF8.GetString(_log3); } }


        public Log(string message, string logfilepath1, string logfilepath2, string logfilepath3)
        {
            _message = message;

            try
            {
                // A missing or unreadable file gives an empty array rather than an exception. The
                // same holds for the second and third logs. FileShare.ReadWrite lets a file be
                // opened while another writer still has it open.
                if (System.IO.File.Exists(logfilepath1))
                {
                    using (FileStream fs1 = new FileStream(logfilepath1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        _log1 = new byte[fs1.Length];

                        fs1.Read(_log1, 0, _log1.Length);
                    }
                }
                else
                {
                    _log1 = new byte[0];
                }
            }
            catch
            {
                _log1 = new byte[0];
            }

            try
            {
                if (System.IO.File.Exists(logfilepath2))
                {
                    using (FileStream fs2 = new FileStream(logfilepath2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        _log2 = new byte[fs2.Length];

                        fs2.Read(_log2, 0, _log2.Length);
                    }
                }
                else
                {
                    _log2 = new byte[0];
                }
            }
            catch
            {
                _log2 = new byte[0];
            }

            try
            {
                if (System.IO.File.Exists(logfilepath3))
                {
                    using (FileStream fs3 = new FileStream(logfilepath3, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        _log3 = new byte[fs3.Length];

                        fs3.Read(_log3, 0, _log3.Length);
                    }
                }
                else
                {
                    _log3 = new byte[0];
                }
            }
            catch
            {
                _log3 = new byte[0];
            }
        }

        #region ITransmittable Members

        public Log(byte[] data)
        {
            Unpack(data);
        }

        /// <summary>
        /// Layout: the message with its length prefix, three Int32 lengths, then the gzip data as
        /// raw bytes with no prefix, running to the end. The message must not be null, or
        /// BinaryWriter throws.
        /// </summary>
        public byte[] Pack()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    byte[] compressed;

                    //compress our logs into a single byte array
                    using (MemoryStream logStream = new MemoryStream())
                    {

                        // The gzip stream must be disposed before ToArray so its trailer is
                        // flushed into logStream.
                        using (GZipOutputStream gs = new GZipOutputStream(logStream))
                        {
                            gs.Write(_log1, 0, _log1.Length);
                            gs.Write(_log2, 0, _log2.Length);
                            gs.Write(_log3, 0, _log3.Length);
                        }

                        compressed = logStream.ToArray();
                    }

                    bw.Write(_message);
                    bw.Write(_log1.Length);
                    bw.Write(_log2.Length);
                    bw.Write(_log3.Length);
                    bw.Write(compressed);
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
                    //get our message
                    _message = br.ReadString();

                    //then the lengths of our logs
                    long log1Length = br.ReadInt32();
                    long log2Length = br.ReadInt32();
                    long log3Length = br.ReadInt32();

                    // Negative lengths are rejected before any decompression starts.
                    if (log1Length < 0 || log2Length < 0 || log3Length < 0)
                    {
                        throw new InvalidDataException("Invalid log length");
                    }

                    //decompress our log stream
                    using (GZipInputStream gi = new GZipInputStream(ms))
                    {
                        //leave our memory stream open
                        gi.IsStreamOwner = false;

                        //write the bytes to our logs
                        _log1 = ReadLog(gi, log1Length);
                        _log2 = ReadLog(gi, log2Length);
                        _log3 = ReadLog(gi, log3Length);
                    }
                }
            }
        }

        /// <summary>
        /// Copies up to length bytes in 81920-byte chunks. The cast to int is in range because Min
        /// never exceeds the buffer size. If the stream ends early, a shorter array is returned.
        /// </summary>
        private static byte[] ReadLog(Stream input, long length)
        {
            using (MemoryStream output = new MemoryStream())
            {
                byte[] buffer = new byte[81920];
                long remaining = length;

                while (remaining > 0)
                {
                    int read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
                    if (read <= 0)
                        break;

                    output.Write(buffer, 0, read);
                    remaining -= read;
                }

                return output.ToArray();
            }
        }

        #endregion
    }
}
