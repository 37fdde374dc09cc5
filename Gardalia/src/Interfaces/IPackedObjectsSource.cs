using System;
using System.Threading.Tasks;

namespace Gardalia.Interfaces
{
    /// <summary>
    /// Source of packed bytes that FillBuffer reads by offset; it is IDisposable, so whoever holds
    /// it must dispose it.
    /// </summary>
    public interface IPackedObjectsSource: IDisposable
    {
        /// <summary>
        /// Fills the destination buffer with the packed bytes based on count and portion available.
        /// </summary>
        /// <param name="srcOffset"></param>
        /// <param name="dst"></param>
        /// <param name="dstOffset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        int FillBuffer(int srcOffset, byte[] dst, int dstOffset, int count);
        /// <summary>
        /// Asynchronous counterpart of FillBuffer, taking the same offsets and count.
        /// </summary>
        Task<int> FillBufferAsync(int srcOffset, byte[] dst, int dstOffset, int count);
        int Count { get; }
        int Length { get; }

        /// <summary>
        /// Informs object that no more data will be sent so it can finish and close.
        /// </summary>
        void Complete();
    }
}
