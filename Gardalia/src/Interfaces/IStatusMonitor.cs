/*
 * Contract for the status window. Its delegate-typed events pull data such as queue contents, scan
 * details and transfer positions from subscribers, while the EventHandler events push user
 * commands such as pause, defer and cancel outward. ISynchronisationHandler.AssignStatusEvents and
 * RemoveStatusEvents take an IStatusMonitor to wire these up. Handle, InvokeRequired, Invoke,
 * Closing and Closed mirror members of the same names on a Windows Forms window.
 */
using System;
using Gardalia.Interfaces;
using Gardalia.Win32;

namespace Gardalia.Interfaces
{
    public interface IStatusMonitor
    {
        #region Properties

        bool SyncOnline { get; set; }
        bool LanTransferOnline { get; set; }
        bool DownloadsOnline { get; set; }
        bool UploadsOnline { get; set; }
        bool BackupUploadsOnline { get; set; }

        bool DownloadsPaused { get; set; }
        bool UploadsPaused { get; set; }
        bool BackupUploadsPaused { get; set; }
        bool LanTransfersPaused { get; set; }

        string Title { get; set; }
        IntPtr Handle { get; }
        bool InvokeRequired { get; }

        #endregion

        #region Events

        /// <summary>
        /// These events return values, and with several subscribers only the last handler's return
        /// and out values reach the window.
        /// </summary>
        event GetGeneralSyncState OnGetGeneralSyncState;
        event GetLastOperationsDelegate OnGetLastBriefcaseOperations;
        event GetLastOperationsDelegate OnGetLastBackupOperations;
        event GetTopTransferObjectsDelegate OnGetTopUploadObjects;
        event GetTopTransferObjectsDelegate OnGetTopDownloadObjects;
        event GetTopTransferObjectsDelegate OnGetTopBackupUploadObjects;
        event GetTopTransferObjectsDelegate OnGetTopLanDownloads;
        event GetScanDetailsDelegate OnGetScanDetails;
        event GetQueueSizeDelegate OnGetBackupHashQueueSize;

        event EventHandler OnPauseUploads;
        event EventHandler OnPauseBackupUploads;
        event EventHandler OnPauseDownloads;
        event EventHandler OnPauseLanTransfers;
        event EventHandler OnDeferBackupUpload;
        event EventHandler OnCancelBackupUpload;
        event EventHandler OnDeferBriefcaseUpload;
        event EventHandler OnCancelBriefcaseUpload;
        event EventHandler OnDeferBriefcaseDownload;
        event EventHandler OnCancelBriefcaseDownload;

        event EventHandler Closed;
        /// <summary>
        /// Closing uses CancelEventHandler, so a subscriber can cancel the close.
        /// </summary>
        event System.ComponentModel.CancelEventHandler Closing;
        event EventHandler OnPerformScan;


        event GetTransferQueuePosition OnGetBriefcaseDownloadPosition;
        event GetTransferQueuePosition OnGetBriefcaseUploadPosition;
        event GetTransferQueuePosition OnGetBackupUploadPosition;

        #endregion

        /// <summary>
        /// Current transfers come with an item count, except SetP2PUpload, which takes only the
        /// transfer.
        /// </summary>
        void SetCurrentDownload(IDataTransferObject download, int itemcount);
        void SetCurrentUpload(IDataTransferObject upload, int itemcount);

        /// <summary>
        /// Each queue addition reports the transfer together with an index.
        /// </summary>
        void ItemAddedToBackupUploadQueue(IDataTransferObject transfer, int index);
        void ItemAddedToBriefcaseUploadQueue(IDataTransferObject transfer, int index);
        void ItemAddedToBriefcaseDownloadQueue(IDataTransferObject transfer, int index);

        void SetCurrentBackupUpload(IDataTransferObject upload, int itemcount);
        void SetLargeHashingFile(string filename, bool backup);
        void SetSmallHashingFile(string filename, bool backup);
        /// <summary>
        /// Reports a percent together with current and total sizes; the backup flag separates
        /// backup hashing from other hashing.
        /// </summary>
        void SetLargeHashingProgress(string filename, int percent, long currentsize, long totalsize, bool backup);
        void SetSmallHashingProgress(string filename, int percent, long currentsize, long totalsize, bool backup);
        void SetP2PDownload(IDataTransferObject download, int itemcount);
        void SetP2PUpload(IDataTransferObject upload);

        void ShowWindow(int num);
        object Invoke(Delegate method);
        object Invoke(Delegate method, params object[] args);
        void Close();
    }
}
