/*
 * Exception type derived from GardaliaException that carries no extra data.
 */
namespace Gardalia.Exceptions
{
    public class NotPublicShareException : GardaliaException
    {
        public NotPublicShareException()
            : base()
        {

        }
    }
}
