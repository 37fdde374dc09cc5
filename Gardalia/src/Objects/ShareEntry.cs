/*
 * Holds a share id, an account id and an optional deleted date, and packs them as three 64-bit
 * integers, 24 bytes in all. An unset date, DateTime.MinValue, travels as 0 and comes back as
 * MinValue. Any other date travels as a UTC file time and comes back with UTC kind.
 */
using System;
using System.IO;

using Gardalia.Interfaces;

namespace Gardalia.Objects
{
	public class ShareEntry : ITransmittable
	{
		private long _shareid;
		public long ShareId
		{
			get { return _shareid; }
			set { _shareid = value; }
		}

		private long _accountid;
		public long AccountId
		{
			get { return _accountid; }
			set { _accountid = value; }
		}

		private DateTime _deleteddate;
		public DateTime DeletedDate
		{
			get { return _deleteddate; }
			set { _deleteddate = value; }
		}

		public ShareEntry()
		{
		}

		public ShareEntry(byte[] data)
		{
			Unpack(data);
		}

		public byte[] Pack()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					writer.Write(_shareid);
					writer.Write(_accountid);
					// The ternary types the 0 as long, so both branches write eight bytes. Dates
					// before 1601, other than MinValue, make ToFileTimeUtc throw.
					writer.Write((_deleteddate == DateTime.MinValue) ? 0 : _deleteddate.ToFileTimeUtc());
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
					_shareid = reader.ReadInt64();
					_accountid = reader.ReadInt64();
					long deletedtime = reader.ReadInt64();
					_deleteddate = (deletedtime == 0) ? DateTime.MinValue : DateTime.FromFileTimeUtc(deletedtime);
				}
			}
		}
	}
}
