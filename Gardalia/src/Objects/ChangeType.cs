/*
 * Short-backed change kinds numbered 1 to 8, so zero matches no named kind.
 */
namespace Gardalia.Objects
{
    public enum ChangeType : short
    {
        Create = 1,
        Move = 2,
        Delete = 3,
        Rename = 4,
        Contents = 5,
        Update = 6,
        Duplicate = 7,
        Upload = 8
    };
}
