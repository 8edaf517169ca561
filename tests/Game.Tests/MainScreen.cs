using System;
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
			Engine.Reset();
			Directory.CreateDirectory(m_Dir);
			PlayerPrefs.FilePath = Path.Combine(m_Dir, "prefs.json");
			Application.persistentDataPath = m_Dir;
			Player.Settings.ServerAddress = "http://127.0.0.1:" + Server.Port + "/";
			Player.Scene.Build();
		}

		// From launch through the server choice (the real server), the start screens, the terms (first launch only) and login to the main screen.
		public void ToMainScreen()
		{
			Run("frames 5", "send ChoiceServerUI btnReal", "send LanguageUI btnEN", "frames 100", "wait", "frames 30");
			if (Player.Program.FindObject("TermsUI") != null) Run("send TermsUI OnOkClick", "frames 20");
			Run("send First_Loading OnClick", "wait");
		}

		// Typed commands as the player runs them; returns what they printed.
		public string Run(params string[] lines)
		{
			StringWriter output = new StringWriter();
			foreach (string line in lines)
				Player.Program.Execute(line, output);
			return output.ToString();
		}

		public void Dispose()
		{
			Server.Stop();
			Engine.Reset();
		}
	}
}
