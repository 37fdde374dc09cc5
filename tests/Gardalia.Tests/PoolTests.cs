/*
 * Checks BufferPool growth and reuse, and GardaliaThreadPool's thread limits, idling, shutdown and
 * recovery after a throwing item. It also checks that ThreadStarter runs its callback with its
 * state.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Gardalia.Communications;
using Gardalia.Objects;
using Xunit;

namespace Gardalia.Tests
{
    public class PoolTests
    {
        [Fact]
        public void BufferPoolGrowsAndReusesReturnedBuffers()
        {
            // Going by the asserts, the pool starts with one 16-byte buffer. When that one is
            // taken, it grows by three, to four buffers and 64 bytes.
            var pool = new BufferPool(1, 3, 16);
            BufferPool.MemBuffer first = pool.GetNextFreeBuffer();
            Assert.Equal(16, first.Buffer.Length);
            Assert.Equal(1, pool.Count);

            BufferPool.MemBuffer grown = pool.GetNextFreeBuffer();
            Assert.Equal(16, grown.Buffer.Length);
            Assert.Equal(4, pool.Count);
            Assert.Equal(64, pool.Usage);

            // Dispose clears Buffer and hands the MemBuffer back. After the two other free buffers
            // go out, the same object returns and the count stays at four; a second Dispose
            // throws.
            first.Dispose();
            Assert.Null(first.Buffer);
            pool.GetNextFreeBuffer();
            pool.GetNextFreeBuffer();
            Assert.Same(first, pool.GetNextFreeBuffer());
            Assert.Equal(4, pool.Count);

            grown.Dispose();
            Assert.Throws<ObjectDisposedException>(() => grown.Dispose());
        }

        [Fact]
        public void ThreadPoolRunsEveryItemWithinItsLimits()
        {
            var pool = new GardaliaThreadPool();
            // A minimum of 6 set above a maximum of 4 still starts only four threads.
            pool.SetMinThreads(6);
            pool.SetMaxThreads(4);
            pool.Start();
            Assert.Equal(4, pool.ThreadCount);

            var states = new ConcurrentBag<int>();
            using (var done = new CountdownEvent(20))
            {
                for (int i = 0; i < 20; i++)
                {
                    pool.QueueUserWorkItem(state => { states.Add((int)state); Thread.Sleep(5); done.Signal(); }, i);
                }
                Assert.True(done.Wait(10000));
            }
            // States 0 to 19 sum to 190, as they do when each of the twenty items runs once with
            // its own state.
            Assert.Equal(190, System.Linq.Enumerable.Sum(states));
            Assert.Equal(4, pool.ThreadCount);

            // Idle workers stay and wait for work. Stop releases all four, and the thread count
            // then drains to zero.
            SpinWait.SpinUntil(() => pool.WaitingThreads == 4, 5000);
            Assert.Equal(4, pool.WaitingThreads);
            pool.Stop();
            Assert.Equal(0, pool.WaitingThreads);
            Assert.True(SpinWait.SpinUntil(() => pool.ThreadCount == 0, 5000));

            // A worker whose item throws leaves the count, so the next item gets a thread.
            pool.SetMaxThreads(1);
            pool.Start();
            pool.QueueUserWorkItem(state => { throw new InvalidOperationException(); });
            Assert.True(SpinWait.SpinUntil(() => pool.ThreadCount == 0, 5000));
            using (var ran = new ManualResetEventSlim())
            {
                pool.QueueUserWorkItem(state => ran.Set());
                Assert.True(ran.Wait(5000));
            }
            pool.Stop();

            // Without logging, the dump is a fixed message; an instance constructed with true
            // instead starts its dump with the thread count.
            Assert.Equal("Logging not enabled", pool.DumpThreads());
            Assert.StartsWith("Current Thread Count: 0", new GardaliaThreadPool(true).DumpThreads());
        }

        [Fact]
        public void ThreadStarterRunsItsCallbackWithItsState()
        {
            object seen = null;
            // seen is checked right after Execute returns, so the callback must have run by then.
            new ThreadStarter(state => seen = state, "state").Execute();
            Assert.Equal("state", seen);
        }
    }
}
