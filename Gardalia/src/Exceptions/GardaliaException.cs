using System;

namespace Gardalia.Exceptions
{
    /// <summary>
    /// The base of the product's own exceptions, so a caller can catch them all at once.
    /// </summary>
    public class GardaliaException : Exception
    {
        public GardaliaException()
        { }

        public GardaliaException(string message)
            : base(message)
        { }
    }
}
