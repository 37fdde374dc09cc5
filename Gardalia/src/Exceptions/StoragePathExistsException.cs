namespace Gardalia.Exceptions
{
	/// <summary>
	/// This path already exists
	/// </summary>
	public class StoragePathExistsException : GardaliaException
	{
		/// <summary>
		/// Carries no message or inner exception; the type alone identifies the failure.
		/// </summary>
		public StoragePathExistsException()
		{
			
		}
	}
}
