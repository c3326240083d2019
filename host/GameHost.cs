using System.IO;

namespace PlayerRun.Host
{
    /// <summary>Sets up the game's assets and scene objects, runs frames and carries out the input lines.</summary>
    public class GameHost
    {
        public string SaveFolder { get; }

        public GameHost(string saveFolder)
        {
            SaveFolder = saveFolder;
            Directory.CreateDirectory(saveFolder);
        }

        public string Start() => "state: (none)\n";

        public string Input(string line) => "unknown input: " + line + "\n";
    }
}
