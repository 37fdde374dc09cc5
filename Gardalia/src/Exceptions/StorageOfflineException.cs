/*
 * Declares a GardaliaException subtype whose only constructor passes its message to the base
 * class.
 */
namespace Gardalia.Exceptions
{
	public class StorageOfflineException : GardaliaException
	{
		public StorageOfflineException(string msg) : base(msg)
		{
		}

	}
}
