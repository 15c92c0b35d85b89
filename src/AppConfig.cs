using UnityEngine;

// The game's settings, kept in PlayerPrefs.
public class AppConfig {

	public static AppConfig inst = new AppConfig();

	public string ServerAddress {
		get { return PlayerPrefs.GetString("ServerAddress", "127.0.0.1"); }
	}

	// the chosen character slot
	public int LobbyCharSlot() { return PlayerPrefs.GetInt("LobbyCharSlot", 0); }

	public string Nickname() { return PlayerPrefs.GetString("Nickname", "Guest"); }

	// the last match outcome: 1 kicked, 2 matching failed, 3 match already started
	public int GetMatchFail() { return PlayerPrefs.GetInt("MatchFail", 0); }
	public void SetMatchFail(int value) { PlayerPrefs.SetInt("MatchFail", value); }
}
