using System.IO;
using PlayerRun.Host;
using Xunit;

namespace PlayerRun.Tests
{
    public class HostTests
    {
        [Fact]
        public void UnknownInputIsAnsweredAndTheGameGoesOn()
        {
            var host = new GameHost(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            host.Start();
            Assert.StartsWith("unknown input", host.Input("jump"));
        }
    }
}
