/*
 * Describes a share of one file with a set of addresses, plus its type, permission, message, name
 * and flags, and converts it to and from bytes. Most values come in through the main constructor
 * or Unpack and are read-only afterwards; only PublicDownload, StoreAddresses and ShareId can be
 * changed. Unpack reads the fields in the same order Pack writes them, with the share name last
 * and optional.
 */
using System;
using System.IO;
using Interfaces = Gardalia.Interfaces;

namespace Gardalia.Objects {
	public class ShareInfo : Interfaces.ITransmittable {
		#region Variables

		private string _fileid;
		private string[] _addresses;
		private ShareType _sharetype;
		private string _personalmessage;
		private SharePermission _permissions;
		/// <summary>
		/// Both flags start true; the main constructor sets StoreAddresses but leaves
		/// PublicDownload at true.
		/// </summary>
		private bool _publicdownload = true;
		private bool _storeaddresses = true;
		private long _shareid;
		private string _sharename;

		#endregion

		#region Properties

		public string FileId {
			get { return _fileid; }
		}

		public string[] Addresses {
			get { return _addresses; }
		}

		public ShareType ShareType {
			get { return _sharetype; }
		}

		public string ShareName {
			get { return _sharename; }
		}

		public string PersonalMessage {
			get { return _personalmessage; }
		}

		public SharePermission Permissions {
			get { return _permissions; }
		}

		public bool PublicDownload {
			get { return _publicdownload; }
			set { _publicdownload = value; }
		}

		public bool StoreAddresses {
			get { return _storeaddresses; }
			set { _storeaddresses = value; }
		}

		public long ShareId {
			get { return _shareid; }
			set { _shareid = value; }
		}
		#endregion

		#region Constructors

		public ShareInfo(string fileid, string sharename, string[] addresses, ShareType type, string personalmessage, SharePermission permission, bool storeAddresses) {

			_fileid = fileid;
			_addresses = addresses;
			_sharetype = type;
			_personalmessage = personalmessage;
			_permissions = permission;
			_storeaddresses = storeAddresses;
			_sharename = sharename;
		}

		public ShareInfo(byte[] data) {
			this.Unpack(data);
		}

		public ShareInfo() { }

		#endregion

		public byte[] Pack() {
			using (MemoryStream ms = new MemoryStream()) {
				using (BinaryWriter writer = new BinaryWriter(ms)) {
					writer.Write(_fileid);
					// The enums are written as Int16, so Unpack casts them back from two bytes.
					// FileId, PersonalMessage and ShareName must be non-null, and Addresses must
					// be set.
					writer.Write((Int16)_permissions);
					writer.Write(_personalmessage);
					writer.Write((Int16)_sharetype);
					writer.Write(_publicdownload);
					writer.Write(_storeaddresses);
					writer.Write(_shareid);

					writer.Write(_addresses.Length);
					foreach (var address in _addresses) {
						writer.Write(address);
					}
					writer.Write(_sharename);
				}
				return ms.ToArray();
			}
		}

		public void Unpack(byte[] data) {
			using (MemoryStream ms = new MemoryStream(data)) {
				using (BinaryReader reader = new BinaryReader(ms)) {
					_fileid = reader.ReadString();
					_permissions = (SharePermission)reader.ReadInt16();
					_personalmessage = reader.ReadString();
					_sharetype = (ShareType)reader.ReadInt16();
					_publicdownload = reader.ReadBoolean();
					_storeaddresses = reader.ReadBoolean();
					_shareid = reader.ReadInt64();

					var count = reader.ReadInt32();
					// Each string takes at least one byte for its length prefix, so a count above
					// the remaining bytes cannot be valid and is rejected before the array is
					// allocated.
					if (count < 0 || count > ms.Length - ms.Position) {
						throw new InvalidDataException("Invalid address count.");
					}
					_addresses = new string[count];
					for (var index = 0; index < count; index++) {
						_addresses[index] = reader.ReadString();
					}

					// If the payload ends after the addresses, ShareName keeps its current value,
					// which is null on a new instance.
					if (ms.Position < ms.Length) {
						_sharename = reader.ReadString();
					}
				}
			}
		}
	}
}
