using System.Collections.Generic;
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Defines an object that implements the business logic
    /// read/write synchronisation of the local IMetaDataHandler.
    /// </summary>
    public interface ISynchronisationHandler : IRunnable
    {
        /// <summary>
        /// Drives sync, queues and sharing for the local IMetaDataHandler, and can be run.
        /// </summary>
        void HashSet(GardaliaFileData fileData);
        void QueueForDownload(GardaliaFileData fileData);
        /// <summary>
        /// Returns whether the item was queued to go next, and hands back the transfer object.
        /// </summary>
        bool QueueForDownloadNext(GardaliaFileData fileData, out IDataTransferObject download);
        bool QueueForUploadNext(GardaliaFileData fileData, out IDataTransferObject upload);
        void QueueLogObject(LogDetails log, string logpath);

        /// <summary>
        /// Places an item into the current sync stack
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="type"></param>
        void AddEntryToStack(GardaliaFileData fileData, ChangeType type);

        /// <summary>
        /// Each Pause method returns a bool result.
        /// </summary>
        bool PauseP2PQueue();
        bool PauseBackupUploadQueue();
        bool PauseUploadQueue();
        bool PauseDownloadQueue();
        /// <summary>
        /// Takes an explicit pause flag, unlike the transfer queue Pause methods.
        /// </summary>
        bool PauseBackupCommsQueue(bool pause);
        bool PauseCommsQueue(bool pause);
        void FlushBackupCommsQueue();
        void AbortHash(string id, string path);
        /// <summary>
        /// fromFilesystem tells the handler whether the abort came from a filesystem change.
        /// </summary>
        void AbortUploadByPath(string path, bool fromFilesystem);
        void AbortTransfer(string id, string path, bool fromFilesystem);
        void AbortUpload(string id, bool fromFilesystem);
        /// <summary>
        /// remove also chooses whether the download is taken out of the queue.
        /// </summary>
        void AbortDownload(string id, bool remove, bool fromFilesystem);
        /// <summary>
        /// Takes the file size with the metadata to decide whether to download.
        /// </summary>
        bool ShouldDownloadFile(GardaliaFileData fileData, long size);

        /// <summary>
        /// Read-write flags. The properties below are read-only.
        /// </summary>
        bool MaintenanceMode { get; set; }
        bool ItemsToDownSync { get; set; }

        bool ItemsToUpSync { get; }
        int DownloadQueueSize { get; }
        bool DownloadsOnline { get; }
        int UploadQueueSize { get; }
        bool UploadsOnline { get; }
        int BackupUploadQueueSize { get; }
        bool BackupUploadsOnline { get; }
        bool CommsQueueOnline { get; }
        bool BackupCommsQueueOnline { get; }
        IDataTransferObject CurrentDownload { get; }
        IDataTransferObject CurrentUpload { get; }
        IDataTransferObject CurrentBackupUpload { get; }
        SyncState SyncStatus { get; }

        /// <summary>
        /// RePrioritize and UpdateBandwidth take no arguments.
        /// </summary>
        void RePrioritize();
        void UpdateBandwidth();
        /// <summary>
        /// PauseTransfers and ResumeTransfers come as a pair.
        /// </summary>
        void PauseTransfers();
        void ResumeTransfers();

        /// <summary>
        /// Moves requeued items away from the live working queue
        /// </summary>
        /// <returns></returns>
        object[] MoveRequeuedItems();

        /// <summary>
        /// Adds requeued items back into the live queue
        /// </summary>
        /// <param name="items"></param>
        void AddRequeuedItems(object[] items);

        /// <summary>
        /// Starts an integrity check and performs it to completion
        /// </summary>
        /// <param name="closeOnExit"></param>
        /// <returns></returns>
        bool RunIntegrityCheck(bool closeOnExit);

        /// <summary>
        /// Gets the address book of the current user
        /// </summary>
        /// <returns></returns>
        List<AddressBookEntry> GetAddressBook();

        /// <summary>
        /// Gets a definition of the file if shared
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        ShareDetails[] GetExistingShareInfo(SharedFile[] files);

        /// <summary>
        /// Returns the share and its accounts through out parameters. The bool tells whether they
        /// are valid.
        /// </summary>
        bool GetBusinessShareDetails(GardaliaFileData fileData, out ShareDetails share, out List<Account> shareAccounts);

        /// <summary>
        /// Removes a share from a file
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        bool RemoveShare(GardaliaFileData[] files);

        /// <summary>
        /// Shares files to a user
        /// </summary>
        /// <param name="files"></param>
        /// <param name="type"></param>
        /// <param name="addresses"></param>
        /// <param name="personalmessage"></param>
        /// <param name="storeAddresses"></param>
        /// <returns></returns>
        SharedFile[] ShareFile(GardaliaFileData[] files, ShareType type, string[] addresses, string personalmessage, bool storeAddresses);

        /// <summary>
        /// Handlers to receive events from the user interface
        /// </summary>
        /// <param name="statusMonitor"></param>
        void AssignStatusEvents(IStatusMonitor statusMonitor);

        /// <summary>
        /// Handlers to reject events from the user interface
        /// </summary>
        /// <param name="statusMonitor"></param>
        void RemoveStatusEvents(IStatusMonitor statusMonitor);

        /// <summary>
        /// Resolves a set of conflicts
        /// </summary>
        /// <param name="conflicts"></param>
        void ResolveConflicts(List<Conflict> conflicts);

        /// <summary>
        /// Updates P2P with latest IP addresses
        /// </summary>
        void UpdateP2P();

        /// <summary>
        /// Stores a list of excluded peers
        /// </summary>
        /// <param name="peers"></param>
        void SetExcludedPeers(List<string> peers);

        /// <summary>
        /// Gets the current list of lan peers
        /// </summary>
        /// <returns></returns>
        PeerInfo[] GetPeerList();

        /// <summary>
        /// Gets a list of accounts linked to this account
        /// </summary>
        /// <returns></returns>
        LinkedAccount[] GetLinkedAccounts();

        /// <summary>
        /// Starts a presync for integrity
        /// </summary>
        /// <param name="presyncpanel"></param>
        void StartPreSync(IPreSyncPanel presyncpanel);

        /// <summary>
        /// Deals with the full scan done event
        /// </summary>
        void FullBackupScanComplete();

        /// <summary>
        /// Creates a share on a Business folder
        /// </summary>
        /// <param name="toShare"></param>
        /// <param name="sharename"></param>
        /// <param name="sharetype"></param>
        /// <param name="users"></param>
        /// <returns></returns>
        ShareDetails CreateBusinessShare(GardaliaFileData toShare, string sharename, ShareType sharetype, List<AddressBookEntry> users);

        /// <summary>
        /// Performs a down sync request of the specified directory and its files
        /// </summary>
        /// <param name="fileid"></param>
        /// <returns></returns>
        bool DownSyncTree(string fileid);

        /// <summary>
        /// Forcefully brings all queues online
        /// </summary>
        void ForceQueuesOnline();

        /// <summary>
        /// Brings queues online based on time filters
        /// </summary>
        void UpdateRunningQueues();

        /// <summary>
        /// Retrieves comments for a file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        FileComment[] RetrieveFileComments(GardaliaFileData file);

        /// <summary>
        /// Adds a file comment to a file
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        bool AddFileComment(GardaliaFileData fileData, string comment);

        /// <summary>
        /// Removes a comment from a file
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="commentId"></param>
        /// <returns></returns>
        bool RemoveFileComment(GardaliaFileData fileData, int commentId);

        /// <summary>
        /// Queues a new snapshot for upload after a brief period
        /// </summary>
        void QueueNewSnapshot();

        /// <summary>
        /// Sends the NAS count and reports success.
        /// </summary>
        bool UpdateClientNasCount(int nasCount);

        /// <summary>
        /// Retrieves account settings and device info
        /// </summary>
        /// <param name="accountSettings"></param>
        /// <param name="deviceCount"></param>
        /// <returns></returns>
        bool RetrieveAccountSettings(out AccountSettings accountSettings, out DeviceCount deviceCount);
    }
}
