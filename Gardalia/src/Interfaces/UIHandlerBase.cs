/*
 * Base for UI handlers that passes engine status to whichever status monitor, task tray icon and
 * pre-sync panel are attached, each of which may be null. Status and transfer calls share one
 * lock, so swapping the monitor or tray icon cannot interleave with a forward already in progress.
 * Pre-sync panel calls take no lock. With no monitor attached, every Status_ getter returns false
 * and every setter and monitor forward is silently dropped. Subclasses supply the integrity-check
 * dialog members, which no code in this class calls.
 */
using Gardalia.Objects;
using Gardalia.Objects.Threading;

namespace Gardalia.Interfaces
{
	public abstract class UIHandlerBase
	{
		/// <summary>
		/// The single lock for _status and _taskTrayIcon, created in the base constructor so it is
		/// never null by the time subclass code runs.
		/// </summary>
		protected object _statusLock;
		protected IStatusMonitor _status = null;
		/// <summary>
		/// Not guarded by _statusLock; PresyncPanel_Finished sets it back to null after notifying
		/// the panel.
		/// </summary>
		protected IPreSyncPanel _presyncpanel = null;
		protected ITaskTrayIcon _taskTrayIcon = null;

		public abstract void Integrity_SetProgress(int percent);
		public abstract void Integrity_SetStatus(string status);
		public abstract void Integrity_SetUnknownProgress(bool enable);
		public abstract void Integrity_ShowDialog(bool continuing);
		public abstract void Integrity_CloseDialog();
		public abstract void Integrity_ShowConnectionError();
		public abstract void Integrity_ShowError();
		public abstract void Integrity_ShowResults(bool alldone, bool closeOnExit);

		public abstract bool Integrity_ErrorShown { get; }
		public abstract bool Integrity_Retry { get; }
		public abstract WaitObject Integrity_WaitEvent { get; }

		/// <summary>
		/// Protected, so only subclasses construct it. The lock exists before any subclass
		/// constructor body uses it.
		/// </summary>
		protected UIHandlerBase() 
		{
			_statusLock = new object();
		}


		/// <summary>
		/// Set under the lock, so a status call in progress finishes with the monitor it checked.
		/// </summary>
		public virtual void Status_SetStatusMonitor(IStatusMonitor statusMonitor)
		{
			lock (_statusLock)
			{
				_status = statusMonitor;
			}
		}

		public virtual void TaskTray_SetTaskTray(ITaskTrayIcon taskTrayIcon)
		{
			lock (_statusLock)
			{
				_taskTrayIcon = taskTrayIcon;
			}
		}

