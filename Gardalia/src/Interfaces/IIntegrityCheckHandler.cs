using System;
using System.Collections.Generic;
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// This class will check to make sure all files on the
    /// filesystem points to an actual file on the server,
    /// removing fragmented files as it goes.
    /// 
    /// It also ensures nothing exists on the server
    /// that does not exist on the filesystem.
    /// </summary>
    public interface IIntegrityCheckHandler
    {
        /// <summary>
        /// Progress is reported as an int. OnSetUnknownProgress switches to indeterminate progress.
        /// </summary>
        event Action<int> OnUpdateProgress;
        event Action<string> OnUpdateStatus;
        event Action<string> OnLogEvent;
        event Action<bool> OnSetUnknownProgress;
        /// <summary>
        /// The handler gets file details, child lists and resource strings only through these
        /// events, so a caller must subscribe before starting a check.
        /// </summary>
        event GetFileDetailsDelegate OnGetFileDetails;
        event TransmitUpdateDelegate OnTransmitUpdate;
        event GetChildItemsDelegate OnGetChildItems;
        event GetString<string> OnGetResourceString;

        /// <summary>
        /// Results of the check. Lost files are listed separately from applied fixes.
        /// </summary>
        List<IntegrityFix> Fixes { get; }
        List<string> LostFiles { get; }
        /// <summary>
        /// Initialised and Aborted report the handler's state.
        /// </summary>
        bool Initialised { get; }
        bool Aborted { get; }

        void StartIntegrityCheck();

        void Abort();

        /// <summary>
        /// Receives the server file count before the ids are added one by one.
        /// </summary>
        void PrepareServerItems(int filecount);
        void AddFileId(FileId file);
        /// <summary>
        /// Overload that also records upload state and the owning root id.
        /// </summary>
        void AddFileId(FileId file, bool uploaded, string rootid);
        void PerformIntegrityCheck();
        void SetTeamFolderPermissions(List<TeamFolderMapping> mappings);

        List<long> GetUploadedDataIds();
        /// <summary>
        /// Takes data ids and returns the affected file metadata paired with each id.
        /// </summary>
        List<KeyValuePair<GardaliaFileData, long>> SetInvalidDataIds(List<long> dataids);
    }

}
