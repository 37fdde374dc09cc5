/*
 * Transfer failure reasons with explicit numbers. No reason is numbered 1 or 6, so the values are
 * not contiguous.
 */
namespace Gardalia.Objects
{
	public enum TransferFailedReason : int
	{
		FileDeleted = 2, NotUploaded = 3, DataLocked = 4, Connection = 5,
		FileChanged = 7, TransferQueued = 8, Offline = 9, Unknown = 10, None = 11,
		Skipped = 12, 
		AbortPriority = 13, AbortUser = 14,
		AbortFilesystem = 15, AbortOther = 16
	}
}
