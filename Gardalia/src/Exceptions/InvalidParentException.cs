/*
 * Exception type derived from GardaliaException that carries no extra data.
 */
namespace Gardalia.Exceptions
{
    public class InvalidParentException : GardaliaException
    {
        public InvalidParentException()
            : base()
        {

        }
    }
}
