/*
 * Delegate type for handlers that receive a newly added backup root.
 */
using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    public delegate void BackupRootAddedDelegate(IBackupRoot newBackupRoot);
}
