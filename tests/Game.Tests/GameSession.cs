extern alias server;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;

// One player's game as the host runs it: the stand-in server (shared by the players of a test) and a fresh copy of
// the game, the engine and the plug-ins in their own load context, so no static state of an earlier game is left.
// The test talks to it only through the host's typed commands; frames run with the engine's fixed step.
public sealed class GameSession : IDisposable
{
	public readonly server::GameServer.Server Server;
	readonly bool ownsServer;
	readonly AssemblyLoadContext context;
	readonly MethodInfo run, advance;
	readonly FieldInfo lastSend;
	readonly string dataDir;

	public GameSession(server::GameServer.Server shared = null)
	{
		Server = shared;
		if (Server == null)
		{
			Server = new server::GameServer.Server(server::GameServer.ServerOptions.FreePorts());
			Server.Start();
			ownsServer = true;
		}
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Enter();
		context = new Context();
		Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
		Type program = host.GetType("Program");
		run = program.GetMethod("Run");
		advance = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Engine").GetMethod("Advance");
		lastSend = context.LoadFromAssemblyName(new AssemblyName("Game")).GetType("HttpClient").GetField("lastSendTime", BindingFlags.NonPublic | BindingFlags.Static);
		program.GetMethod("BuildStartScene").Invoke(null, null);
	}

	// The settings are the process's, and the game reads them as it goes: each session sets its own before it runs.
	void Enter()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataDir);
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", Server.UrlMap);
	}

	/// <summary>Runs one host command ("wait S" runs S seconds of frames) and returns what it printed.</summary>
	public string Do(string command)
	{
		if (command.StartsWith("wait "))
		{
			Wait(float.Parse(command.Substring(5), System.Globalization.CultureInfo.InvariantCulture));
			return "";
		}
		Enter();
		TextWriter old = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		try
		{
			run.Invoke(null, new object[] { command });
		}
		finally
		{
			Console.SetOut(old);
		}
		return text.ToString();
	}

	public string Show()
	{
		return Do("show");
	}

	/// <summary>
	/// Runs frames for that much game time. The game's HttpClient spaces its requests by 0.2 s of real time
	/// (DateTime.Now), so while it has just sent one the frames run at most five times faster than the real clock.
	/// </summary>
	public void Wait(float seconds)
	{
		Enter();
		for (float t = 0; t < seconds; t += 0.1f)
		{
			advance.Invoke(null, new object[] { Math.Min(0.1f, seconds - t) });
			// Otherwise at most ten times faster, so the socket threads keep up with the game's clock.
			Thread.Sleep((DateTime.Now - (DateTime)lastSend.GetValue(null)).TotalSeconds < 0.4 ? 20 : 10);
		}
	}

	/// <summary>Runs frames until the condition holds (e.g. on the server's state), or fails after maxSeconds of game time.</summary>
	public void WaitUntil(Func<bool> condition, float maxSeconds = 30f)
	{
		for (float t = 0; !condition(); t += 0.25f)
		{
			if (t > maxSeconds)
				throw new Xunit.Sdk.XunitException("the game never got there:\n" + Show());
			Wait(0.25f);
		}
	}

	/// <summary>Runs frames until the screen shows the text; returns the screen, or fails after maxSeconds of game time.</summary>
	public string WaitFor(string text, float maxSeconds = 60f)
	{
		string screen = "";
		for (float t = 0; t <= maxSeconds; t += 0.25f)
		{
			screen = Show();
			if (screen.Contains(text))
				return screen;
			Wait(0.25f);
		}
		throw new Xunit.Sdk.XunitException("the screen never showed \"" + text + "\":\n" + screen + "\nmap: " + Server.UrlMap + "\nserver received: " + string.Join(", ", System.Linq.Enumerable.Select(Server.Received, r => r.Channel + ":" + r.Name)));
	}

	/// <summary>Starts the game and closes the notice and the daily award, as a player does, until the lobby is ready.</summary>
	public string EnterLobby()
	{
		WaitFor("NoticePanel/frame/closeBtn");
		Do("click NoticePanel/frame/closeBtn");
		// A new device is a new player: the server gives the first login of the day its award, and closing that
		// popup is what lets the game log in on the main socket.
		WaitFor("SignGotAwardPopPanel/frame/awardBtn");
		Do("click SignGotAwardPopPanel/frame/awardBtn");
		return WaitFor("LoginPanel/landBtn");
	}

	public void Dispose()
	{
		try { Do("quit"); } catch (Exception) { }
		if (ownsServer)
			Server.Stop();
		context.Unload();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}

	// Loads the game's own assemblies afresh; the packages are shared with the test.
	sealed class Context : AssemblyLoadContext
	{
		public Context() : base(isCollectible: true) { }

		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name == "Host" || name.Name == "Game" || name.Name == "UnityEngine" || name.Name == "Plugins")
				return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
			return null;
		}
	}
}
