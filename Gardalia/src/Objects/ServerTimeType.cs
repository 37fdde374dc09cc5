/*
 * Server time categories numbered 1 to 4, so zero matches none.
 */
namespace Gardalia.Objects
{
    public enum ServerTimeType
    {
		Sync = 1,
		Downloads = 2,
		Sharing = 3,
		Integrity = 4
	}
}
