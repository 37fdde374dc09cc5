/*
 * GetErrorName gives the constant's name, or an empty string for an unnamed code. Succeeded and
 * Failed go by sign only: the positive ACCESS_DENIED counts as success, and a negative value
 * counts as failure.
 */
using Gardalia.Win32;
using Xunit;

namespace Gardalia.Tests
{
    public class WinErrorTests
    {
        [Fact]
        public void NamesAndSignsOfErrorCodes()
        {
            Assert.Equal("ACCESS_DENIED", WinError.GetErrorName(WinError.ACCESS_DENIED));
            Assert.Equal(string.Empty, WinError.GetErrorName(0x23));
            Assert.True(WinError.Succeeded(WinError.ACCESS_DENIED));
            Assert.False(WinError.Failed(WinError.SUCCESS));
            Assert.True(WinError.Failed(-2147024891));
            Assert.False(WinError.Succeeded(-2147024891));
        }
    }
}
