/*
 * Hash size classes; Large is zero and so the default value.
 */
namespace Gardalia.Objects
{
    public enum SizeHandler
    {
		Large,
		Small
	}
}
