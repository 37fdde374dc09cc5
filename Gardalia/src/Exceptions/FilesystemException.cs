/*
 * Exception derived from GardaliaException that carries an integer WinError code, set once at
 * construction; the parameterless constructor stores zero.
 */
namespace Gardalia.Exceptions
{
    public class FilesystemException : GardaliaException
    {
        public int WinError
        {
            get;
            private set;
        }

        public FilesystemException()
            : this(0)
        {

        }

        public FilesystemException(int winError)
            : base()
        {
            WinError = winError;
        }
    }
}