		public virtual bool Status_LanTransferOnline
		{
			get
			{
				// The value is copied under the lock and returned after release, so the null check
				// and the property read see the same monitor. The other Status_ properties follow
				// the same pattern.
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.LanTransferOnline);
				}
				return result;
			}
			// With no monitor attached the value is discarded. A monitor attached later does not
			// receive it, so callers must set it again.
			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.LanTransferOnline = value;
				}
			}
		}

		public virtual bool Status_DownloadsOnline
		{
			get
			{
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.DownloadsOnline);
				}
				return result;
			}
			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.DownloadsOnline = value;
				}
			}
		}

		public virtual bool Status_DownloadsPaused
		{
			get
			{
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.DownloadsPaused);
				}
				return result;
			}
			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.DownloadsPaused = value;
				}
			}
		}

		public virtual bool Status_UploadsOnline
		{
			get
			{
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.UploadsOnline);
				}
				return result;
			}

			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.UploadsOnline = value;
				}
			}
		}

		public virtual bool Status_UploadsPaused
		{
			get
			{
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.UploadsPaused);
				}
				return result;
			}
			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.UploadsPaused = value;
				}
			}
		}

		public virtual bool Status_BackupUploadsOnline
		{
			get
			{
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.BackupUploadsOnline);
				}
				return result;
			}

			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.BackupUploadsOnline = value;
				}
			}
		}

		public virtual bool Status_BackupUploadsPaused
		{
			get
			{
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.BackupUploadsPaused);
				}
				return result;
			}
			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.BackupUploadsPaused = value;
				}
			}
		}
		public virtual bool Status_SyncOnline
		{
			get
			{
				bool result;
				lock (_statusLock)
				{
					result = (_status != null && _status.SyncOnline);
				}
				return result;
			}
			set
			{
				lock (_statusLock)
				{
					if (_status != null)
						_status.SyncOnline = value;
				}
			}
		}

		/// <summary>
		/// The tray icon receives only the transfer, while the monitor also receives the item
		/// count. Both calls run while the lock is held, so a slow monitor delays every other
		/// status call.
		/// </summary>
		public virtual void SetCurrentDownload(IDataTransferObject obj, int itemcount)
		{
			lock (_statusLock)
			{
				if (_taskTrayIcon != null)
					_taskTrayIcon.SetCurrentDownload(obj);
				if (_status != null)
					_status.SetCurrentDownload(obj, itemcount);
			}
		}

		public virtual void SetCurrentUpload(IDataTransferObject obj, int itemcount)
		{
			lock (_statusLock)
			{
				if (_taskTrayIcon != null)
					_taskTrayIcon.SetCurrentUpload(obj);
				if (_status != null)
					_status.SetCurrentUpload(obj, itemcount);
			}
		}

		public virtual void SetCurrentBackupUpload(IDataTransferObject obj, int itemcount)
		{
			lock (_statusLock)
			{
				if (_taskTrayIcon != null)
					_taskTrayIcon.SetCurrentBackupUpload(obj);
				if (_status != null)
					_status.SetCurrentBackupUpload(obj, itemcount);
			}
		}

		/// <summary>
		/// SetP2PUpload and SetP2PDownload reach only the status monitor and never the tray icon.
		/// </summary>
		public virtual void SetP2PUpload(IDataTransferObject obj)
		{
			lock (_statusLock)
			{
				if (_status != null)
					_status.SetP2PUpload(obj);
			}
		}

		public virtual void SetP2PDownload(IDataTransferObject obj, int itemcount)
		{
			lock (_statusLock)
			{
				if (_status != null)
					_status.SetP2PDownload(obj, itemcount);
			}
		}

		/// <summary>
		/// Only the file-name part of the path is passed on, e.g. C:\docs\a.txt becomes a.txt.
		/// SizeHandler.Small selects the small-file call, and any other value, Large included,
		/// selects the large one.
		/// </summary>
		public virtual void SetHashingFile(SizeHandler size, string path, bool backup)
		{
			lock (_statusLock)
			{
				if (_status == null)
					return;

				if (size == SizeHandler.Small)
				{
					_status.SetSmallHashingFile(System.IO.Path.GetFileName(path), backup);
				}
				else
				{
					_status.SetLargeHashingFile(System.IO.Path.GetFileName(path), backup);
				}
			}
		}

		/// <summary>
		/// Uses the same small or large split as SetHashingFile. Percent, position and total size
		/// pass through unchecked.
		/// </summary>
		public virtual void SetHashProgress(SizeHandler size, string filepath, int percent, long currentposition, long totalsize, bool backup)
		{
			lock (_statusLock)
			{
				if (_status == null)
					return;

				if (size == SizeHandler.Small)
				{
					_status.SetSmallHashingProgress(System.IO.Path.GetFileName(filepath), percent, currentposition, totalsize, backup);
				}
				else
				{
					_status.SetLargeHashingProgress(System.IO.Path.GetFileName(filepath), percent, currentposition, totalsize, backup);
				}
			}
		}

		/// <summary>
		/// Takes no lock, so the panel should be set before the pre-sync calls that use it begin.
		/// </summary>
		public virtual void PresyncPanel_SetPanel(IPreSyncPanel panel)
		{
			_presyncpanel = panel;
		}

		public virtual void PresyncPanel_CompleteItem(int itemcount)
		{
			if (_presyncpanel != null)
				_presyncpanel.CompleteItem(itemcount);
		}

		public virtual void PresyncPanel_UpdateProgress(int processed)
		{
			if (_presyncpanel != null)
				_presyncpanel.UpdatePosition(processed);
		}

		public virtual void PresyncPanel_SetTotal(int total)
		{
			if (_presyncpanel != null)
				_presyncpanel.SetTotal(total);
		}

		/// <summary>
		/// The panel is cleared after it is notified, so later CompleteItem, UpdateProgress and
		/// SetTotal calls do nothing until a new panel is set.
		/// </summary>
		public virtual void PresyncPanel_Finished()
		{
			if (_presyncpanel != null)
				_presyncpanel.Finished();
			_presyncpanel = null;
		}
	}
}
