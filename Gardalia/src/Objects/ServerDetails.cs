/*
 * Carries a server's id, name, database id, address and online flag, and turns them into bytes and
 * back with BinaryWriter and BinaryReader. Unpack reads the fields in exactly the order Pack
 * writes them: a two-byte id, three length-prefixed strings, then a one-byte flag.
 */
using System;
using System.IO;
using Interfaces = Gardalia.Interfaces;

namespace Gardalia.Objects {
	public class ServerDetails : Interfaces.ITransmittable {
		#region Variables

		private Int16 _id;
		private string _name;
		private string _dbid;
		private string _ip;
		private bool _online;
		#endregion

		#region Properties

		public Int16 Id {
			get { return _id; }
			set { _id = value; }
		}

		public string Name {
			get { return _name; }
			set { _name = value; }
		}

		public string DBId {
			get { return _dbid; }
			set { _dbid = value; }
		}

		public string IP {
			get { return _ip; }
			set { _ip = value; }
		}


		public bool Online {
			get { return _online; }
			set { _online = value; }
		}


		#endregion


		#region Constructors

		public ServerDetails() {
		}

		public ServerDetails(byte[] data) {
			this.Unpack(data);
		}
		#endregion

		/// <summary>
		/// Name, DBId and IP must all be non-null here, because BinaryWriter.Write throws on a null
		/// string.
		/// </summary>
		public byte[] Pack() {
			using (MemoryStream ms = new MemoryStream()) {
				using (BinaryWriter writer = new BinaryWriter(ms)) {
					writer.Write(this._id);
					writer.Write(_name);
					writer.Write(_dbid);
					writer.Write(_ip);
					writer.Write(_online);
				}
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Every field is overwritten from the payload, so a shorter or reordered payload fails or
		/// misreads rather than keeping old values.
		/// </summary>
		public void Unpack(byte[] data) {
			using (MemoryStream ms = new MemoryStream(data)) {
				using (BinaryReader reader = new BinaryReader(ms)) {
					_id = reader.ReadInt16();
					_name = reader.ReadString();
					_dbid = reader.ReadString();
					_ip = reader.ReadString();
					_online = reader.ReadBoolean();
				}
			}
		}

	}
}
