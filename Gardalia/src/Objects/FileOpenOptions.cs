/*
 * File open choices numbered from 1, so the zero default names none.
 */
namespace Gardalia.Objects
{
    public enum FileOpenOptions
    {
		OpenOnline = 1,
		OpenLocal = 2,
		None = 3,
		UploadNow = 4
	}
}
