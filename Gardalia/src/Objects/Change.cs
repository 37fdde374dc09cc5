namespace Gardalia.Objects
{
    /// <summary>
    /// One entry of a file's change log: what changed, and the name and parent it had before.
    /// Two entries are equal when type, old name and old parent agree; Processed is not compared.
    /// </summary>
    public class Change
    {
        private ChangeType _type;
        private string _oldname;
        private string _oldparentid;
        private bool _processed;

        public ChangeType Type
        {
            get { return _type; }
        }

        public string OldName
        {
            get { return _oldname; }
        }

        public string OldParentId
        {
            get { return _oldparentid; }
        }

        public bool Processed
        {
            get { return _processed; }
            set { _processed = value; }
        }

        /// <summary>
        /// True for the changes to the tree, which the server side must follow.
        /// </summary>
        public bool IsStructural
        {
            get
            {
                return _type == ChangeType.Create || _type == ChangeType.Move || _type == ChangeType.Delete
                    || _type == ChangeType.Rename || _type == ChangeType.Duplicate;
            }
        }

        public Change(ChangeType type, string oldName, string oldParentId)
        {
            _type = type;
            _oldname = oldName;
            _oldparentid = oldParentId;
        }

        public override bool Equals(object obj)
        {
            Change other = obj as Change;
            return other != null && other._type == _type && other._oldname == _oldname && other._oldparentid == _oldparentid;
        }

        public override int GetHashCode()
        {
            return _type.GetHashCode() ^ (_oldname ?? string.Empty).GetHashCode() ^ (_oldparentid ?? string.Empty).GetHashCode();
        }
    }
}
