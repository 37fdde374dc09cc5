/*
 * Exception type whose single constructor hands the caller's message straight to
 * GardaliaException.
 */
namespace Gardalia.Exceptions
{
    public class ConfigurationException : GardaliaException
    {
        public ConfigurationException(string message)
            : base(message)
        { }
    }
}
