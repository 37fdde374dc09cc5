using System;

namespace Gardalia.Exceptions
{
	/// <summary>
	/// Derives from Exception directly, so catching GardaliaException misses it.
	/// </summary>
	public class TooMuchDataException : Exception
	{
		public TooMuchDataException(string message) : base(message)
		{
		}
	}
}
