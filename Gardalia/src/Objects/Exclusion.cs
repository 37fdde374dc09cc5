/*
 * Defines the backup exclusion match kinds and the compression types as enums.
 */
using System;

namespace Gardalia.Objects
{
    public enum BackupExclusionType
    {
        StartsWith,
        EndsWith,
        Contains,
        Regex
    }

    [Flags]
    public enum CompressionType {
        None,
        LZ4
    }
}
