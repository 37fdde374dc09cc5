/*
 * Error severities numbered from zero, so Reinstall is the default value.
 */
namespace Gardalia.Objects
{
    public enum ErrorSeverity
    {
		Reinstall = 0,
		Retry = 1,
		Restart = 2,
		ShuttingDown = 3,
		AlreadyRunning = 4,
		CouldNotPresync = 5,
		IntegrityCheckFailed = 6
    }
}
