/*
 * Runs the game host from the command line. Leading options choose a console platform, auto-start
 * and a signed-in user, and the next two arguments name the save folder and an input file. The
 * game's first screen is printed, then each input line is echoed after "> " and followed by what
 * the game prints for it.
 */
using System;
using System.IO;

namespace PlayerRun.Host
{
    /// <summary>The program's start: reads the player's input lines and prints what the game shows.</summary>
    internal static class Program
    {
        public static int Main(string[] args)
        {
            bool console = false, autoStart = false;
            string user = null;
            // Options must come first: the first argument not starting with "--" ends the loop,
            // and an unknown option or a --user without a name exits with code 2.
            while (args.Length > 0 && args[0].StartsWith("--"))
            {
                if (args[0] == "--console") console = true;
                else if (args[0] == "--autostart") autoStart = true;
                else if (args[0] == "--user" && args.Length > 1) (user, args) = (args[1], args[1..]);
                else
                {
                    Console.Error.WriteLine("usage: Host [--console] [--autostart] [--user NAME] [SAVE_FOLDER] [INPUT_FILE]");
                    return 2;
                }
                // For --user the tuple has already dropped the option, so this drops its name too:
                // [--user, NAME, saves] becomes [saves].
                args = args[1..];
            }
            string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "saves");
            // Written before the host starts, so the platform reads this user from the save
            // folder.
            if (user != null)
            {
                // The platform's signed-in user, kept by the platform stand-in in the save folder.
                Directory.CreateDirectory(saveFolder);
                File.WriteAllText(Path.Combine(saveFolder, Seaven.BasicFileAccessPlatformManager.UserFile), user);
            }
            TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
            var game = new GameHost(saveFolder, console, autoStart);
            Console.Write(game.Start());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                // Blank lines and lines starting with # are skipped without being echoed.
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Console.Write(game.Input(line));
            }
            return 0;
        }
    }
}
