// Stand-in for the game's servers, as a console program:
//   dotnet run --project stubs/GameServer -- [--http 18080] [--main 18090] [--room 18091]
//       [--playroom 18092] [--grouproom 18093] [--resources DIR] [--data FILE] [--quiet]
// Port 0 takes any free port. It prints the ports and the UNITY_URL_MAP for the game, then runs
// until Ctrl+C or SIGTERM.
using GameServer;

var o = new ServerOptions { Trace = Console.Error.WriteLine };
for (int i = 0; i < args.Length; i++)
{
	string a = args[i];
	string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + a);
	switch (a)
	{
		case "--http": o.Http = int.Parse(Next()); break;
		case "--main": o.Main = int.Parse(Next()); break;
		case "--room": o.Room = int.Parse(Next()); break;
		case "--playroom": o.PlayRoom = int.Parse(Next()); break;
		case "--grouproom": o.GroupRoom = int.Parse(Next()); break;
		case "--resources": o.ResourcesDir = Next(); break;
		case "--data": o.DataFile = Next(); break;
		case "--quiet": o.Trace = null; break;
		default:
			Console.Error.WriteLine("unknown argument " + a);
			return 2;
	}
}

var server = new Server(o);
server.Start();
var p = server.Ports;
Console.WriteLine($"GameServer on 127.0.0.1: http {p.Http} main {p.Main} room {p.Room} playroom {p.PlayRoom} grouproom {p.GroupRoom}");
Console.WriteLine("resources " + server.ResourcesDir);
Console.WriteLine("UNITY_URL_MAP=" + server.UrlMap);

var done = new ManualResetEventSlim();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
done.Wait();
server.Stop();
return 0;
