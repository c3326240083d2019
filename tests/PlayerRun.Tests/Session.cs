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

        /// <summary>The seed UnityEngine.Random gets at each start, so that the draws are the same from run to run (null: the start's own).</summary>
        private readonly int? _seed;

        public Session(bool console = false, bool autoStart = false, int? seed = 0)
        {
            _seed = seed;
            // A new Guid per session keeps parallel tests from reading each other's saves.
            Folder = Path.Combine(Path.GetTempPath(), "playerrun-" + Guid.NewGuid().ToString("N"), "saves");
            Restart(console, autoStart);
        }

        /// <summary>Quits and starts the program again on the same save folder.</summary>
        public Session Restart(bool console = false, bool autoStart = false)
        {
            Host = new GameHost(Folder, console, autoStart);
            Screen = Host.Start();
            // Seeding after Start makes the draws that follow the same whatever Start consumed.
            // With a null seed, the state is left as Start left it.
            if (_seed.HasValue) UnityEngine.Random.InitState(_seed.Value);
            return this;
        }

        public string Do(params string[] lines)
        {
            foreach (string line in lines) Screen = Host.Input(line);
            return Screen;
        }

        public string State => Host.Flow.Current.name;

        /// <summary>
        /// The "\n" stops one state name from matching a longer one that begins with it. The screen
        /// is the failure message.
        /// </summary>
        public void AssertState(string state) => Assert.True(Screen.StartsWith("state: " + state + "\n"), Screen);
    }
}
