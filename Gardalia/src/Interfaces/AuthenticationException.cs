/*
 * Exception with no extra data, derived straight from System.Exception rather than
 * GardaliaException.
 */
using System;

namespace Gardalia.Interfaces
{
    public class AuthenticationException : Exception
    {
        public AuthenticationException()
            : base()
        {

        }
    }
}
