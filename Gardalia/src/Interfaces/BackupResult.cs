/*
 * Short-backed result codes numbered from 1, so a zero value matches no named result.
 */
namespace Gardalia.Interfaces
{
	public enum BackupResult : short
	{
		AllSucceeded = 1,
		BackupsExist = 2,
		AllFailed = 3,
		SomeFailed = 4
	};
}
