/*
 * Short-backed file states numbered 1 to 4, so zero is unnamed.
 */
namespace Gardalia.Objects
{
	public enum FileState : short
	{
		New = 1,
		Deleted = 2,
		Changed = 3,
		Normal = 4
	}
}
