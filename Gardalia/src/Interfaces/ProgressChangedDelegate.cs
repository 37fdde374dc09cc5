/*
 * Delegate for progress events, passing the transfer whose progress changed.
 */
namespace Gardalia.Interfaces
{
    public delegate void ProgressChangedDelegate(IDataTransferObject sender);
}
