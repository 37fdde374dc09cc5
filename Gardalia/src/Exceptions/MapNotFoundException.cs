/*
 * Exception derived from GardaliaException that stores the path given to its constructor and
 * exposes it read-only as MapPath.
 */
namespace Gardalia.Exceptions
{
    public class MapNotFoundException : GardaliaException
    {
        private string _path;
        public string MapPath
        {
            get { return _path; }
        }

        public MapNotFoundException(string path)
            : base()
        {
            _path = path;
        }
    }
}
