/*
 * Cursor over the entries that IMetaDataHandler.GetEnumerationContext returns for a relative path
 * and mask; the properties carry each entry's name, attributes, times, length and
 * GardaliaFileData.
 */
using System;
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Provides a contract for enumerating
    /// </summary>
    public interface IEnumerationContext
    {
        string FileName { get; }
        uint Attributes { get; }
        DateTime CreationTime { get; }
        DateTime LastAccessTime { get; }
        DateTime LastWriteTime { get; }
        long Length { get; }
        bool HasFiles { get; }
        bool ForceExists { get; }
        GardaliaFileData FileData { get; }
        bool MoveNext();
        void Close();
    }
}
