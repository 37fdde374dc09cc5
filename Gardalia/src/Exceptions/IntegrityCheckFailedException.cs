/*
 * Parameterless GardaliaException subclass; catch handlers can identify the case by its type
 * alone.
 */
namespace Gardalia.Exceptions
{
    public class IntegrityCheckFailedException : GardaliaException
    {
		public IntegrityCheckFailedException()
			: base()
		{ }
	}
}
