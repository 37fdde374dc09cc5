/*
 * Declares a parameterless GardaliaException subtype, so callers can catch it by type.
 */
namespace Gardalia.Exceptions
{
	public class FileUploadCompleteException : GardaliaException
	{
		public FileUploadCompleteException()
		{
		}
	}
}
