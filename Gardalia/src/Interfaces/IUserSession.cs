/*
 * Declares the contract for a per-user session. It gathers configuration, synchronisation,
 * download, coordination, filesystem, metadata and UI handlers behind one object, together with
 * account, version and idle-state properties. It also exposes the dialog, notification, conflict
 * and logging operations that callers invoke on the session. A delegate type for file updates is
 * declared beside it.
 */
using Gardalia.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Callbacks of this shape take a file id and path, a ChangeType and FileType, and two flags,
    /// downSync and forceUpdate; no member of IUserSession refers to it.
    /// </summary>
    public delegate void TransmitUpdateDelegate(string fileid, string path, ChangeType updateType, FileType fileType, bool downSync, bool forceUpdate);

    public interface IUserSession
    {
        /// <summary>
        /// Gets the configs associated with this user session
        /// </summary>
        IConfiguration Config { get; }

        ISynchronisationHandler SynchronisationHandler { get; }
        IDownloadHandler DownloadHandler { get; }
        ICoordinator Coordinator { get; }
        FilesystemBase FileSystem { get; }
        IFilesystemTools FilesystemTools { get; }
        IMetaDataHandler MetadataHandler { get; }
        UIHandlerBase UIHandler { get; }

        string ScanCurrentFolderPath { get; set; }
        long ClientVersion { get; }
        long LatestVersion { get; }
        MachineIdleState IdleState { get; set; }
        bool IsPresyncing { get; }
        bool IntegrityRequired { get; }
        bool UpdateAvailable { get; }
        Account Account { get; }
        bool HasConflicts { get; }

        event Action<MachineIdleState> OnMachineIdleStateChanged;
        void IntegrityCheckDelegate(bool val);
        void SetFolderWatchers(bool val);
        void ShowControlPanel(string args);

        void LogEvent(object sender, string evt);
        void Stop();

        void SetAccount(Account account, AccountSettings settings, ThumbnailData data);
        void ShowStatus();
        void ShowManageBackups();
        void ShowShareDialog(List<GardaliaFileData> fileList);
        void ShowSendLogDialog();
        void LogEvent2(string evt);
        void LogEvent3(string evt);
        void LogEvent4(string evt);
        void NotifyBackedUpFoldersChanged();
        void RebuldChangeStackFinished();

        void ShowNotification(string msg, ToolTipIcon tipIcon);
        void ShowNotification(string msg, ToolTipIcon tipIcon, Action<bool> onclick);
        void ShowAddCommentDialog(GardaliaFileData fileData);
        void ShowViewCommentsDialog(GardaliaFileData fileData);

        /// <summary>
        /// A conflict arrives as a client and a server ConflictFile, each paired with its own name
        /// suggestion, plus a ConflictType and an array of client-side changes.
        /// </summary>
        void AddConflict(ConflictFile clientFile, string clientnamesuggestion, ConflictFile serverFile, string servernamesuggestion, ConflictType type, Change[] clientChanges);
        void HandleUpdateMessage(object message);
        void RebuildChangeStack(bool forceRebuild);
        Dictionary<string, int> LoadPriority();
        void AuthenticationFailed(int MessageCode, Account acc);
        void RestartIntegrity();

        string GetResourceString(string resourceName, string defaultValue);

        ComputerDetails GetComputerDetails();

        void OpenWebPortal();
        void OpenWebPortalSettings();

        /// <summary>
        /// Returns LogDetails and also hands a path string back through the out parameter, so one
        /// call yields both.
        /// </summary>
        LogDetails PrepareLogsForUpload(IFileProgress sender, string subject, string contactName, string contactEmail, string message, out string path);

        bool RetrieveNasSettings(out int clientLimit, out int nasLimit, out int clientCount, out int nasCount);

        void AbortBackupAtPath(string path);
    }
}
