/*
 * Short-backed sync states; InSync is zero and so the default value.
 */
namespace Gardalia.Objects
{
    public enum SyncState : short
    {
        InSync = 0,
        DownSync = 1,
        UpSync = 2,
        Both = 3,
        Offline = 4,
        OfflinePending = 5,
        None = 6
    };
}
