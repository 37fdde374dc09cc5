using Interfaces = Gardalia.Interfaces;

namespace Gardalia.Objects {
	/// <summary>
	/// One block of a PartialUploadDetails. Nothing reads its fields, so it keeps the packed bytes
	/// it was given and packs them back unchanged.
	/// </summary>
	public class UploadDetails : Interfaces.ITransmittable {
		private byte[] _data;

		public UploadDetails(byte[] data) {
			this.Unpack(data);
		}

		public byte[] Pack() {
			return (byte[])_data.Clone();
		}

		public void Unpack(byte[] data) {
			_data = (byte[])data.Clone();
		}
	}
}
