/*
 * Delegate type that takes the transfer object as its only argument.
 */
using Gardalia.Interfaces;

namespace Gardalia.Objects
{
    public delegate void TransferStartedDelegate(IDataTransferObject sender);
}
