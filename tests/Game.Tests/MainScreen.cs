using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	// A game started as the player starts it (server stand-in in-process, the first scene, the README's typed commands)
	// and taken to the main screen, shared by the tests of one class (xunit IClassFixture).
	public class MainScreen : IDisposable
	{
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		public GameServer Server { get; private set; }

		public MainScreen() : this(null) { }

		// dataDir: the server stand-in's data folder (null: its default data).
		protected MainScreen(string dataDir)
		{
			Server = GameServer.Start(0, dataDir);
			Launch();
			ToMainScreen();
		}

		// A new launch of the player on the same prefs file and the same server.
		public void Launch()
		{
			Launch(m_Dir, Server.Port);
		}

		// A launch of the player with its prefs and data in dir, on the server stand-in at that port.
		public static void Launch(string dir, int port)
		{
			Engine.Reset();
			Directory.CreateDirectory(dir);
			PlayerPrefs.FilePath = Path.Combine(dir, "prefs.json");
			Application.persistentDataPath = dir;
			Player.Settings.ServerAddress = "http://127.0.0.1:" + port + "/";
			Player.Scene.Build();
		}

		// From launch through the server choice (the real server), the start screens, the terms (first launch only) and login to the main screen.
		public void ToMainScreen()
		{
			ToTouchToStart();
			Run("send First_Loading OnClick", "wait");
		}

		// From launch through the server choice, the start screens and the terms (first launch only) to "touch to start".
		public static void ToTouchToStart()
		{
			RunLines("frames 5", "send ChoiceServerUI btnReal", "send LanguageUI btnEN", "frames 100", "wait", "frames 30");
			if (Player.Program.FindObject("TermsUI") != null) RunLines("send TermsUI OnOkClick", "frames 20");
		}

		// Typed commands as the player runs them; returns what they printed.
		public string Run(params string[] lines)
		{
			return RunLines(lines);
		}

		// The same, for a test class without this fixture.
		public static string RunLines(params string[] lines)
		{
			StringWriter output = new StringWriter();
			foreach (string line in lines)
				Player.Program.Execute(line, output);
			return output.ToString();
		}

		// Typed commands with what they printed, including the commands the in-process server answered.
		public string RunWithConsole(params string[] lines)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { output.Write(Run(lines)); }
			finally { Console.SetOut(console); }
			return output.ToString();
		}

		// Auto battle, one turn of auto at a time (at most eight), until the win effect shows.
		public void AutoBattleUntilWon()
		{
			for (int i = 0; i < 8 && Player.Program.FindObject("EffectBattleWin") == null; i++)
				Run("send GameUI OnAutoClick", "frames 150", "wait");
		}

		// The open popup of that kind (null: none).
		public static T Popup<T>() where T : Component
		{
			return SYPopupManager.Instance.m_PopupLayer.GetComponentInChildren<T>();
		}

		public static bool HasPopup<T>() where T : Component
		{
			return Popup<T>() != null;
		}

		// The shown rows of that kind on the screen and its popups.
		public static List<T> Rows<T>() where T : Component
		{
			List<T> rows = new List<T>();
			foreach (GameObject layer in new[] { SYSceneManager.Instance.NowLayer_UI, SYPopupManager.Instance.m_PopupLayer.gameObject })
				foreach (T row in layer.GetComponentsInChildren<T>())
					if (row.gameObject.activeInHierarchy) rows.Add(row);
			return rows;
		}

		public void Dispose()
		{
			Server.Stop();
			Engine.Reset();
		}
	}

	// A new player's game (the server stand-in's data_newplayer set over its data) for one test class: each test
	// launches it anew to the character choice.
	public abstract class NewPlayerGame : IDisposable
	{
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), "newplayer-" + Guid.NewGuid().ToString("N"));
		protected readonly GameServer m_Server = GameServer.Start(0, null, "data_newplayer");

		// From launch through the start screens and the terms to the touch that checks the account.
		protected void ToCharacterChoice()
		{
			MainScreen.Launch(m_Dir, m_Server.Port);
			MainScreen.ToTouchToStart();
			MainScreen.RunLines("send First_Loading OnClick", "wait");
		}

		public void Dispose()
		{
			m_Server.Stop();
			Engine.Reset();
		}
	}
}
