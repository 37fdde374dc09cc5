using System;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Represents an interface to the backup set.
    /// </summary>
    public delegate void BackupSetCommitCallback(
        BackupResult backupResult);

    /// <summary>
    /// Wraps an in-memory backup set whose edits only reach storage through one of the Commit
    /// methods.
    /// </summary>
    public interface IBackupSetProxy
    {
        /// <summary>
        /// Exposes the in-memory BackupSet data
        /// </summary>
        IBackupSet BackupSet { get; }

        /// <summary>
        /// Committs the current cached backup set
        /// to the database.  Blocks.  You can
        /// use the IFileProgress to interrupt it.
        /// </summary>
        void Commit();
        /// <summary>
        /// Same as Commit(), but progress and interruption are reported through the given
        /// IFileProgress.
        /// </summary>
        void Commit(IFileProgress progressDlg);

        /// <summary>
        /// Same as Commit(), but returns false if
        /// there was an error.
        /// </summary>
        /// <returns></returns>
        bool CommitNoThrow();
        /// <summary>
        /// Non-blocking form of Commit. The outcome is delivered as a BackupResult through the
        /// callback, not as a return value or an exception.
        /// </summary>
        void CommitAsync(IFileProgress progressDlg, BackupSetCommitCallback callback);

        /// <summary>
        /// Get or set whether or not overlays are shown on backup roots
        /// and their children.
        /// </summary>
        bool ShowBackupOverlays
        {
            // Mirrors IConfiguration.ShowBackupOverlays.
            get; set;
        }

        /// <summary>
        /// Gets or sets the minimum delay between backup scans
        /// </summary>
        long BackupScanPeriod { get; set; }

        /// <summary>
        /// Gets or sets the array of excluded extensions
        /// for backup.
        /// </summary>
        string[] BackupExcludedExtensions { get; set; }

        /// <summary>
        /// Gets or sets whether or not filesystem watchers are used
        /// for backup scanning.  You would toggle this property
        /// during events such as UPS being activated.  For example
        /// if we're only running on battery power, let's not
        /// create filesystem watchers.
        /// </summary>
        bool FolderWatchersEnabled { get; set; }

        /// <summary>
        /// Gets or sets whether or not backup filtering is enabled.
        /// </summary>
        bool BackupScanFiltering { get; set; }

        /// <summary>
        /// Gets or sets the backup filter start time
        /// </summary>
        DateTime BackupStartTime { get; set; }

        /// <summary>
        /// Gets or sets the backup filter end time
        /// </summary>
        DateTime BackupEndTime { get; set; }
    }
}
