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
        public void ManualResetReleasesEveryWaiterUntilReset()
        {
            var wait = new WaitObject(false);
            Assert.False(wait.WaitOne(50));
            Assert.False(wait.IsSet);
            var waiter = Task.Run(() => wait.WaitOne(5000));
            Thread.Sleep(50);
            wait.Set();
            Assert.True(waiter.Result);
            Assert.True(wait.IsSet);
            Assert.True(wait.WaitOne(0));
            wait.Reset();
            Assert.False(wait.IsSet);
            Assert.False(wait.WaitOne(20));
            wait.Close();
        }
    }
}
