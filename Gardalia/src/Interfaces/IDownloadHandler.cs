/*
 * Abstract base for download handlers. The constructor stores the user session in a protected
 * field for subclasses, and LogName returns the fixed log name. Each abstract member works on one
 * file's data, identified by a GardaliaFileData plus a data id. The members cover metadata checks,
 * retries, temporary and meta paths, saved partial progress as a checksum, position and hash pair,
 * file length, and a move to live.
 */
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    public abstract class IDownloadHandler : ILogName
    {
		// Constants
		protected const string LOGNAME = "DownloadHandler";
		public const long CHUNK_SIZE = 524288;	// 0.5MB

		// Members
		protected IUserSession _usersession;

		/// <summary>
		/// Constructs a instance of the IDownloadHandler class
		/// </summary>
		/// <param name="session">An IUserSession object representing the client session</param>
		public IDownloadHandler(IUserSession session)
		{
			_usersession = session;
		}

		public string LogName
		{
			get { return LOGNAME; }
		}

		public abstract bool CheckMetadataExists(GardaliaFileData fileData, long dataid);
		public abstract void RetryDownload(GardaliaFileData fileData, long dataid);
		public abstract void ClearTemporaryFiles(string id);
		public abstract string GetTempDownloadPath(GardaliaFileData fileData, long dataid);
		public abstract string GetMetaPathFromTmpPath(string tmpPath);
		public abstract void GetPartialDetails(GardaliaFileData fileData, long dataid, out ulong partialChecksum, out long position, out byte[] partialHash);
		public abstract void SetPartialDetails(GardaliaFileData fileData, long dataid, ulong partialChecksum, long position, byte[] partialhash);
		public abstract void MoveFileToLive(GardaliaFileData fileData, long dataid);
		public abstract void SetFileLength(GardaliaFileData fileData, long dataid, long length);

	}
}
