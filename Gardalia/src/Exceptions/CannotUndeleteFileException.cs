namespace Gardalia.Exceptions
{
	/// <summary>
	/// Cannot undelete file
	/// </summary>
	public class CannotUndeleteFileException : GardaliaException
	{
		/// <summary>
		/// Carries no message or inner exception; the type alone identifies the failure.
		/// </summary>
		public CannotUndeleteFileException()
		{
			
		}
	}
}
