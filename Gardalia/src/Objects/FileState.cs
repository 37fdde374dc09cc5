namespace Gardalia.Objects
{
	/// <summary>
	/// Starts at 1, so 0 is not a valid state.
	/// </summary>
	public enum FileState : short
	{
		New = (short)1,
		Deleted = (short)2,
		Changed = (short)3,
		Normal = (short)4
	}
}
