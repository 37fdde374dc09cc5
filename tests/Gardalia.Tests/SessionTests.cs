/*
 * Checks three session-facing classes against Moq mocks. BackupSetProxy commits its set through
 * the session's MetadataHandler, turns exceptions into false or SomeFailed, and keeps its settings
 * in the session's Config. UIHandlerBase forwards status, tray and pre-sync calls to whatever
 * monitor, tray icon and panel are set, and copes when none is. ScanContext picks its sleep time
 * from the session's IdleState and waits on an IPathLock.
 */
using System;
using System.Threading.Tasks;
using Gardalia.Interfaces;
using Gardalia.Objects;
using Gardalia.Objects.Threading;
using Moq;
using Xunit;

namespace Gardalia.Tests
{
    public class SessionTests
    {
        /// <summary>
        /// Moq mocks are loose by default: members not set up return default values instead of
        /// throwing.
        /// </summary>
        private readonly Mock<IMetaDataHandler> _metadata = new Mock<IMetaDataHandler>();
        private readonly Mock<IConfiguration> _config = new Mock<IConfiguration>();
        private readonly Mock<IUserSession> _session = new Mock<IUserSession>();
        private readonly IBackupSet _set = Mock.Of<IBackupSet>();

        public SessionTests()
        {
            // This runs for every test, since xUnit builds a new instance per test. Every proxy or
            // context built on _session therefore reaches these two mocks.
            _session.Setup(s => s.MetadataHandler).Returns(_metadata.Object);
            _session.Setup(s => s.Config).Returns(_config.Object);
        }

        [Fact]
        public async Task BackupSetProxyCommitsThroughTheSession()
        {
            // Commit with and without progress must each reach the matching CommitBackupSet
            // overload exactly once.
            var proxy = new BackupSetProxy(_set, _session.Object);
            var progress = Mock.Of<IFileProgress>();
            proxy.Commit();
            proxy.Commit(progress);
            _metadata.Verify(m => m.CommitBackupSet(_set), Times.Once);
            _metadata.Verify(m => m.CommitBackupSet(_set, progress), Times.Once);
            Assert.True(proxy.CommitNoThrow());

            // CommitAsync reports through a callback, so a TaskCompletionSource makes its result
            // awaitable: AllSucceeded when the commit returns.
            var result = new TaskCompletionSource<BackupResult>();
            proxy.CommitAsync(progress, r => result.SetResult(r));
            Assert.Equal(BackupResult.AllSucceeded, await result.Task);

            // With both overloads throwing, CommitNoThrow returns false instead of throwing, and
            // CommitAsync reports SomeFailed.
            _metadata.Setup(m => m.CommitBackupSet(_set)).Throws(new InvalidOperationException());
            _metadata.Setup(m => m.CommitBackupSet(_set, progress)).Throws(new InvalidOperationException());
            Assert.False(proxy.CommitNoThrow());
            result = new TaskCompletionSource<BackupResult>();
            proxy.CommitAsync(progress, r => result.SetResult(r));
            Assert.Equal(BackupResult.SomeFailed, await result.Task);
        }

        [Fact]
        public void BackupSetProxySettingsUseTheSessionConfig()
        {
            var proxy = new BackupSetProxy(_set, _session.Object);
            // SetupAllProperties makes the config mock keep what is written, so values set through
            // the proxy can be read back from it.
            _config.SetupAllProperties();
            var start = new DateTime(2024, 1, 1, 8, 0, 0);
            proxy.ShowBackupOverlays = true;
            proxy.BackupScanPeriod = 60;
            proxy.BackupExcludedExtensions = new[] { "tmp" };
            proxy.BackupScanFiltering = true;
            proxy.BackupStartTime = start;
            proxy.BackupEndTime = start.AddHours(1);
            Assert.True(_config.Object.ShowBackupOverlays && proxy.ShowBackupOverlays);
            Assert.Equal(60, _config.Object.BackupScanPeriod);
            Assert.Equal(new[] { "tmp" }, _config.Object.BackupExcludedExtensions);
            Assert.True(_config.Object.BackupScanFiltering);
            // The proxy's BackupStartTime lands in the config's BackupScanStart.
            Assert.Equal(start, _config.Object.BackupScanStart);
            Assert.Equal(start.AddHours(1), proxy.BackupEndTime);

            // The setter calls the session's SetFolderWatchers(true), yet the getter still reads
            // false here.
            proxy.FolderWatchersEnabled = true;
            _session.Verify(s => s.SetFolderWatchers(true));
            Assert.False(proxy.FolderWatchersEnabled);
        }

        /// <summary>
        /// The integrity members are stubbed out so that only UIHandlerBase's own forwarding is
        /// exercised.
        /// </summary>
        private class UIHandler : UIHandlerBase
        {
            public override void Integrity_SetProgress(int percent) { }
            public override void Integrity_SetStatus(string status) { }
            public override void Integrity_SetUnknownProgress(bool enable) { }
            public override void Integrity_ShowDialog(bool continuing) { }
            public override void Integrity_CloseDialog() { }
            public override void Integrity_ShowConnectionError() { }
            public override void Integrity_ShowError() { }
            public override void Integrity_ShowResults(bool alldone, bool closeOnExit) { }
            public override bool Integrity_ErrorShown { get { return false; } }
            public override bool Integrity_Retry { get { return false; } }
            public override WaitObject Integrity_WaitEvent { get { return null; } }
        }

