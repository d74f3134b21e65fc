// The Unity player's part for the game in src/: it builds what the start scene held, runs the frames on the real
// clock and stands in for the screen, touch and keyboard with commands typed on standard input, one a line:
//   show                 the active UI under "UI Root" (path, label / input text, sprite, toggle state), then the
//                        battle's scene objects with their grid cells
//   click PATH           an NGUI click (press, release, click) on the object at PATH under "UI Root"
//   type PATH TEXT       sets the UIInput at PATH to TEXT (may be empty) and submits it
//   key NAME [SECONDS]   holds a key (KeyCode name: W A S D Space J K Escape ...) down, for one frame by default
//   wait SECONDS         runs frames for that long before the next command
//   quit                 Application.Quit, then ends (so does the end of the input)
// The game's log goes to standard error, the screen to standard output.
//
//   dotnet run --project host -- [--server http://127.0.0.1:18080] [--data DIR]
// Settings (environment) when not set already:
//   UNITY_URL_MAP                the hosts the game names → the stand-in server at --server (stubs/GameServer prints
//                                its own map; set that one instead if its paths differ)
//   UNITY_PERSISTENT_DATA_PATH   --data, if given (PlayerPrefs and downloads; a new folder is a new device)
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using cn.sharesdk.unity3d;

public static class Program
{
	static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
	static GameObject uiRoot;

	static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
		Console.OutputEncoding = new UTF8Encoding(false);

