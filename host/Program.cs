// The console start: reads the settings (arguments or environment), boots the game, then runs the
// commands read from standard input, one a line, printing what each did, until "quit" or the end.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? "gamedata";
        string seedText = Environment.GetEnvironmentVariable("GAME_SEED") ?? "1";
        string server = Environment.GetEnvironmentVariable("GAME_LOG_SERVER") ?? "http://127.0.0.1:5080/";
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--seed": seedText = args[i + 1]; break;
                case "--log-server": server = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        if (args.Length % 2 == 1) { Console.Error.WriteLine("usage: [--data DIR] [--seed N] [--log-server URL]"); return 2; }
        if (!int.TryParse(seedText, out int seed)) { Console.Error.WriteLine("bad seed " + seedText); return 2; }

        Starter.Boot(data, seed, server);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(Starter.Do(line));
            if (line.Trim().ToLowerInvariant() == "quit") return 0;
        }
        Console.WriteLine(Starter.Do("quit"));
        return 0;
    }
}
