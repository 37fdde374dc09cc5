/*
 * Holds a transfer server's host, port and upload limit, and can copy them from another instance.
 * It turns them into bytes and back, with the limit written last.
 */
using System.IO;
using Interfaces = Gardalia.Interfaces;

namespace Gardalia.Objects {
	public class TransferServer : Interfaces.ITransmittable {
		#region Variables

		private string _server;
		private int _port;
		#endregion

		#region Properties

		/// <summary>
		/// This starts at 1. The initializer runs before the byte[] constructor calls Unpack, so
		/// the default survives payloads without a limit.
		/// </summary>
		public int MaxConcurrentUploads { get; set; } = 1;

		#endregion

		#region Constructors

		public TransferServer(TransferServer clone) {
			_server = clone.Server;
			_port = clone.Port;
			this.MaxConcurrentUploads = clone.MaxConcurrentUploads;
		}

		public TransferServer(string server, int port, int maxConcurrentUploads) {
			_server = server;
			_port = port;
			this.MaxConcurrentUploads = maxConcurrentUploads;
		}

		public TransferServer() { }

		public TransferServer(byte[] data) {
			this.Unpack(data);
		}
		#endregion

		#region Properties

		public string Server {
			get { return _server; }
			set { _server = value; }
		}

		public int Port {
			get { return _port; }
			set { _port = value; }
		}

		#endregion


		#region ITransmittable

		public byte[] Pack() {
			using (MemoryStream ms = new MemoryStream()) {
				using (BinaryWriter writer = new BinaryWriter(ms)) {
					// Server must be non-null, as BinaryWriter throws on a null string.
					writer.Write(_server);
					writer.Write(_port);
					writer.Write(this.MaxConcurrentUploads);
				}
				return ms.ToArray();
			}
		}

		public void Unpack(byte[] data) {
			using (MemoryStream ms = new MemoryStream(data)) {
				using (BinaryReader reader = new BinaryReader(ms)) {
					_server = reader.ReadString();
					_port = reader.ReadInt32();

					// Payloads that hold only server and port stop here, leaving
					// MaxConcurrentUploads unchanged.
					if (ms.Position < ms.Length) {
						this.MaxConcurrentUploads = reader.ReadInt32();
					}
				}
			}
		}

		#endregion
	}
}
