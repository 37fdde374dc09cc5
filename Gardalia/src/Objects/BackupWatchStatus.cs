/*
 * Watch states numbered implicitly from zero, so None is the default value.
 */
namespace Gardalia.Objects
{
	public enum BackupWatchStatus : int
	{
		None,
		Watched,
		WatchedWithExclusions,
		HasWatchedChildren,
		Excluded
	}

}
