// Stand-in for the asset-bundle DownloadManager: the bundle list is configuration (no network); a started download
// finishes a few frames later as the engine stand-in's AssetBundle, whose assets are built when loaded.
using System.Collections.Generic;
using UnityEngine;

public class DownloadManager : MonoBehaviour
{
	// The bundles the asset address serves, by name (the ".assetBundle" file is this name plus the extension).
	static readonly string[] BundleNames = {
		"bg_game", "common", "character", "effect_battle", "spine_character", "spine_monster", "spine_npc",
		"effect_common", "popup", "ui_characterSelect", "ui_common", "ui_etc", "ui_game", "ui_guild", "ui_inven",
		"ui_main", "ui_position", "ui_quest", "ui_smithy", "ui_status", "ui_story", "ui_tutorial", "ui_worldmap",
		"icon_dbeast", "icon_head", "icon_item", "icon_job", "icon_weapon", "sound", "ui_event", "ui_pvp"
	};

	// Frames a download takes.
	const int DownloadFrames = 3;
	const string Extension = ".assetBundle";

	static DownloadManager s_instance;

	string m_DownloadRootUrl;
	bool m_ConfigLoading;
	bool m_IsReady;
	List<BundleBuildState> m_BuildStates = new List<BundleBuildState>();
	// Keyed by the file name callers pass ("<bundle>.assetBundle").
	Dictionary<string, int> m_Downloading = new Dictionary<string, int>();
	Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();
	Dictionary<string, string> m_Errors = new Dictionary<string, string>();
	// Bundle names downloaded in this run, standing in for the engine's download cache.
	HashSet<string> m_Cached = new HashSet<string>();

	// Created on first use, kept across scenes.
	public static DownloadManager Instance {
		get {
			if (s_instance == null) {
				GameObject obj = new GameObject("DownloadManager");
				DontDestroyOnLoad(obj);
				s_instance = obj.AddComponent<DownloadManager>();
			}
			return s_instance;
		}
	}

	public bool IsReady {
		get { return m_IsReady; }
	}

	public List<BundleBuildState> BuildStates {
		get { return m_BuildStates; }
	}

	// The asset address comes from the game's settings.
	public void loadConfig()
	{
		loadConfig(GameConfig.getServerInfo().InfoURL);
	}

	// Keeps the address as the download root and takes the bundle list from configuration; IsReady turns true on
	// the next frame. Nothing is fetched from the address.
	public void loadConfig(string url)
	{
		m_DownloadRootUrl = url;
		m_IsReady = false;
		m_ConfigLoading = true;
	}

	public bool IsVersionCached(BundleBuildState buildState)
	{
		return m_Cached.Contains(buildState.bundleName);
	}

	// A name that is not in the bundle list fails at once (GetError); a bundle already here or on its way is left alone.
	public void StartDownload(string url)
	{
		if (m_Bundles.ContainsKey(url) || m_Downloading.ContainsKey(url))
			return;
		m_Errors.Remove(url);
		if (System.Array.IndexOf(BundleNames, BundleName(url)) < 0) {
			m_Errors[url] = "Bundle " + url + " is not in the bundle list of " + m_DownloadRootUrl;
			return;
		}
		m_Downloading[url] = DownloadFrames;
	}

	// Mean progress of the given bundles, 1 for each one that is here.
	public float ProgressOfBundles(string[] urls)
	{
		float sum = 0f;
		foreach (string url in urls) {
			int left;
			if (m_Bundles.ContainsKey(url))
				sum += 1f;
			else if (m_Downloading.TryGetValue(url, out left))
				sum += (float)(DownloadFrames - left) / DownloadFrames;
		}
		return sum / urls.Length;
	}

	public string GetError(string url)
	{
		string error;
		return m_Errors.TryGetValue(url, out error) ? error : null;
	}

	public void StopAll()
	{
		m_Downloading.Clear();
	}

	// The bundle once its download has finished, else null.
	public AssetBundle getAssetBundle(string url)
	{
		AssetBundle bundle;
		return m_Bundles.TryGetValue(url, out bundle) ? bundle : null;
	}

	void Update()
	{
		if (m_ConfigLoading) {
			m_ConfigLoading = false;
			m_BuildStates = new List<BundleBuildState>();
			foreach (string name in BundleNames)
				m_BuildStates.Add(new BundleBuildState { bundleName = name });
			m_IsReady = true;
		}

		List<string> urls = new List<string>(m_Downloading.Keys);
		foreach (string url in urls) {
			int left = m_Downloading[url] - 1;
			if (left > 0) {
				m_Downloading[url] = left;
				continue;
			}
			m_Downloading.Remove(url);
			m_Bundles[url] = new AssetBundle(BundleName(url));
			m_Cached.Add(BundleName(url));
		}
	}

	static string BundleName(string url)
	{
		return url.EndsWith(Extension) ? url.Substring(0, url.Length - Extension.Length) : url;
	}
}
