/*
 * Bundles three UploadDetails records into one payload and rebuilds them from it. Pack turns each
 * record into bytes through its own Pack. It writes each one as an Int32 length followed by those
 * bytes, in the order base, partial, new. Unpack reads the blocks back in that same order and
 * rebuilds each record from its bytes, so the two methods must change together.
 */
using System;
using System.IO;
using Interfaces = Gardalia.Interfaces;

namespace Gardalia.Objects {
	public class PartialUploadDetails: Interfaces.ITransmittable {
		#region Variables

		private UploadDetails _basedata;

		private UploadDetails _partialdata;

		private UploadDetails _newdata;

		#endregion

		#region Properties

		public UploadDetails BaseData {
			get { return _basedata; }
			set { _basedata = value; }
		}

		public UploadDetails PartialData {
			get { return _partialdata; }
			set { _partialdata = value; }
		}

		public UploadDetails NewData {
			get { return _newdata; }
			set { _newdata = value; }
		}

		#endregion

		#region Constructors

		public PartialUploadDetails(byte[] data) {
			this.Unpack(data);
		}


		public PartialUploadDetails(UploadDetails BaseData, UploadDetails PartialData, UploadDetails NewData) {
			_basedata = BaseData;
			_partialdata = PartialData;
			_newdata = NewData;
		}

		public PartialUploadDetails() { }

		#endregion

		public byte[] Pack() {
			// All three records must be set before packing, because a null one throws here before
			// anything is written.
			byte[] baseBytes = _basedata.Pack();
			byte[] partialBytes = _partialdata.Pack();
			byte[] newBytes = _newdata.Pack();

			using (MemoryStream ms = new MemoryStream()) {
				using (BinaryWriter writer = new BinaryWriter(ms)) {
					writer.Write(baseBytes.Length);
					writer.Write(baseBytes);

					writer.Write(partialBytes.Length);
					writer.Write(partialBytes);

					writer.Write(newBytes.Length);
					writer.Write(newBytes);
				}

				return ms.ToArray();
			}
		}

		public void Unpack(byte[] data) {
			using (MemoryStream ms = new MemoryStream(data)) {
				using (BinaryReader reader = new BinaryReader(ms)) {
					int size = 0;

					// base data
					size = reader.ReadInt32();
					_basedata = new UploadDetails(ReadBlock(reader, ms, size));

					// partial data
					size = reader.ReadInt32();
					_partialdata = new UploadDetails(ReadBlock(reader, ms, size));

					// new data
					size = reader.ReadInt32();
					_newdata = new UploadDetails(ReadBlock(reader, ms, size));
				}
			}
		}

		/// <summary>
		/// Rejects a declared block length that is negative or longer than what the stream still
		/// holds. For example, size 40 with 12 bytes left throws InvalidDataException instead of
		/// passing a short array to UploadDetails.
		/// </summary>
		private static byte[] ReadBlock(BinaryReader reader, Stream ms, int size) {
			if (size < 0 || size > ms.Length - ms.Position) {
				throw new InvalidDataException("Invalid block size.");
			}
			return reader.ReadBytes(size);
		}


		#region Overrides

		public override string ToString() {
			return String.Format("TODO: PartialUploadDetails. {0}", "TODO");
		}
		#endregion
	}
}
