/*
 * Wraps one backup set together with the user session that owns it. Commits hand the set to the
 * session's metadata handler in one of three ways: blocking, without throwing, or on a new thread
 * that reports through a callback. The schedule and filter properties read and write the session
 * configuration directly, so their changes are seen by anything else using that configuration.
 * FolderWatchersEnabled is read from the configuration but written through
 * session.SetFolderWatchers.
 */
using Gardalia.Interfaces;
using System;

namespace Gardalia.Objects
{
    public class BackupSetProxy : IBackupSetProxy
    {
        private IUserSession _session = null;
        private IBackupSet _backupSet = null;

        public BackupSetProxy(IBackupSet backupSet, IUserSession session)
        {
            _backupSet = backupSet;
            _session = session;
        }

        public IBackupSet BackupSet
        {
            get
            {
                return _backupSet;
            }
        }

        /// <summary>
        /// Blocks the caller until the metadata handler returns, and any exception from it
        /// propagates to the caller.
        /// </summary>
        public void Commit()
        {
            _session.MetadataHandler.CommitBackupSet(_backupSet);
        }

        public void Commit(IFileProgress progressDlg)
        {
            _session.MetadataHandler.CommitBackupSet(_backupSet, progressDlg);
        }

        /// <summary>
        /// Any exception from the commit, of any type, is swallowed and reported as false, so the
        /// caller loses its details.
        /// </summary>
        public bool CommitNoThrow()
        {
            try
            {
                Commit();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Hands the progress dialog and callback to the thread, so each call commits with its own.
        /// </summary>
        public void CommitAsync(IFileProgress progressDlg, BackupSetCommitCallback callback)
        {
            // Starts a new foreground thread on every call.
            System.Threading.Thread thread = new System.Threading.Thread(() => CommitInBackground(progressDlg, callback));
            thread.Start();
        }

		/// <summary>
		/// Runs on the thread started by CommitAsync, so the callback also runs on that thread and
		/// not on the caller's. Success maps to AllSucceeded and any exception maps to SomeFailed,
		/// so AllFailed and BackupsExist are never reported from here. A null callback is allowed
		/// and simply skips the report.
		/// </summary>
		private void CommitInBackground(IFileProgress progressDlg, BackupSetCommitCallback callback)
		{
            try
            {
                Commit(progressDlg);
                if (callback != null)
                {
                    callback(BackupResult.AllSucceeded);
                }
            }
            catch (Exception)
            {
                if (callback != null)
                {
                    callback(BackupResult.SomeFailed);
                }
            }
		}


        public bool ShowBackupOverlays
        {
            get
            {
                return _session.Config.ShowBackupOverlays;
            }
            set
            {
                _session.Config.ShowBackupOverlays = value;
            }
        }
      
        public long BackupScanPeriod
        {
            get
            {
                return _session.Config.BackupScanPeriod;
            }
            set
            {
                _session.Config.BackupScanPeriod = value;
            }
        }
      
        public string[] BackupExcludedExtensions
        {
            get
            {
                return _session.Config.BackupExcludedExtensions;
            }
            set
            {
                _session.Config.BackupExcludedExtensions = value;
            }
        }

        public bool FolderWatchersEnabled
        {
            get 
            {
                return _session.Config.FolderWatchersEnabled;
            }
            set 
            {
                _session.SetFolderWatchers(value);
            }
        }

        public bool BackupScanFiltering
        {
            get
            {
                return _session.Config.BackupScanFiltering;
            }
            set
            {
                _session.Config.BackupScanFiltering = value;
            }
        }
        
        public DateTime BackupStartTime
        {
            get
            {
                return _session.Config.BackupScanStart;
            }
            set
            {
                _session.Config.BackupScanStart = value;
            }
        }
        
        public DateTime BackupEndTime
        {
            get
            {
                return _session.Config.BackupScanEnd;
            }
            set
            {
                _session.Config.BackupScanEnd = value;
            }
        }
    }
}
