// Stands in for the phone: starts the app and feeds it the commands typed on standard input.
using System;
using System.IO;

namespace ZenreVia.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ConfigurePaths(args);
            var session = new HostSession();
            Console.WriteLine(session.Start(() => new ZenreVia.App()));
            string line;
            while (!session.Quit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                Console.WriteLine(session.Run(line));
            }
        }

        // ZenreVia.Host [--settings DIR] [--data FILE]; defaults: ZENREVIA_SETTINGS / ZENREVIA_JOURNEYS, else
        // ./.zenrevia-settings and stubs/journeys.json found upwards from the current directory. Exported for the app.
        public static void ConfigurePaths(string[] args)
        {
            string settings = Environment.GetEnvironmentVariable("ZENREVIA_SETTINGS");
            string data = Environment.GetEnvironmentVariable("ZENREVIA_JOURNEYS");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--settings" && i + 1 < args.Length)
                {
                    settings = args[++i];
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else
                {
                    throw new ArgumentException("usage: ZenreVia.Host [--settings DIR] [--data FILE]");
                }
            }
            if (string.IsNullOrEmpty(settings))
            {
                settings = ".zenrevia-settings";
            }
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); string.IsNullOrEmpty(data) && dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "stubs", "journeys.json");
                if (File.Exists(candidate))
                {
                    data = candidate;
                }
            }
            if (string.IsNullOrEmpty(data))
            {
                Console.Error.WriteLine("warning: stubs/journeys.json not found; pass --data FILE");
            }
            Environment.SetEnvironmentVariable("ZENREVIA_SETTINGS", Path.GetFullPath(settings));
            Environment.SetEnvironmentVariable("ZENREVIA_JOURNEYS", string.IsNullOrEmpty(data) ? null : Path.GetFullPath(data));
        }
    }
}
