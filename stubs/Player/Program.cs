// Stand-in for the Unity player: the host that loads the first scene and runs the frame loop, driven by typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		/// <summary>`wait` stops after this many frames in a row with no request in flight.</summary>
		public static int WaitIdleFrames = 30;

		/// <summary>`wait` gives up after this many frames.</summary>
		public static int WaitMaxFrames = 3000;

		/// <summary>`wait` waits at most this long (real time) for requests in flight before each frame.</summary>
		public static int WaitRequestMs = 30000;

		public static int Main(string[] args)
		{
			ApplySettings(args);
			Scene.Build();
			string line;
			while ((line = Console.In.ReadLine()) != null)
				if (!Execute(line, Console.Out)) break;
			Engine.Quit();
			PlayerPrefs.Save();
			// As Unity's player, the process ends even if game threads still run.
			Environment.Exit(0);
			return 0;
		}

		static void ApplySettings(string[] args)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			string smartFoxPort = Environment.GetEnvironmentVariable("GAME_SMARTFOX_PORT");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--server": server = args[i + 1]; break;
					case "--prefs": PlayerPrefs.FilePath = args[i + 1]; break;
					case "--data": Application.persistentDataPath = args[i + 1]; break;
					case "--smartfox-port": smartFoxPort = args[i + 1]; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); break;
				}
			}
			if (!string.IsNullOrEmpty(server)) Settings.ServerAddress = server;
			if (!string.IsNullOrEmpty(smartFoxPort)) Settings.SmartFoxPort = int.Parse(smartFoxPort);
		}

		/// <summary>Runs one command line, writing its echo and results; false when the player should stop.</summary>
		public static bool Execute(string line, TextWriter output)
		{
			output.WriteLine("> " + line);
			try { return Run(line, output); }
			catch (Exception e) { output.WriteLine("error: " + e.Message); return !Engine.QuitRequested; }
		}

		static bool Run(string line, TextWriter output)
		{
			string[] p = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			string cmd = p.Length > 0 ? p[0] : "";
			switch (cmd)
			{
				case "frames":
					int n;
					if (p.Length < 2 || !int.TryParse(p[1], out n)) { output.WriteLine("usage: frames N"); break; }
					RunFrames(n);
					break;
				case "wait":
					Wait(output);
					break;
				case "send":
					if (p.Length < 3) { output.WriteLine("usage: send OBJECT METHOD [ARG]"); break; }
					Send(p[1], p[2], p.Length > 3 ? p[3] : null, output);
					break;
				case "input":
					if (p.Length < 2) { output.WriteLine("usage: input OBJECT TEXT"); break; }
					Input(p[1], p.Length > 2 ? string.Join(" ", p, 2, p.Length - 2) : "", output);
					break;
				case "show":
					Show(output);
					break;
				case "key":
					// A key pressed for one frame (Escape is the Android back key).
					if (p.Length < 2) { output.WriteLine("usage: key KEYCODE"); break; }
					UnityEngine.Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1]));
					Engine.Frame();
					break;
				case "drag":
					if (p.Length < 3) { output.WriteLine("usage: drag FROM TO"); break; }
					Drag(p[1], p[2], output);
					break;
				case "tap":
					// A touch that begins and ends in one frame, on no button (the story's and tutorial's text boxes read it).
					UnityEngine.Input.SetTouches(new Touch { phase = TouchPhase.Began });
					Engine.Frame();
					UnityEngine.Input.SetTouches();
					break;
				case "pause":
				case "resume":
					// As the Unity player does when the app goes to the background and back.
					foreach (GameObject go in Engine.Objects)
						go.SendMessage("OnApplicationPause", cmd == "pause", SendMessageOptions.DontRequireReceiver);
					Engine.Frame();
					break;
				case "quit":
					return false;
				case "":
					break;
				default:
					output.WriteLine("unknown command " + cmd);
					break;
			}
			return !Engine.QuitRequested;
		}

		static void RunFrames(int n)
		{
			for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
		}

		static void Wait(TextWriter output)
		{
			int idle = 0, frames = 0;
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (idle < WaitIdleFrames && frames < WaitMaxFrames && !Engine.QuitRequested)
			{
				// The answer is awaited before the next frame, so game time does not depend on the network; frames run no
				// faster than real time, so work the game does on its own threads (sheet decoding) keeps pace as on a device.
				Engine.WaitForRequests(WaitRequestMs);
				int ahead = (int)(frames * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0) System.Threading.Thread.Sleep(ahead);
				Engine.Frame();
				frames++;
				idle = Engine.RequestsInFlight == 0 ? idle + 1 : 0;
			}
			if (Engine.RequestsInFlight > 0) output.WriteLine("wait: " + Engine.RequestsInFlight + " request(s) still in flight after " + frames + " frames");
		}

		/// <summary>The active object with that name (an instance may be named without its "(Clone)") or path ("Root/Child"),
		/// the most recently created if several; "NAME#N" is the N-th of them (from 0, oldest first), e.g. a slot of a list's
		/// first row.</summary>
		public static GameObject FindObject(string nameOrPath)
		{
			IList<GameObject> all = Engine.Objects;
			int hash = nameOrPath.LastIndexOf('#'), nth;
			if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out nth))
			{
				string name = nameOrPath.Substring(0, hash);
				foreach (GameObject go in all)
					if (Matches(go, name) && nth-- == 0) return go;
				return null;
			}
			for (int i = all.Count - 1; i >= 0; i--)
				if (Matches(all[i], nameOrPath)) return all[i];
			return null;
		}

		static bool Matches(GameObject go, string nameOrPath)
		{
			return go.activeInHierarchy && (go.name == nameOrPath || go.name == nameOrPath + "(Clone)" || PathOf(go.transform) == nameOrPath);
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		// What a tap does: the method is sent to the object. Without ARG a handler taking a GameObject gets the object
		// itself (as NGUI passes the tapped object); ARG is converted to the handler's parameter (an object's name for a GameObject).
		static void Send(string target, string method, string arg, TextWriter output)
		{
			GameObject go = FindObject(target);
			if (go == null) { output.WriteLine("send: no active object " + target); return; }
			Type param = null;
			bool noArgHandler = false;
			foreach (Component c in go.GetComponents<MonoBehaviour>())
			{
				noArgHandler |= Messages.FindMethod(c.GetType(), method, 0) != null;
				MethodInfo m = Messages.FindMethod(c.GetType(), method, 1);
				if (m != null && param == null) param = m.GetParameters()[0].ParameterType;
			}
			bool received;
			if (arg == null && (noArgHandler || param == null)) received = Messages.Deliver(go, method, null, false);
			else received = Messages.Deliver(go, method, Convert(arg, param, go), true);
			if (!received) output.WriteLine("send: " + target + " has no receiver for " + method);
			Engine.Frame();
		}

		static object Convert(string arg, Type type, GameObject self)
		{
			if (type == null || type == typeof(string)) return arg;
			if (type.IsAssignableFrom(typeof(GameObject))) return arg == null ? self : FindObject(arg);
			if (arg == null) return null;
			if (type.IsEnum) return Enum.Parse(type, arg);
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		// A finger pressed on FROM, moved to where TO is on the screen and lifted there: FROM gets NGUI's OnPress and OnDrag
		// (the move in pixels), each in a frame of its own; the button is up over TO in the last frame.
		static void Drag(string from, string to, TextWriter output)
		{
			GameObject source = FindObject(from), target = FindObject(to);
			if (source == null || target == null) { output.WriteLine("drag: no active object " + (source == null ? from : to)); return; }
			Vector3 start = Camera.main.WorldToScreenPoint(source.transform.position), end = Camera.main.WorldToScreenPoint(target.transform.position);
			UnityEngine.Input.mousePosition = start;
			UnityEngine.Input.SetMouseButton(0, true);
			Messages.Deliver(source, "OnPress", true, true);
			Engine.Frame();
			UnityEngine.Input.mousePosition = end;
			Messages.Deliver(source, "OnDrag", (Vector2)(end - start), true);
			Engine.Frame();
			UnityEngine.Input.SetMouseButton(0, false);
			Messages.Deliver(source, "OnPress", false, true);
			Engine.Frame();
		}

		static void Input(string target, string text, TextWriter output)
		{
			GameObject go = FindObject(target);
			UIInput input = go == null ? null : go.GetComponent<UIInput>();
			UIProgressBar slider = go == null ? null : go.GetComponent<UIProgressBar>();
			if (input == null && slider == null) { output.WriteLine("input: no active UIInput or UISlider on " + target); return; }
			// A slider takes the typed value (0 to 1) as a drag to it would.
			if (slider != null) slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			else input.value = text;
			Engine.Frame();
		}

		// The screen, its popups, GCM's pending local notifications, then the labels.
		static void Show(TextWriter output)
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Engine.Objects)
				if (go.transform.parent == null && go.activeInHierarchy) roots.Add(go);
			if (SYSceneManager.Instance != null) output.WriteLine("screen " + SYSceneManager.Instance.nowLayerIndex);
			if (SYPopupManager.Instance != null)
				foreach (SYLayer layer in new[] { SYPopupManager.Instance.m_PopupLayer, SYPopupManager.Instance.m_tk2dUIPopupLayer })
					for (int i = 0; i < layer.transform.childCount; i++)
						if (layer.transform.GetChild(i).gameObject.activeInHierarchy) output.WriteLine("popup " + layer.transform.GetChild(i).name);
			foreach (GameObject go in Engine.Objects)
				foreach (UniWebView web in go.GetComponents<UniWebView>())
					if (go.activeInHierarchy) output.WriteLine("webview " + web.url);
			if (GUIUtility.systemCopyBuffer != "") output.WriteLine("clipboard " + GUIUtility.systemCopyBuffer);
			foreach (string message in GCM.LocalNotifications) output.WriteLine("notification " + message);
			foreach (GameObject go in roots) ShowLabels(go.transform, go.name, output);
		}

		static void ShowLabels(Transform t, string path, TextWriter output)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.GetComponents<Component>())
			{
				string text = c is UILabel ? ((UILabel)c).text : c is tk2dTextMesh ? ((tk2dTextMesh)c).text : null;
				if (string.IsNullOrEmpty(text) || !((Behaviour)c).enabled) continue;
				output.WriteLine(path + ": " + text.Replace("\r", "").Replace("\n", "\\n"));
			}
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				ShowLabels(child, path + "/" + child.name, output);
			}
		}
	}
}
