using System.Collections;
using System.Collections.Generic;
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Represents an in-memory set of BackupRoot items.
    /// A BackupRoot can be registered as a folder eligible for
    /// automatic (and hopefully on-demand) backup to Gardalia.
    /// </summary>
    public interface IBackupSet
    {
        /// <summary>
        /// Collection of backup roots, Metadata.
        /// </summary>
        ICollection BackupRoots { get; }

        /// <summary>
        /// Collection of filtered backup roots, Path.
        /// </summary>
        ICollection BackupRootPaths { get; }

        /// <summary>
        /// Fires when a root is added to the index
        /// </summary>
        event BackupRootAddedDelegate OnBackupRootAdded;

        /// <summary>
        /// Fires when a root is removed from the index.
        /// The BackupRoot object is not fully disposed until
        /// all UIs have completed iterating the list.
        /// </summary>
        event BackupRootRemovedDelegate OnBackupRootRemoved;

        /// <summary>
        /// Tests membership by path string.
        /// </summary>
        bool Contains(string path);
        /// <summary>
        /// Registers a path as a root. The bool result reports whether it was added, and hidden is
        /// stored with the root.
        /// </summary>
        bool AddBackupRoot(string path, bool hidden);
        /// <summary>
        /// Overload without the hidden flag. The two-argument form below takes it explicitly, and
        /// both return a string.
        /// </summary>
        string IncludePathForBackup(string path);

        /// <summary>
        /// Include the path in the backup, with hidden state
        /// </summary>
        /// <param name="path"></param>
        /// <param name="hidden"></param>
        /// <returns></returns>
        string IncludePathForBackup(string path, bool hidden);

        /// <summary>
        /// Exclude the path from the backup
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        string ExcludePathForBackup(string path);

        /// <summary>
        /// Check to see if the path is included for backup.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        bool IsIncludedForBackup(string path);

        /// <summary>
        /// Check to see if the path is included for backup
        /// </summary>
        /// <param name="path"></param>
        /// <param name="checkExclusions"></param>
        /// <returns></returns>
        bool IsIncludedForBackup(string path, bool checkExclusions);
        /// <summary>
        /// Reports the watch state for a single path.
        /// </summary>
        BackupWatchStatus GetWatchStatus(string path);

        /// <summary>
        /// Compares this set with another and returns the differences as a BackupSetChanges value,
        /// which IMetaDataHandler.ApplyBackupSetChanges accepts.
        /// </summary>
        BackupSetChanges DiffFrom(IBackupSet other);

        /// <summary>
        /// Tests a path against the network devices already chosen for backup.
        /// </summary>
        bool IsNetworkDeviceAlreadySelected(string path);
    }
}
