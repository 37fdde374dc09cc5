/*
 * Short-backed upload kinds, Full as 1 and Delta as 2, so zero is unnamed.
 */
namespace Gardalia.Objects
{
    public enum UploadType : short
    {
        Full = 1,
        Delta = 2,
    }
}
