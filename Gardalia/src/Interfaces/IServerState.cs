namespace Gardalia.Interfaces
{
    /// <summary>
    /// Checks the client against separate minimum versions for Windows and Mac.
    /// </summary>
    public interface IServerState
    {
        /// <summary>
        /// Validates the current supported version.
        /// </summary>
        /// <param name="minimumWindowsVersion"></param>
        /// <param name="minimumMacVersion"></param>
        /// <returns></returns>
        bool ValidateVersion(long minimumWindowsVersion, long minimumMacVersion);
    }
}
