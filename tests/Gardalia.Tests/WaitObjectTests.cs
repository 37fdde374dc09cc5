/*
 * WaitObject is checked in manual-reset mode, auto-reset mode and named mode, and for waits with
 * exitContext. Manual mode releases waiters until Reset, auto mode releases a single wait, and two
 * objects with the same name share one signal state. Close must set the event only once, even when
 * it is called twice.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Gardalia.Objects.Threading;
using Xunit;

namespace Gardalia.Tests
{
    public class WaitObjectTests
    {
        [Fact]
        public async Task ManualResetReleasesEveryWaiterUntilReset()
        {
            var wait = new WaitObject(false);
            Assert.False(wait.WaitOne(50));
            Assert.False(wait.IsSet);
            Task<bool> waiter = Task.Run(() => wait.WaitOne(5000));
            // The pause gives the waiter time to start blocking, so Set has to release a real
            // waiter and not only an event that is already set.
            Thread.Sleep(50);
            wait.Set();
            Assert.True(await waiter);
            Assert.True(wait.IsSet);
            Assert.True(wait.WaitOne());
            wait.Reset();
            Assert.False(wait.IsSet);
            Assert.False(wait.WaitOne(20));
            wait.Close();
        }

        [Fact]
        public void AutoResetReleasesOneWaitAndResets()
        {
            var wait = new WaitObject(false, true);
            wait.Set();
            Assert.True(wait.WaitOne(0));
            Assert.False(wait.WaitOne(20));
            // IsSet is not supported on an auto-reset object.
            Assert.Throws<NotSupportedException>(() => wait.IsSet);
            wait.Close();
        }

        [Fact]
        public void NamedEventsShareTheirState()
        {
            string name = "Gardalia.Tests." + Guid.NewGuid();
            var first = new WaitObject(false, false, name, true);
            var second = new WaitObject(false, name);
            Assert.False(second.WaitOne(20));
            first.Set();
            Assert.True(second.WaitOne(0));
            second.Reset();
            // A Reset through one named object clears the state that the other one sees.
            Assert.False(first.WaitOne(20));
            first.Close();
            second.Close();
        }

        [Fact]
        public void WaitWithExitContextReturnsFalseOnTimeout()
        {
            var wait = new WaitObject(false, false, null);
            Assert.False(wait.WaitOne(20, true));
            wait.Set();
            Assert.True(wait.WaitOne(20, true));
            wait.Close();
        }

        [Fact]
        public void CloseSetsTheEventOnce()
        {
            string name = "Gardalia.Tests." + Guid.NewGuid();
            var closing = new WaitObject(false, name);
            // This second handle keeps the named event alive after the first one closes.
            var other = new WaitObject(false, name);
            closing.Close();
            closing.Close();
            // A second close would drop the other handle's event, and the name would make a new one.
            var third = new WaitObject(false, name);
            Assert.True(third.WaitOne(0));
            other.Close();
            third.Close();
        }
    }
}
