/*
 * Short-backed viewer kinds with a single value of 1, so zero is unnamed.
 */
namespace Gardalia.Objects
{
    public enum ViewerType : short
    {
        Scribd = 1
    }
}
