/*
 * Lends out fixed-size byte arrays wrapped in MemBuffer objects from a concurrent queue and takes
 * them back when the borrower disposes them. GetNextFreeBuffer dequeues a buffer and marks it
 * locked, and grows the pool when the queue is empty. Dispose calls ReturnBuffer, which unlocks
 * the buffer and queues it again. The locked flag is the shared state: it gates the Buffer
 * property and is checked under a lock on the buffer object at both ends. A queued buffer found
 * already locked raises BufferSharingViolation and is dropped from the queue.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;

namespace Gardalia.Communications
{
    /// <summary>
    /// Buffer pool describes a pool of memory that can be used to transfer data in and out of the Socket
    /// class.
    /// </summary>
    public class BufferPool
    {
        private readonly int _growBy;
        private readonly int _bufferSize;
        /// <summary>
        /// Total buffers created, including those lent out; only changed through Interlocked calls.
        /// </summary>
        private int _count = 0;

        public event EventHandler<SharedMemBufferEventArgs> BufferSharingViolation;
        protected virtual void OnBufferSharingViolation(MemBuffer buffer)
        {
            EventHandler<SharedMemBufferEventArgs> e = BufferSharingViolation;
            if (e != null) {
                e(this, new SharedMemBufferEventArgs(buffer));
            }
        }

        private readonly ConcurrentQueue<MemBuffer> _buffers = new ConcurrentQueue<MemBuffer>();

        public class MemBuffer : IDisposable
        {
            private readonly BufferPool _pool;
            private volatile bool _locked;
            private readonly byte[] _array;

            internal MemBuffer(BufferPool pool, int size)
            {
                this._pool = pool;
                this._array = new byte[size];
                this._locked = false;
            }

            /// <summary>
            /// Returns null unless the buffer is currently lent out, so a borrower that keeps it
            /// after Dispose sees null rather than an array that may be lent to someone else.
            /// </summary>
            public byte[] Buffer
            {
                get {
                    if (!_locked)
                        return null;
                    return _array;
                }
            }

            internal bool Locked
            {
                get { return _locked; }
            }

            internal void Lock()
            {
                this._locked = true;
            }

            internal void Unlock()
            {
                this._locked = false;
            }

            /// <summary>
            /// A second Dispose throws ObjectDisposedException because the buffer is already
            /// unlocked.
            /// </summary>
            public void Dispose()
            {
                _pool.ReturnBuffer(this);
            }
        }

        public BufferPool(int initialSize, int growBy, int bufferSize)
        {
            this._growBy = growBy;
            this._bufferSize = bufferSize;

            for(int i = 0;i < initialSize;i++) {
                this.AddNewBuffer();
            }
            Interlocked.Exchange(ref _count, initialSize);
        }

        public int Count
        {
            get { return _count; }
        }

        public int BufferSize
        {
            get { return _bufferSize; }
        }

        public long Usage
        {
            // The cast comes before the multiply so the product cannot overflow int: 40,000
            // buffers of 65,536 bytes give 2,621,440,000.
            get { return (long)Count * BufferSize; }
        }

        public MemBuffer GetNextFreeBuffer()
        {
            MemBuffer nextBlock = null;
            while (!_buffers.IsEmpty) {
                if (!_buffers.TryDequeue(out nextBlock))
                    break;
                // Locking on the buffer keeps the locked check and Lock from interleaving with
                // ReturnBuffer on another thread.
                lock (nextBlock) {
                    if (nextBlock.Locked) {
                        OnBufferSharingViolation(nextBlock);
                        continue;
                    }
                    nextBlock.Lock();
                }

                break;
            }
    
            // Null here means the queue was empty or was emptied by other threads.
            return nextBlock ?? GrowPool();
        }

        private void ReturnBuffer(MemBuffer buffer)
        {
            lock (buffer) {
                if (!buffer.Locked)
                    throw new ObjectDisposedException("MemBuffer");

                buffer.Unlock();
                _buffers.Enqueue(buffer);
            }
        }

        private void AddNewBuffer()
        {
            _buffers.Enqueue(new MemBuffer(this, _bufferSize));
        }

        private MemBuffer GrowPool()
        {
            // With growBy 4, three new buffers are queued, a fourth is returned already locked,
            // and Count rises by 4.
            for (int i = 0; i < (_growBy - 1);i++) {
                AddNewBuffer();
            }
            Interlocked.Add(ref _count, _growBy);
            
            MemBuffer buf = new MemBuffer(this, _bufferSize);
            buf.Lock();
            return buf;
        }

        public class SharedMemBufferEventArgs : EventArgs
        {
            public SharedMemBufferEventArgs(MemBuffer buffer)
            {
                SharedBuffer = buffer;
            }
            public MemBuffer SharedBuffer
            {
                get;
                private set;
            }
        }
    }
}
