using System;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Represents a Direct Transfer Object from GardaliaClient to LiveLan.
    /// </summary>
    public interface IDirectTransferObject : IDataTransferObject, IEquatable<IDataTransferObject>
    {
        /// <summary>
        /// Sends the object and reports success as a bool.
        /// </summary>
        bool Send();
        /// <summary>
        /// Name of the peer on the other end of the transfer.
        /// </summary>
        string PeerName { get; }
    }
}
