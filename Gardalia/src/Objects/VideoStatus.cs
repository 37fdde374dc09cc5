/*
 * Short-backed video states; NotQueued is -1, so the zero default is Pending.
 */
namespace Gardalia.Objects
{
    public enum VideoStatus : short
    {
        NotQueued = -1,
        Pending = 0,
        Converting = 1,
        Converted = 2,
        DRMError = 3,
        Requeued = 4,
        CantConvert = 5
    }
}
