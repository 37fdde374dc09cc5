/*
 * Wraps a 64-bit unsigned checksum and converts it to bytes and back. Pack writes the value as
 * eight little-endian bytes through BinaryWriter. Unpack reads the first eight bytes back and
 * throws if fewer are supplied.
 */
using System.IO;

using Gardalia.Interfaces;

namespace Gardalia.Objects
{
	public class ChecksumWrapper : ITransmittable
	{
		private ulong _value;

		public ulong Value { get { return _value; } }

		public ChecksumWrapper(ulong val)
		{
			_value = val;
		}

		public ChecksumWrapper(byte[] data)
		{
			Unpack(data);
		}

		public byte[] Pack()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					writer.Write(_value);
				}
				return stream.ToArray();
			}
		}

		public void Unpack(byte[] data)
		{
			using (MemoryStream stream = new MemoryStream(data))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					_value = reader.ReadUInt64();
				}
			}
		}
	}
}
