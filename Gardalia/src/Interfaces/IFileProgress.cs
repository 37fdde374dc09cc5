/*
 * Progress sink: set a filename, report progress by count or percent, then close.
 */
namespace Gardalia.Interfaces
{
    public interface IFileProgress
    {
        void SetFilename(string name);
        void SetProgress(int current, int total);
        void SetProgress(double percent);
        void CloseForm();
    }
}
