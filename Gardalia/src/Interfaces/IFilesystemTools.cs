namespace Gardalia.Interfaces
{
    /// <summary>
    /// Tools for logging and Explorer access from Core
    /// </summary>
    public interface IFilesystemTools
    {
        /// <summary>
        /// NotifyCbFs is a per-call flag passed with each notification.
        /// </summary>
        void NotifyFileAdded(string path, bool isFolder,bool NotifyCbFs);
        void NotifyFileRemoved(string path, bool isFolder,bool NotifyCbFs);
        /// <summary>
        /// Takes both old and new paths so the move is reported as one notification, not as a
        /// remove followed by an add.
        /// </summary>
        void NotifyFileMoved(string oldpath, string newpath, bool isfolder,bool NotifyCbFs);
        void NotifyFileChanged(string path, bool isfolder,bool NotifyCbFs);
    }
}
