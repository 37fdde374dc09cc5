namespace Gardalia.Exceptions
{
	/// <summary>
	/// The account specified could not be found on Gardalia
	/// </summary>
	public class AccountNotFoundException : GardaliaException
	{
		/// <summary>
		/// Carries no message or inner exception; the type alone identifies the failure.
		/// </summary>
		public AccountNotFoundException()
		{
			
		}
	}
}
