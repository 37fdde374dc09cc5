/*
 * Short-backed video quality levels numbered 1 to 3, so zero is unnamed.
 */
namespace Gardalia.Objects
{
    public enum VideoQuality : short
    {
        FLVHigh = 1,
        FLVLow = 2,
        Iphone = 3,
    }
}
