/*
 * Describes one integrity correction: an old path, an id and an IntegrityFixType, all fixed at
 * construction. NewPath starts as an empty string and is the only field that can change later.
 */
namespace Gardalia.Objects
{
    public class IntegrityFix
    {
        private string _oldpath;
        private string _newpath = "";
        private string _id;
        
        private IntegrityFixType _fix;
        public string OldPath
        {
            get { return _oldpath; }
        }
        public string NewPath
        {
            get { return _newpath; }
            set { _newpath = value; }
        }
        public string Id
        {
            get { return _id; }
        }
        public IntegrityFixType Fix
        {
            get { return _fix; }
        }

        public IntegrityFix(string oldpath, string id, IntegrityFixType fix)
        {
            _oldpath = oldpath;
            _id = id;
            _fix = fix;
        }
    }
}
