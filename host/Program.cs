using System;
using System.IO;

namespace PlayerRun.Host
{
    /// <summary>The program's start: reads the player's input lines and prints what the game shows.</summary>
    internal static class Program
    {
        public static int Main(string[] args)
        {
            bool console = args.Length > 0 && args[0] == "--console";
            if (console) args = args[1..];
            string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "saves");
            TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
            var game = new GameHost(saveFolder, console);
            Console.Write(game.Start());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Console.Write(game.Input(line));
            }
            return 0;
        }
    }
}
