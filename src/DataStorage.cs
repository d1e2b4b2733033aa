using UnityEngine;

/// <summary>
/// The game's storage, kept in PlayerPrefs. put(key, int) stores an int that PlayerPrefs.GetInt reads.
/// </summary>
public class DataStorage {
	public static string get(string key) {
		return PlayerPrefs.GetString(key);
	}

	public static void put(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	public static void put(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static bool exist(string key) {
		return PlayerPrefs.HasKey(key);
	}
}
