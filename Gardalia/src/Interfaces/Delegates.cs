/*
 * Delegate types for pulling status and file details from other components; most hand data back
 * through return values or out parameters, so whoever handles an event of these types supplies the
 * data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Backup Root has been removed from the index
    /// </summary>
    /// <param name="removedBackupRoot">Removed backup root</param>
    public delegate void BackupRootRemovedDelegate(Gardalia.Objects.IBackupRoot removedBackupRoot);

    public delegate string GetString<T>(params T[] args);
    public delegate SyncState GetGeneralSyncState();
    /// <summary>
    /// Returns operation strings and also reports a SyncState and a queue count through out
    /// parameters.
    /// </summary>
    public delegate string[] GetLastOperationsDelegate(out SyncState state, out int queuecount);
    public delegate int GetQueueSizeDelegate();
    public delegate List<IDataTransferObject> GetTopTransferObjectsDelegate(int count, out int total);
    /// <summary>
    /// Both scan times are nullable, so either can be absent.
    /// </summary>
    public delegate bool GetScanDetailsDelegate(out string rootpath, out DateTime? LastScan, out DateTime? NextScan, out string currentfolder);
    public delegate void GetTransferQueuePosition(out long currentposition, out long totalsize);
    public delegate IEnumerable<Gardalia.Objects.FileId> GetChildItemsDelegate(string fileid);
    public delegate Gardalia.Objects.File GetFileDetailsDelegate(string fileid);
}