        [Fact]
        public void UIHandlerForwardsToWhateverIsSet()
        {
            var handler = new UIHandler();
            var transfer = Mock.Of<IDataTransferObject>();
            // With no monitor, tray or panel set, these calls must not throw, and
            // Status_DownloadsOnline reads false even though it was set.
            handler.Status_DownloadsOnline = true;
            Assert.False(handler.Status_DownloadsOnline);
            handler.SetCurrentDownload(transfer, 1);
            handler.SetHashingFile(SizeHandler.Small, "/a/b.txt", false);
            handler.PresyncPanel_SetTotal(3);

            var status = new Mock<IStatusMonitor>();
            status.SetupAllProperties();
            var tray = new Mock<ITaskTrayIcon>();
            // Once a monitor is set, status properties go through it both ways. UploadsPaused set
            // on the handler shows on the monitor, and SyncOnline set on the monitor shows on the
            // handler.
            handler.Status_SetStatusMonitor(status.Object);
            handler.TaskTray_SetTaskTray(tray.Object);
            handler.Status_UploadsPaused = true;
            Assert.True(status.Object.UploadsPaused);
            status.Object.SyncOnline = true;
            Assert.True(handler.Status_SyncOnline);

            // Each of these calls reaches the tray with the transfer alone, and the monitor with
            // both the transfer and its number.
            handler.SetCurrentDownload(transfer, 1);
            handler.SetCurrentUpload(transfer, 2);
            handler.SetCurrentBackupUpload(transfer, 3);
            tray.Verify(t => t.SetCurrentDownload(transfer));
            tray.Verify(t => t.SetCurrentUpload(transfer));
            tray.Verify(t => t.SetCurrentBackupUpload(transfer));
            status.Verify(s => s.SetCurrentDownload(transfer, 1));
            status.Verify(s => s.SetCurrentUpload(transfer, 2));
            status.Verify(s => s.SetCurrentBackupUpload(transfer, 3));

            // Hashing calls are routed by SizeHandler to the small or large monitor method and
            // carry only the file name, so '/a/large.iso' arrives as 'large.iso'.
            handler.SetHashingFile(SizeHandler.Small, "/a/small.txt", true);
            handler.SetHashingFile(SizeHandler.Large, "/a/large.iso", false);
            handler.SetHashProgress(SizeHandler.Small, "/a/small.txt", 50, 1, 2, true);
            handler.SetHashProgress(SizeHandler.Large, "/a/large.iso", 10, 3, 30, false);
            status.Verify(s => s.SetSmallHashingFile("small.txt", true));
            status.Verify(s => s.SetLargeHashingFile("large.iso", false));
            status.Verify(s => s.SetSmallHashingProgress("small.txt", 50, 1, 2, true));
            status.Verify(s => s.SetLargeHashingProgress("large.iso", 10, 3, 30, false));

            // Clearing the monitor waits for a status call in progress.
            bool clearedDuringCall = true;
            // The callback runs inside the monitor call and clears the monitor from another
            // thread. Wait(200) times out while SetP2PUpload is still running, so
            // clearedDuringCall becomes false.
            status.Setup(s => s.SetP2PUpload(transfer)).Callback(() => clearedDuringCall = Task.Run(() => handler.Status_SetStatusMonitor(null)).Wait(200));
            handler.SetP2PUpload(transfer);
            Assert.False(clearedDuringCall);

            var panel = new Mock<IPreSyncPanel>();
            // Once a panel is set, SetTotal, UpdateProgress, CompleteItem and Finished reach it as
            // SetTotal, UpdatePosition, CompleteItem and Finished. The SetTotal(4) made after
            // Finished never does.
            handler.PresyncPanel_SetPanel(panel.Object);
            handler.PresyncPanel_SetTotal(3);
            handler.PresyncPanel_UpdateProgress(1);
            handler.PresyncPanel_CompleteItem(2);
            handler.PresyncPanel_Finished();
            handler.PresyncPanel_SetTotal(4);
            panel.Verify(p => p.SetTotal(3));
            panel.Verify(p => p.UpdatePosition(1));
            panel.Verify(p => p.CompleteItem(2));
            panel.Verify(p => p.Finished());
            panel.Verify(p => p.SetTotal(4), Times.Never);
        }

        [Fact]
        public void ScanContextSleepsByTheSessionIdleState()
        {
            var pathLock = new Mock<IPathLock>();
            // The lock is mocked to return true for any timeout. Yield is expected to wait on it
            // for ThreadSleep milliseconds and pass that true back.
            pathLock.Setup(l => l.WaitUntilInterrupted(It.IsAny<int>())).Returns(true);
            // The context is given two sleep times, 10 and 500: a Busy session gives 500 and an
            // Idle one gives 10. IdleState is read on each access, since changing the mock after
            // construction changes ThreadSleep.
            var context = new ScanContext(pathLock.Object, _session.Object, 10, 500);
            _session.Setup(s => s.IdleState).Returns(MachineIdleState.Busy);
            Assert.Equal(500, context.ThreadSleep);
            Assert.True(context.Yield());
            pathLock.Verify(l => l.WaitUntilInterrupted(500));

            _session.Setup(s => s.IdleState).Returns(MachineIdleState.Idle);
            Assert.Equal(10, context.ThreadSleep);
            // Without a session, the shorter time, 10, applies.
            Assert.Equal(10, new ScanContext(pathLock.Object, null, 10, 500).ThreadSleep);
        }
    }
}
