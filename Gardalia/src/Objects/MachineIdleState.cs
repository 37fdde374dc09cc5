/*
 * Two machine states with Busy first, so Busy is the default value.
 */
namespace Gardalia.Objects
{
    public enum MachineIdleState
    {
		Busy,
		Idle
	}
}
