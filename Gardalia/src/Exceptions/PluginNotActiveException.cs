namespace Gardalia.Exceptions
{
	/// <summary>
	/// The requested plugin in not active
	/// </summary>
	public class PluginNotActiveException : GardaliaException
	{
		/// <summary>
		/// Carries no message or inner exception; the type alone identifies the failure.
		/// </summary>
		public PluginNotActiveException()
		{
			
		}
	}
}
