/*
 * Contract for the component that keeps local file metadata, backup roots and filesystem items.
 * Most methods work on GardaliaFileData, with overloads that take an id or a path instead, and
 * helpers such as GetParentId, GetFileIdFromPath and GetRelativePath convert between these forms.
 * Backup roots change one at a time through AddBackedUpFolder and RemoveBackedUpFolder, or in bulk
 * through CommitBackupSet and ApplyBackupSetChanges. The handler also supplies the integrity
 * checker, folder scanner and enumeration context that other code works through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Implementers must also satisfy ILogName and IRunnable, so every handler exposes a LogName.
    /// </summary>
    public interface IMetaDataHandler : ILogName, IRunnable
    {
        string RootId { get; }
        string ExclusionExtension { get; }
        string BasePath { get; }
        bool MapPathCreated { get; set; }
        IBackupSet BackupSet { get; }

        string[] GetExcludedPeers();
        void WriteExcludedPeerList(string[] peers);
        ICollection ReadBackupRoots();
        bool CheckAndRepairInternals();
        GardaliaFileData GetBackupRootFromPath(string path);
        /// <summary>
        /// Returns an IBackupSetProxy, which wraps an IBackupSet with commit methods and backup
        /// settings such as scan period and excluded extensions.
        /// </summary>
        IBackupSetProxy CreateBackupSetProxy();

        /// <summary>
        /// Add a folder to the backup set metadata and the root index.
        /// </summary>
        /// <param name="backup"></param>
        IBackupRoot AddBackedUpFolder(GardaliaFileData backup);

        /// <summary>
        /// Remove a folder from the backup set metadata and the root index.
        /// </summary>
        /// <param name="dataPath"></param>
        IBackupRoot RemoveBackedUpFolder(string dataPath);

        void ClearBackupRoots();
        void LoadBackupMetadata();
        void CommitBackupSet(IBackupSet newBackupSet);
        void CommitBackupSet(IBackupSet newBackupSet, IFileProgress progressDlg);
        /// <summary>
        /// Takes the BackupSetChanges type that IBackupSet.DiffFrom returns, so the difference
        /// between two sets can be applied here with progress shown through IFileProgress.
        /// </summary>
        void ApplyBackupSetChanges(BackupSetChanges changes, IFileProgress progressDlg);
        void MoveFileItem(GardaliaFileData fileData, GardaliaFileData newParent, string newName);
        void SetDownloadState(string fileid, bool downloading, bool online, long dataid);
        void SetDownloadState(GardaliaFileData fileData, bool downloading, bool online, long dataid);
        /// <summary>
        /// The resync flag exists only on this overload; the one below takes just the file data.
        /// </summary>
        long GetFileSize(GardaliaFileData fileData, bool resync);
        long GetFileSize(GardaliaFileData fileData);
        void SetFileLength(GardaliaFileData fileData, long length);
        string CreatePathToObject(string path);
        GardaliaFileData CreateNewFileMetadata(string relPath, FileType type);
        GardaliaFileData CreateNewFileMetadata(GardaliaFileData fileData);
        /// <summary>
        /// The two-argument overload below omits the notify flag.
        /// </summary>
        void DeleteFileMetaData(string id, bool deleteitem, bool notify);
        void DeleteFileMetaData(string id, bool deleteitem);
        /// <summary>
        /// The four LogChange overloads accept either a path or GardaliaFileData, optionally with
        /// the item's old name and old parent id.
        /// </summary>
        void LogChange(string path, ChangeType type, string oldname, string oldparentid);
        void LogChange(string path, ChangeType type);
        void LogChange(GardaliaFileData fileData, ChangeType type);
        void LogChange(GardaliaFileData fileData, ChangeType type, string oldname, string oldparentid);
        void AbortRebuildThread();
        void RebuildChangeStack(bool justRebuild);
        /// <summary>
        /// UpdateFileId accepts either the old id or the loaded file data, together with the new
        /// id.
        /// </summary>
        void UpdateFileId(string oldid, string newid);
        void UpdateFileId(GardaliaFileData currentData, string newid);
        void UpdateMapEntry(string id, string parentid, string name, string path);
        void SwitchFileLocations(string fileid1, string fileid2);
        void MovePhysicalItem(string oldPath, string newPath);
        void CreateNewFilesystemObject(Gardalia.Objects.File file, bool downloading);
        bool FileExistsUnderParentId(string parentid, string name);
        GardaliaFileData GetMetadataByParentIdAndName(string parentid, string name);
        bool HaveChildrenChanged(GardaliaFileData fileData);
        bool HasMetaData(string path);
        bool IsDirectoryEmpty(string path);
        bool PhysicalItemExists(string path);
        bool PhysicalItemExists(GardaliaFileData fileData);
        void StoreHash(string id, string hash, uint crc, long filesize, DateTime modifiedDate);
        GardaliaFileData[] GetChildItems(GardaliaFileData fileData);
        void ShowFileAsLive(GardaliaFileData fileData);
        void ShowFileAsOnline(GardaliaFileData fileData);
        void ShowFileAsChanged(GardaliaFileData fileData);
        byte[] GetThumbnail(GardaliaFileData fileData);
        void SaveFileData(GardaliaFileData fileData);
        GardaliaFileData GetFileDataByPath(string path);
        GardaliaFileData LoadFileData(string id);
        GardaliaFileData LoadFromDisk(string id);
        /// <summary>
        /// Each OpenFile overload takes create and write flags; the last one accepts both file data
        /// and an explicit path.
        /// </summary>
        Stream OpenFile(string path, bool create, bool write);
        Stream OpenFile(GardaliaFileData fileData, bool create, bool write);
        Stream OpenFile(GardaliaFileData fileData, bool create, bool write, string path);

        void SaveFileDataReal(GardaliaFileData fileData);
        /// <summary>
        /// Three parallel arrays that mirror the parameters of MoveFileItem, so entry i of each
        /// array describes one move.
        /// </summary>
        void MoveMultipleFiles(GardaliaFileData[] files, GardaliaFileData[] newParents, string[] newNames);
        string GetParentId(string path);
        string GetParentIdFromFullPath(string path);
        string GetFileIdFromPath(string path);
        bool ShouldTransfer(GardaliaFileData fileData);
        /// <summary>
        /// Declared as an argument-free pair with LeaveLockedSection below.
        /// </summary>
        void EnterLockedSection();
        void LeaveLockedSection();
        string GetBackupRootId(string path);
        List<string> GetIDList();
        string GetRelativePath(string path);
        string GetUserPath(string path);
        void PopulatePaths(GardaliaFileData fileData);
        void DumpDirtyIds(List<string> ids);
        string RemoveMetaExtension(string metaPath);
        /// <summary>
        /// Reports both totals through out parameters instead of a return value.
        /// </summary>
        void GetBackupSize(out long totalSize, out long remainingSize);
        string RetrieveSettingValue(string setting);
        void UpdateSetting(string setting, string value);
        void SetTeamFolderPermissions(List<TeamFolderMapping> mappings, bool fromPresync);
        bool IsPathReadonly(string path);
        bool IsPathReadonly(string path, bool returnForRoot);
        bool IsPathRetainedTeamFolder(string path);
        bool HasAcessToFolder(string path);
        TeamFolderPermissions GetPermissionForRootId(string rootid);
        int GetTeamFolderCount();
        string GetIconPathForDesktopIni(string path);
        void RecreateRequiredSnapshots();
        bool CheckBackupFileDetails(GardaliaFileData fileData);
        bool CheckBackupFileExists(GardaliaFileData fileData);
        bool GetBackupFileDetails(GardaliaFileData fileData, out long size, out DateTime LastWriteTime);
        /// <summary>
        /// Returns a bool alongside three unsigned byte counts given through out parameters.
        /// </summary>
        bool GetDiskFreeSpace(out ulong freeBytes, out ulong totalBytes, out ulong totalFree);
        bool CheckPathLength(string relativePath, bool isFolder);
        Stream CreateItemOnDrive(GardaliaFileData fileData, bool isTemporary);
        void CreateDataItem(string id, string path, FileType type);
        /// <summary>
        /// Every attribute and time is nullable, so a call can carry values for only some of them.
        /// </summary>
        void SetFileAttributes(GardaliaFileData fileData, bool? Hidden, bool? ReadOnly, bool? Temporary, DateTime? CreationTime, DateTime? LastAccess, DateTime? LastWrite);
        /// <summary>
        /// Returns the IEnumerationContext cursor for entries under a relative path that match a
        /// mask.
        /// </summary>
        IEnumerationContext GetEnumerationContext(string relativePath, string mask);
        void GetFileTimes(GardaliaFileData fileData, out DateTime CreationTime, out DateTime LastAccessTime, out DateTime LastWriteTime);
        void DeleteFilesystemItem(GardaliaFileData fileData);
        void MoveFilesystemItem(GardaliaFileData fileData, string NewName);
        /// <summary>
        /// Returns an IIntegrityCheckHandler, chosen by whether the check is for backup.
        /// </summary>
        IIntegrityCheckHandler GetIntegrityHandler(bool isBackup);

        bool InternalBackupExclusionCheck(GardaliaFileData fileData);
        /// <summary>
        /// isTemporary is nullable, unlike isFolder, and checkClientExclusions is a separate
        /// switch.
        /// </summary>
        bool BackupExclusionCheck(string fullDataPath, bool isFolder, bool? isTemporary, bool checkClientExclusions);
        
        void DeleteBackupFileOrFolder(string path, ScanContext context);
        FolderScanBase GetFolderScanner(ScanContext context, IUserSession userSession, bool recurseSubFolders);
        bool HasChildren(GardaliaFileData fileData);
        void SetServerConfig(string fileContents);
        /// <summary>
        /// Returns a bool and hands the PartialUploadRule back through an out parameter.
        /// </summary>
        bool ShouldAttemptPartialUpload(GardaliaFileData _filedata, out PartialUploadRule rule);
        void SetBriefcaseRootId(string rootid);
    }

}
