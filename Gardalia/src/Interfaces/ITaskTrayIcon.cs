/*
 * Tray icon contract that shows current transfers, notifications and system messages, raises
 * OnShowStatus and pulls overall sync state through OnGetGeneralSyncState.
 */
using System;

namespace Gardalia.Interfaces
{
    public interface ITaskTrayIcon : IRunnable
    {
        void SetCurrentUpload(IDataTransferObject obj);
        void SetCurrentDownload(IDataTransferObject obj);
        void SetCurrentBackupUpload(IDataTransferObject obj);
        void ShowNotification(string msg, System.Windows.Forms.ToolTipIcon tipIcon);
        /// <summary>
        /// This overload also takes an Action&lt;bool&gt; callback.
        /// </summary>
        void ShowNotification(string msg, System.Windows.Forms.ToolTipIcon tipIcon, Action<bool> onclick);
        void SetSystemMessage(string msg, string link);

        event Action<bool> OnShowStatus;
        event GetGeneralSyncState OnGetGeneralSyncState;
    }
}
