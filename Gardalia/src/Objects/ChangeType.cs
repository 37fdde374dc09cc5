namespace Gardalia.Objects
{
    /// <summary>
    /// Starts at 1, so 0 is not a valid change.
    /// </summary>
    public enum ChangeType : short
    {
        Create = (short)1,
        Move = (short)2,
        Delete = (short)3,
        Rename = (short)4,
        Contents = (short)5,
        Update = (short)6,
        Duplicate = (short)7,
        Upload = (short)8
    };
}
