/*
 * Resolution choices; Unknown is zero, so an unassigned resolution reads as Unknown.
 */
namespace Gardalia.Objects
{
    public enum ConflictResolutionType
    {
		Unknown = 0,
		TakeClient = 1,
		TakeServer = 2,
		CreateDuplicate = 3,
		MoveClient = 4,
		MoveServer = 5
	}
}
