/*
 * Records a file's id, share id and type together with an optional deletion time, and converts
 * them to and from bytes in that fixed order.
 */
using System;
using System.IO;
using Interfaces = Gardalia.Interfaces;

namespace Gardalia.Objects {
	public class SharedFile : Interfaces.ITransmittable {
		#region Variables

		private string _fileid;
		private long _shareid;
		private ShareType _sharetype;
		private DateTime _deleteddate;

		#endregion

		#region Properties

		public string FileID {
			get { return _fileid; }
			set { _fileid = value; }
		}

		public long ShareID {
			get { return _shareid; }
			set { _shareid = value; }
		}

		public ShareType ShareType {
			get { return _sharetype; }
			set { _sharetype = value; }
		}

		public DateTime DeletedDate {
			get { return _deleteddate; }
			set { _deleteddate = value; }
		}

		#endregion

		#region Constructors

		public SharedFile() { }

		public SharedFile(byte[] data) {
			this.Unpack(data);
		}

		#endregion

		public byte[] Pack() {
			using (MemoryStream ms = new MemoryStream()) {
				using (BinaryWriter writer = new BinaryWriter(ms)) {
					// A null FileId is written as an empty string, so Unpack returns it as empty,
					// not null.
					writer.Write(_fileid == null ? string.Empty : _fileid);
					writer.Write(_shareid);
					writer.Write((Int16)_sharetype);
					// DateTime.MinValue lies before the FILETIME range and ToFileTimeUtc would
					// throw on it, so it is sent as 0. Both branches are long, which keeps the
					// eight bytes that ReadInt64 expects.
					writer.Write((_deleteddate == DateTime.MinValue) ? 0 : _deleteddate.ToFileTimeUtc());
				}
				return ms.ToArray();
			}
		}

		public void Unpack(byte[] data) {
			using (MemoryStream ms = new MemoryStream(data)) {
				using (BinaryReader reader = new BinaryReader(ms)) {
					_fileid = reader.ReadString();
					_shareid = reader.ReadInt64();
					_sharetype = (ShareType)reader.ReadInt16();

					var deleteDate = reader.ReadInt64();
					// Zero maps back to DateTime.MinValue, so "not deleted" survives a round trip.
					_deleteddate = (deleteDate == 0) ? DateTime.MinValue : DateTime.FromFileTimeUtc(deleteDate);
				}
			}
		}
	}
}
