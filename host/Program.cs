// The start: `dotnet run --project host`, then commands on standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.Add("quit");
            }) { IsBackground = true }.Start();

            Player.Build();
            while (true)
            {
                if (lines.TryTake(out var command) && !Player.Command(command)) break;
                Player.Frame();
            }
        }
    }
}
