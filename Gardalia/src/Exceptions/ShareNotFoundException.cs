/*
 * Declares a parameterless GardaliaException subtype that carries no data beyond its type.
 */
namespace Gardalia.Exceptions
{
	public class ShareNotFoundException : GardaliaException
	{
		public ShareNotFoundException()
		{
		}
	}
}
