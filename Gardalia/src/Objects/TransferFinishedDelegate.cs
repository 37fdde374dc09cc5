/*
 * Finish callback giving the transfer, whether it completed, and the failure reason.
 */
using Gardalia.Interfaces;

namespace Gardalia.Objects
{
    public delegate void TransferFinishedDelegate(IDataTransferObject sender, bool didcomplete, TransferFailedReason reason);
}
