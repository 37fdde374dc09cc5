/*
 * Backup operation codes numbered from 1, so the zero default names none.
 */
namespace Gardalia.Objects
{
	public enum BackupOperations
	{
		Copy = 1,
		Delete = 2,
	}
}
