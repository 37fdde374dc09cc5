/*
 * Describes a backup root through its path, hidden flag and metadata, with exclusions loaded from
 * or saved to a given file.
 */
namespace Gardalia.Objects
{
    public interface IBackupRoot
    {
        string Path { get; }
        bool Hidden { get; set; }

        GardaliaFileData MetaData { get; }

        void LoadExclusions(string exclusionsFile);
        void SaveExclusions(string exclusionsFile);
    }
}
