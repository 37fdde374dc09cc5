/*
 * GardaliaException subclass whose one constructor requires a message and forwards it unchanged.
 */
namespace Gardalia.Exceptions
{
    public class MetadataException : GardaliaException
    {
        public MetadataException(string message)
            : base(message)
        { }
    }
}
