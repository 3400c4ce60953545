// The start: `dotnet run --project host -- [--data DIR]`, then one command a line on stdin.
using System;
using System.IO;

namespace GameHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.CurrentDirectory, "save");
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];

            var session = new Session(data);
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null)
            {
                string answer = session.Run(line);
                if (answer.Length > 0) Console.WriteLine(answer);
            }
            session.Quit();
            return 0;
        }
    }
}
