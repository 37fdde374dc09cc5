/*
 * Short-backed backup states; NotSet is zero and so the default value.
 */
namespace Gardalia.Objects
{
    public enum BackupStatus : short
    {
        NotSet = 0,
        Unknown = 1,
        Excluded = 2,
        BackedUp = 3,
        BackingUp = 4,
        BackupPending = 5,
        NotBackedUp = 6
    };
}
