/*
 * Wraps five PlayerPrefs keys as static properties, each key spelled the same as its property. The
 * int Language reads 0 when unset.
 */
using UnityEngine;

/// <summary>
/// The settings the game keeps in PlayerPrefs; unset strings read as string.Empty.
/// </summary>
public static class PlayerPrefsAdapter
{
	public static int Language
	{
		get { return PlayerPrefs.GetInt("Language"); }
		set { PlayerPrefs.SetInt("Language", value); }
	}

	/// <summary>
	/// Values are saved under this exact key string, so changing it would leave existing saved
	/// values unread.
	/// </summary>
	public static string PlayFabJosnString
	{
		get { return PlayerPrefs.GetString("PlayFabJosnString"); }
		set { PlayerPrefs.SetString("PlayFabJosnString", value); }
	}

	public static string GamesInfoJSON
	{
		get { return PlayerPrefs.GetString("GamesInfoJSON"); }
		set { PlayerPrefs.SetString("GamesInfoJSON", value); }
	}

	public static string PlayFabVersion
	{
		get { return PlayerPrefs.GetString("PlayFabVersion"); }
		set { PlayerPrefs.SetString("PlayFabVersion", value); }
	}

	public static string PlayFabContentVersion
	{
		get { return PlayerPrefs.GetString("PlayFabContentVersion"); }
		set { PlayerPrefs.SetString("PlayFabContentVersion", value); }
	}
}
