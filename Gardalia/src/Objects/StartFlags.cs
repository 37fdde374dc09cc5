/*
 * Three start modes numbered from zero, with True as the default.
 */
namespace Gardalia.Objects
{
    public enum StartFlags
    {
		True,
		False,
		Restart
	}
}
