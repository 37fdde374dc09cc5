/*
 * Short-backed download choices numbered 1 to 3, so zero matches none.
 */
namespace Gardalia.Objects
{
	public enum DownloadPreference : short
	{
		Download = 1,
		KeepOnline = 2,
		None = 3
	};
}
