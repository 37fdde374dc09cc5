namespace Gardalia.Exceptions
{
	/// <summary>
	/// This share can't be edited because it's inherited 
	/// </summary>
	public class InheritedShareException : GardaliaException
	{
		/// <summary>
		/// Carries no message or inner exception; the type alone identifies the failure.
		/// </summary>
		public InheritedShareException()
		{
			
		}
	}
}
