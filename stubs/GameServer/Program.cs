// The game server stand-in as a console program: `GameServer [port]` listens on localhost until Ctrl+C.
using System;
using System.Threading;

internal static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : GameServer.DefaultPort;
		using (var server = new GameServer())
		{
			server.Start(port);
			Console.WriteLine("Game server listening on " + server.Address + " (Ctrl+C ends it)");
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
		}
	}
}
