using System.Collections;

namespace Gardalia.Objects
{
	/// <summary>
	/// Provide the storage mechanism for storage set changes
	/// </summary>
	/// <remarks>
	/// This is used to provide an update to the local server of the items that have changed since last sync
	/// </remarks>
	public class BackupSetChanges
	{

        #region Properties

        public System.Collections.ArrayList Added
		{
			get { return _added; }
		}

		public System.Collections.ArrayList Removed
		{
			get { return _removed; }
		}

        public System.Collections.Hashtable Moved
		{
			get { return _moved; }
		}

        public System.Collections.ArrayList Changed
		{
			get { return _changed; }
		}

        #endregion

        #region Private Variables

        private System.Collections.ArrayList _added;
		private System.Collections.ArrayList _removed;
        /// <summary>
        /// Moved is created at declaration, so both constructors leave it as an empty table rather
        /// than null.
        /// </summary>
        private System.Collections.Hashtable _moved = new System.Collections.Hashtable();
        private System.Collections.ArrayList _changed;

        #endregion

        #region Constructors

        public BackupSetChanges()
		{
			_added = new System.Collections.ArrayList();
			_removed = new System.Collections.ArrayList() ;
			_changed = new System.Collections.ArrayList();
		}

        /// <summary>
        /// The given lists are kept by reference, not copied, so later changes by the caller show
        /// through; null arguments make the matching property return null.
        /// </summary>
        public BackupSetChanges(System.Collections.ArrayList added, System.Collections.ArrayList removed, System.Collections.ArrayList changed)
        {
			_added = added;
            _removed = removed;
            _changed = changed;
		}

        #endregion
    }
}
