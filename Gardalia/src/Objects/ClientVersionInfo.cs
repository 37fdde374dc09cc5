/*
 * Carries two version numbers, the client's and the latest, as one transmittable pair. Pack writes
 * both as 64-bit little-endian integers, client first, giving 16 bytes. Unpack reads them back in
 * the same order, so the two methods must change together or the values swap.
 */
using System.IO;

using Gardalia.Interfaces;

namespace Gardalia.Objects
{
	public class ClientVersionInfo : ITransmittable
	{
		private long _clientversion;
		public long ClientVersion
		{
			get { return _clientversion; }
		}

		private long _latestversion;
		public long LatestVersion
		{
			get { return _latestversion; }
		}

		public ClientVersionInfo(long clientversion, long latestversion)
		{
			_clientversion = clientversion;
			_latestversion = latestversion;
		}

		public ClientVersionInfo(byte[] data)
		{
			Unpack(data);
		}

		public byte[] Pack()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					writer.Write(_clientversion);
					writer.Write(_latestversion);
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
					_clientversion = reader.ReadInt64();
					_latestversion = reader.ReadInt64();
				}
			}
		}

	}
}
