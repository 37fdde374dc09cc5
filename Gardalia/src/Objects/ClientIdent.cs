/*
 * Holds a client identifier and label, and turns them into bytes and back through length-prefixed
 * strings. Pack writes the ident and then the label, and Unpack reads them in that same order, so
 * the two methods must change together.
 */
using System.IO;

using Gardalia.Interfaces;

namespace Gardalia.Objects
{
    public class ClientIdent : ITransmittable
	{
		private string _clientident;
		private string _label;

		public string Ident {
			get {
				return _clientident;
			}
			set {
				_clientident = value;
			}
		}

		public string Label {
			get {
				return _label;
			}
			set {
				_label = value;
			}
		}

		public ClientIdent()
		{
			
		}

		public ClientIdent(string ident,string label)
		{
			_clientident = ident;
			_label = label;
		}

		public ClientIdent(byte[] data)
		{
			Unpack(data);
		}

		public byte[] Pack()
		{
			using (MemoryStream ms = new MemoryStream()) {
				using (BinaryWriter bw = new BinaryWriter(ms)) {
					// Both strings must be set first, since BinaryWriter rejects a null string.
					bw.Write(_clientident);
					bw.Write(_label);
				}

				// Runs after the writer is disposed, so its data is flushed; ToArray still works
				// on the closed stream.
				return ms.ToArray();
			}
		}

		public void Unpack(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream(data)) {
				using (BinaryReader br = new BinaryReader(ms)) {
					_clientident = br.ReadString();
					_label = br.ReadString();
				}
			}
		}
	}
}
