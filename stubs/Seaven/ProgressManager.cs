// Stand-in for the Seaven platform layer (not the real package): run progress reports (activities), recorded one a line in a log file.
using System;
using System.IO;

namespace Seaven
{
    public class ProgressManager
    {
        private readonly Func<string> _logPath;

        public ProgressManager(Func<string> logPath) => _logPath = logPath;

        public void RunStarted() => Record(nameof(RunStarted));
        public void RunResumed() => Record(nameof(RunResumed));
        public void RunFailed() => Record(nameof(RunFailed));
        public void RunCompleted() => Record(nameof(RunCompleted));

        private void Record(string progressEvent)
        {
            string path = _logPath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, progressEvent + "\n");
        }
    }
}
