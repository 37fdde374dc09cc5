/*
 * Short-backed kinds of integrity fix numbered 1 to 7, so zero is unnamed.
 */
namespace Gardalia.Objects
{
	public enum IntegrityFixType : short
	{
		PhysicalFileCreated = 1,
		MovedToRecovery = 2,
		FileUpdated = 3,
        ServerItemCreated = 4,
        ClientItemCreated = 5,
        DataLost = 6,
		FileDeleted = 7
	}
}
