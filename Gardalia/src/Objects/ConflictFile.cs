namespace Gardalia.Objects
{
    /// <summary>
    /// One side of a Conflict: the file's id and whether it belongs to a backup.
    /// </summary>
    public class ConflictFile
    {
        private string _id;
        private bool _isbackup;

        public string Id
        {
            get { return _id; }
        }

        public bool IsBackup
        {
            get { return _isbackup; }
        }

        public ConflictFile(string id, bool isBackup)
        {
            _id = id;
            _isbackup = isBackup;
        }
    }
}
