/*
 * Progress and retry callbacks handed to ISynchronisationHandler.StartPreSync while a presync
 * runs.
 */
namespace Gardalia.Interfaces
{
    public interface IPreSyncPanel
    {
        void SetTotal(int total);
        void CompleteItem(int remaining);
        void UpdatePosition(int processed);
        void Finished();
        bool RetryFailure();
    }
}
