/*
 * Short-backed reasons for a disabled account, numbered from 1, so zero is unnamed.
 */
namespace Gardalia.Objects
{
    public enum DisabledAccountStatus : short
    {
        ContactGardalia = 1,
        IllegalFiles = 2
    };
}
