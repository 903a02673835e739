// The game server stand-in as a console program: `GameServer [port]` listens on localhost until Ctrl+C, with the
// co-op server stand-in beside it at port + 100.
using System;
using System.Threading;

internal static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : GameServer.DefaultPort;
		using (var server = new GameServer())
		using (var coop = new CoopServer(server))
		{
			server.Start(port);
			coop.Start(port + 100);
			Console.WriteLine("Game server listening on " + server.Address + ", co-op server on " + coop.Address + " (Ctrl+C ends them)");
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
		}
	}
}
