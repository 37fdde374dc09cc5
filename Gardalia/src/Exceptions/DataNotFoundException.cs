namespace Gardalia.Exceptions
{
	/// <summary>
	/// The requested data could not be found on the remote server
	/// </summary>
	public class DataNotFoundException : GardaliaException
	{
		/// <summary>
		/// Carries no message or inner exception; the type alone identifies the failure.
		/// </summary>
		public DataNotFoundException()
		{
			
		}
	}
}