		string server = "http://127.0.0.1:18080";
		string data = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server") server = args[i + 1].TrimEnd('/');
			else if (args[i] == "--data") data = args[i + 1];
		}
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_URL_MAP")))
		{
			// The hosts the game names (NetworkUpdater.httpURL, HttpLoader.domainUrl, CommonValue.ResWebUrl, the
			// short-link service, the head picture stores, the QR service) → paths of the stand-in server.
			Environment.SetEnvironmentVariable("UNITY_URL_MAP", string.Join(";",
				"https://account.gamehost.example/=" + server + "/",
				"https://cdn.gamestudio.example/Assets/bombman2_6/=" + server + "/cdn/",
				"https://cdn.example/bombman/=" + server + "/cdn/",
				"http://api.t.sina.com.cn/=" + server + "/sina/",
				"http://avatar-storage.example/=" + server + "/avatar/",
				"http://avatar.storage.example/pic/=" + server + "/pic/",
				"http://api.k780.com:88/=" + server + "/qr/"));
		}
		if (data != null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);

		BuildStartScene();

		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) commands.Add(line);
			commands.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		double runUntil = 0;
		while (true)
		{
			string line;
			if (Time.realtimeSinceStartup >= runUntil && commands.TryTake(out line))
			{
				runUntil = Run(line.Trim());
				Console.Out.Flush();
			}
			if (!Engine.Frame())
			{
				Console.WriteLine("quit");
				return 0;
			}
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
			Thread.Sleep(1000 / fps);
		}
	}

	// What the start scene held: the NGUI root with its camera, the main camera, and the object
	// with ShareSDK and then MainEntry (its Awake reads the ShareSDK). That object is not named "GameMain":
	// HeadImageCtrl makes "GameMain" for the head picture loader only if there is none yet.
	public static void BuildStartScene()
	{
		uiRoot = new GameObject("UI Root");
		uiRoot.layer = 5;
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("Camera");
		uiCamera.layer = 5;
		uiCamera.transform.parent = uiRoot.transform;
		Camera cam = uiCamera.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 1f;
		uiCamera.AddComponent<UICamera>();

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();

		GameObject main = new GameObject("MainEntry");
		main.AddComponent<ShareSDK>();
		main.AddComponent<MainEntry>();
		main.AddComponent<KeyRelease>();
		// MainEntry.Awake switches the log off on a phone (CommonValue.IsMobile); here the log goes to stderr.
		Debug.logger.logEnabled = true;
	}

	// Runs one command; returns the real time until which frames run before the next one.
	public static double Run(string line)
	{
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1);
		switch (cmd)
		{
			case "":
				break;
			case "show":
				Show();
				break;
			case "click":
			{
				GameObject go = Find(arg);
				if (go == null) Console.WriteLine("no object " + arg);
				else if (!UICamera.Press(go, true)) Console.WriteLine("cannot click " + arg);
				// A press may take the object away (a popup list item closes its list): no click follows then.
				else Console.WriteLine(UICamera.Press(go, false) ? "clicked " + arg : "pressed " + arg + " (gone before the release)");
				break;
			}
			case "type":
			{
				// Paths may hold spaces ("item (1)"): the path is the longest start of the line that names an object.
				string path = arg;
				GameObject go = Find(path);
				for (int i = arg.Length; go == null && (i = arg.LastIndexOf(' ', i - 1)) > 0; )
					go = Find(path = arg.Substring(0, i));
				string text = go != null && path.Length < arg.Length ? arg.Substring(path.Length + 1) : "";
				if (go == null) Console.WriteLine("no object " + arg);
				else Console.WriteLine(UICamera.Type(go, text) ? "typed " + path : "cannot type into " + path);
				break;
			}
			case "key":
			{
				string[] parts = arg.Split(' ');
				KeyCode key;
				if (!Enum.TryParse(parts[0], true, out key))
				{
					Console.WriteLine("no key " + arg);
					break;
				}
				Input.PressKey(key);
				float hold = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0f;
				KeyRelease.Add(key, hold);
				break;
			}
			case "wait":
				return Time.realtimeSinceStartup + float.Parse(arg, CultureInfo.InvariantCulture);
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("unknown command " + cmd);
				break;
		}
		return 0;
	}

	static GameObject Find(string path)
	{
		Transform t = string.IsNullOrEmpty(path) ? null : uiRoot.transform.Find(path);
		return t != null ? t.gameObject : null;
	}

	static void Show()
	{
		foreach (Transform child in uiRoot.transform)
			ShowTree(child, child.name);
		GameObject scene = GameObject.Find("SceneParent");
		if (scene == null || !scene.activeInHierarchy) return;
		MapCodeInfoX grid = LocalDataMgr.isOnlineMode == 0 ? Singleton<SceneInterface>.Instance.BigGridInfo : Singleton<SceneInterfaceOL>.Instance.BigGridInfo;
		foreach (Transform root in scene.transform)
		{
			if (root.name == "ResPoolRoot" || !root.gameObject.activeInHierarchy) continue;
			foreach (Transform unit in root)
			{
				if (!unit.gameObject.activeInHierarchy) continue;
				Vector3 p = unit.position;
				if (grid == null)
				{
					Console.WriteLine(root.name + "/" + unit.name + " at " + p.x.ToString("0.##") + "," + p.z.ToString("0.##"));
					continue;
				}
				Vector3 cell = grid.ToLogicPos(p);
				Console.WriteLine(root.name + "/" + unit.name + " cell " + Mathf.FloorToInt(cell.x) + "," + Mathf.FloorToInt(cell.z));
			}
		}
	}

	static void ShowTree(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy || t.GetComponent<Camera>() != null) return;
		StringBuilder sb = new StringBuilder(path);
		UIInput input = t.GetComponent<UIInput>();
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UIToggle toggle = t.GetComponent<UIToggle>();
		UIPopupList popup = t.GetComponent<UIPopupList>();
		UIProgressBar bar = t.GetComponent<UIProgressBar>();
		if (input != null) sb.Append(" input=\"").Append(input.value).Append('"');
		else if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" sprite=").Append(sprite.spriteName);
		if (toggle != null) sb.Append(toggle.value ? " [on]" : " [off]");
		if (popup != null) sb.Append(" items=").Append(string.Join("|", popup.items));
		if (bar != null) sb.Append(" value=").Append(bar.value.ToString("0.##"));
		Console.WriteLine(sb.ToString());
		foreach (Transform child in t)
			ShowTree(child, path + "/" + child.name);
	}
}

// Lets go of the keys that "key NAME SECONDS" holds once their time is up (game time, so tests that step the frames
// hold them as long as the host does).
public class KeyRelease : MonoBehaviour
{
	static readonly System.Collections.Generic.Dictionary<KeyCode, float> held = new System.Collections.Generic.Dictionary<KeyCode, float>();

	public static void Add(KeyCode key, float seconds)
	{
		held[key] = Time.realtimeSinceStartup + seconds;
	}

	void Update()
	{
		foreach (KeyCode key in new System.Collections.Generic.List<KeyCode>(held.Keys))
		{
			if (Time.realtimeSinceStartup < held[key]) continue;
			held.Remove(key);
			Input.ReleaseKey(key);
		}
	}
}
