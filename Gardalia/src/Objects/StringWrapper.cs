/*
 * Wraps one string so it can be sent as bytes: Pack writes it with a length prefix and Unpack
 * reads it back into Value.
 */
using System.IO;
using Interfaces = Gardalia.Interfaces;

namespace Gardalia.Objects {
	public class StringWrapper : Interfaces.ITransmittable {
		#region Variables

		private string _value;

		#endregion

		#region Properties

		public string Value {
			get { return _value; }
			set { _value = value; }
		}

		#endregion

		#region Constructors

		public StringWrapper(string val) {
			_value = val;
		}

		public StringWrapper(byte[] data) {
			this.Unpack(data);
		}

		public StringWrapper() { }

		#endregion

		#region ITransmittable

		public byte[] Pack() {
			using (MemoryStream ms = new MemoryStream()) {
				using (BinaryWriter writer = new BinaryWriter(ms)) {
					// A null Value throws here, since BinaryWriter cannot write a null string.
					writer.Write(_value);
				}
				return ms.ToArray();
			}
		}

		public void Unpack(byte[] data) {
			using (MemoryStream ms = new MemoryStream(data)) {
				using (BinaryReader reader = new BinaryReader(ms)) {
					_value = reader.ReadString();
				}
			}
		}

		#endregion
	}
}
