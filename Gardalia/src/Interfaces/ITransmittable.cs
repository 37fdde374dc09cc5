namespace Gardalia.Interfaces {
    /// <summary>
    /// This contract states allows us to define packing and unpacking of data that can be transmitted
    /// across our simple messaging platform to retrieve and send more complex data types.
    /// </summary>
    public interface ITransmittable {
        /// <summary>
        /// Unpack must read fields in exactly the order and types that Pack writes them.
        /// </summary>
        byte[] Pack();
        void Unpack(byte[] data);
    }
}
