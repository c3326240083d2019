using System;
using System.IO;
using PlayerRun.Host;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>A player at the host: typed lines in, the printed screen out. Each session has its own save folder.</summary>
    internal sealed class Session
    {
        public GameHost Host { get; private set; }
        public string Folder { get; }
        public string Screen { get; private set; }

        public Session(bool console = false, bool autoStart = false)
        {
            Folder = Path.Combine(Path.GetTempPath(), "playerrun-" + Guid.NewGuid().ToString("N"), "saves");
            Restart(console, autoStart);
        }

        /// <summary>Quits and starts the program again on the same save folder.</summary>
        public Session Restart(bool console = false, bool autoStart = false)
        {
            Host = new GameHost(Folder, console, autoStart);
            Screen = Host.Start();
            return this;
        }

        public string Do(params string[] lines)
        {
            foreach (string line in lines) Screen = Host.Input(line);
            return Screen;
        }

        public string State => Host.Flow.Current.name;

        public void AssertState(string state) => Assert.True(Screen.StartsWith("state: " + state + "\n"), Screen);
    }
}
