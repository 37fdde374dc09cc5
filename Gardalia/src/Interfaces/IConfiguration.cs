using System;
using System.Collections;
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Implementing this interface as well as Csf.Unknwn.Component
    /// allows the configuration to be written to and loaded from
    /// the Registry automatically.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Get/Set if folder watchers are enabled, requires a restart at the moment to take effect
        /// </summary>
        bool ShowTeamFolders { get; set; }
        /// <summary>
        /// Also exposed on IBackupSetProxy, so both places read or write the same setting.
        /// </summary>
        bool FolderWatchersEnabled { get; set; }

        /// <summary>
        /// This and the account flags below are plain get/set values with no side effects declared
        /// here.
        /// </summary>
        bool EncryptTransfers { get; set; }
        int BrandID { get; set; }
        string BaseDomain { get; set; }
        string SupportEmail { get; set; }

        /// <summary>
        /// The Allow flags sit beside matching Enable flags for briefcase and backup, so the two
        /// are kept as separate values.
        /// </summary>
        bool AllowBriefcase { get; set; }
        bool AllowBackup { get; set; }
        bool AllowSharing { get; set; }

        bool EnableBackup { get; set; }
        bool EnableBriefcase { get; set; }

        /// <summary>
        /// Does the user have an account?
        /// </summary>
        bool HasLDrive { get; }
        /// <summary>
        /// Settable, unlike HasLDrive above, which is read-only.
        /// </summary>
        int AccountId { get; set; }
        AccountType AccountType { get; set; }

        /// <summary>
        /// Read-write flag for peer-to-peer transfer, alongside IStatusMonitor's LAN transfer
        /// state.
        /// </summary>
        bool EnableP2P { get; set; }

        /// <summary>
        /// Is the configuration instance valid?
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Specifies the sync interval.
        /// </summary>
        int SyncInterval { get; }

        /// <summary>
        /// Specifies the Backup position sending interval
        /// </summary>
        int BackupPositionInterval { get; }

        /// <summary>
        /// Specifies when the last sync is done from.
        /// </summary>
        byte[] SyncStart { get; set; }

        /// <summary>
        /// Specifies when the last completed download was
        /// done from.
        /// </summary>
        byte[] DownloadStart { get; set; }

        /// <summary>
        /// Gets the password.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Gets the username.
        /// </summary>
        string Username { get; }

        /// <summary>
        /// Get or set the drive letter.
        /// </summary>
        string DriveLetter { get; set; }

        /// <summary>
        /// Get or set the number of FS threads
        /// </summary>
        int FSThreads { get; set; }

        /// <summary>
        /// Get or set the cache folder location.
        /// </summary>
        string CacheFolder { get; set; }

        /// <summary>
        /// Set the development mode to true or false.
        /// </summary>
        bool IsDevelopment { get; set; }

        /// <summary>
        /// Get or set the cache name.
        /// </summary>
        string CacheName { get; set; }

        /// <summary>
        /// Get or set the client ident.
        /// </summary>
        string ClientIdent { get; set; }

        /// <summary>
        /// Get or set the LDDESK priority.
        /// </summary>
        string Priority { get; set; }  

        /// <summary>
        /// Get/Set the first name.
        /// </summary>
        string FirstName { get; set; }

        /// <summary>
        /// Get/Set the last name.
        /// </summary>
        string LastName { get; set; }

        /// <summary>
        /// Get the last sync time.
        /// </summary>
        byte[] LastDownSync { get; }

        /// <summary>
        /// Gets/Sets last share sync time
        /// </summary>
        byte[] LastDownSyncShares { get; set; }

        /// <summary>
        /// Get the last download time.
        /// </summary>
        byte[] LastDownload { get; }

        /// <summary>
        /// Gets a value that determines if the application
        /// </summary>
        bool DidShutdownCorrectly { get; }

        /// <summary>
        /// Shares of the cloud
        /// </summary>
        /// <returns></returns>
        Hashtable PackageSettings();

        /// <summary>
        /// Gets/Sets a value that determines if all asynchronous LDD i/o should be
        /// throttled to a specific transfer speed.  A value of zero means
        /// no limit is imposed.  This value is in bytes.
        /// </summary>
        long ThrottleBytesUp { get; set; }
        /// <summary>
        /// Counterpart of ThrottleBytesUp for downloads, in bytes, where zero means no limit.
        /// </summary>
        long ThrottleBytesDown { get; set; }

        /// <summary>
        /// Read-write flag; ResolveSyncConflict and ResolveDataConflict further down hold the
        /// resolution type per conflict kind.
        /// </summary>
        bool AutoResolve { get; set; }
        /// <summary>
        /// Stores the sync time, and DeleteLastSyncTime clears it. The sync times are held as byte
        /// arrays, not DateTime values.
        /// </summary>
        void CommitSyncTime();
        void DeleteLastSyncTime();
        void CommitDownloadTime();
        /// <summary>
        /// Pairs with SetShutdownValue. DidShutdownCorrectly reads the result.
        /// </summary>
        void SetStartupValue();
        void SetShutdownValue();
        bool DisableTransfer { set; get; }
        bool AutoDownload { get; set; }
        /// <summary>
        /// Held as a byte array like the other sync markers. SetFinishedPreSync and
        /// DeletePreSyncTime below act on it.
        /// </summary>
        byte[] PreSyncTime { get; set; }

        void SetFinishedPreSync();
        void DeletePreSyncTime();
        FileOpenOptions OpenOnlineFilePreference { get; set; }
        /// <summary>
        /// Byte array marker set by SetFinishedIntegritySync.
        /// </summary>
        byte[] IntegritySyncTime { get; set; }

        void SetFinishedIntegritySync();

        /// <summary>
        /// Online and local exclusion lists are separate, and backup exclusions are held apart
        /// again in BackupExcludedExtensions.
        /// </summary>
        string[] OnlineExcludedExts { get; set; }
        string[] LocalExcludedExts { get; set; }
        bool StoreLocally { get; set; }
        /// <summary>
        /// Lower and upper size limits are longs, held separately for online and local storage.
        /// </summary>
        long OnlineLowerLimit { get; set; }
        long OnlineUpperLimit { get; set; }
        long LocalLowerLimit { get; set; }
        long LocalUpperLimit { get; set; }
        bool ShowHashing { get; set; }
        bool FirstRun { get; set; }
        bool ClearUpload { get; set; }
        /// <summary>
        /// Connection counts for each direction. UseMultipleConnections is the flag beside them.
        /// </summary>
        int DownloadConnections { get; set; }
        int UploadConnections { get; set; }
        bool UseMultipleConnections { get; set; }

        /// <summary>
        /// Read-only. IdleBackupScanDelay and BusyBackupScanDelay below are separate values.
        /// </summary>
        int BackupScanDelay { get; }

        /// <summary>
        /// The Increase and Reset methods return the resulting interval as an int.
        /// </summary>
        int IncreaseShareInterval();
        int ResetShareInterval();

        int IncreaseDownloadInterval();
        int ResetDownloadInterval();

        int IncreaseUploadInterval();
        int ResetUploadInterval();

        /// <summary>
        /// Sync is the only interval that also has a Decrease method.
        /// </summary>
        int IncreaseSyncInterval();
        int DecreaseSyncInterval();
        int ResetSyncInterval();

        /// <summary>
        /// Read-only checks of which .NET Framework versions are installed.
        /// </summary>
        bool IsNet2Installed { get; }
        bool IsNet3Installed { get; }
        bool IsNet35Installed { get; }
        bool IsNet4Installed { get; }

        /// <summary>
        /// Checks for stored settings under the given username without loading a configuration.
        /// </summary>
        bool UserKeyExists(string username);

        void CreateVistaShortcut(string path, string productName);

        void FlushCache();

        string ComputerIdentifier { get; }
        string TransferServerAddress { get; }
        int TransferServerPort { get; }
        string ServerAddress { get; }
        int ServerPort { get; }

        ProxyType ProxyType { get; set; }
        string ProxyUsername { get; set; }
        string ProxyPassword { get; set; }
        string ProxyAddress { get; set; }
        int ProxyPort { get; set; }

        /// <summary>
        /// Use DirtyFileScanLastIndexExists to tell a stored zero apart from no stored value.
        /// </summary>
        int DirtyFileScanLastIndex { get; set; }
        bool DirtyFileScanLastIndexExists { get; }

        // 1.1.1

        bool ShowBackupOverlays { get; set; }
        /// <summary>
        /// Nullable, so there may be no scheduled scan time.
        /// </summary>
        DateTime? ScheduledBackupScanTime { get; set; }
        string[] BackupExcludedExtensions { get; set; }

        /// <summary>
        /// Read-only; this interface gives no setter.
        /// </summary>
        bool VSSDisabled { get; }

        int ClientLimit { get; set; }
        int NasLimit { get; set; }

        /// <summary>
        /// Each Idle value has a Busy counterpart. Keep the pairs together when adding a new delay.
        /// </summary>
        int IdleWait { get; }
        int IdleCheck { get; }
        int IdleRebuildDelay { get; }
        int BusyRebuildDelay { get; }
        int IdleBackupScanDelay { get; }
        int BusyBackupScanDelay { get; }
        int IdleHashDelay { get; }
        int BusyHashDelay { get; }
        bool DelayHashWhenEmpty { get; }
        int IdleCommsDelay { get; }
        int BusyCommsDelay { get; }
        int IdleTransferDelay { get; }
        int BusyTransferDelay { get; }
        int StartupScanDelay { get; }

        /// <summary>
        /// All delay settings are also offered as a single string.
        /// </summary>
        string DelayTimes { get; }

        string ExePath { get; }

        // 1.2.x

        long BackupScanPeriod { get; set; }
        /// <summary>
        /// BackupScanStart and BackupScanEnd together with BackupScanFiltering mirror
        /// BackupStartTime, BackupEndTime and BackupScanFiltering on IBackupSetProxy.
        /// </summary>
        DateTime BackupScanStart { get; set; }
        DateTime BackupScanEnd { get; set; }
        bool BackupScanFiltering { get; set; }
        /// <summary>
        /// Nullable, so no full scan may have been recorded yet.
        /// </summary>
        DateTime? LastFullScan { get; set; }

        ConflictResolutionType ResolveSyncConflict { get; set; }
        ConflictResolutionType ResolveDataConflict { get; set; }

        // 1.3.x

        bool TransferTimeFiltering { get; set; }
        /// <summary>
        /// The time window used when TransferTimeFiltering is on.
        /// ISynchronisationHandler.UpdateRunningQueues brings queues online based on time filters.
        /// </summary>
        DateTime TransferFilterStart { get; set; }
        DateTime TransferFilterEnd { get; set; }

        // 1.3.2

        int LogBuffersize { get; set; }
    }
}
