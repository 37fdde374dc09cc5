using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Implemented by StatusDisplayWindow as a formality to
    /// allow SynchronisationHandler to reflect progress from
    /// SynchronisationJobHandler and the IWorker thread.
    /// </summary>
    public interface IStatusDisplay
    {
        /// <summary>
        /// Item counts are set per direction before current-item text and percentages.
        /// </summary>
        void SetNumberOfSyncItems(int items);
        void SetNumberOfDownloadItems(int items);
        void SetNumberOfUploadItems(int items);
        void SetCurrentSyncItem(string text, SyncDirection direction);
        /// <summary>
        /// There are two slots for each direction, numbered 1 and 2, each with its own text and
        /// percent.
        /// </summary>
        void SetCurrentDownloadItem1(string text);
        void SetCurrentUploadItem1(string text);
        void SetCurrentDownloadItem2(string text);
        void SetCurrentUploadItem2(string text);
        /// <summary>
        /// Percentages are ints.
        /// </summary>
        void SetCurrentUploadPercent1(int percent);
        void SetCurrentDownloadPercent1(int percent);
        void SetCurrentUploadPercent2(int percent);
        void SetCurrentDownloadPercent2(int percent);
    }
}
