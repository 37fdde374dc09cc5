/*
 * Converts between item ids and paths in both directions.
 */
namespace Gardalia.Interfaces
{
    public interface IFileMapping
    {
        string PathFromId(string id);
        string IdFromPath(string path);
    }
}
