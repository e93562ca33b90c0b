using UnityEngine;

/// <summary>
/// The game's shared values: nicknames and the car in player properties, scores, winner and match
/// length in room properties (through NetManager), local settings in PlayerPrefs.
/// </summary>
public static class SoccerCarProperties
{
	public static bool allowSound = true;
	public static bool showFPS;

	public static void SetLocalNickName (string nickname)
	{
		NetManager.SetLocalPlayerProperty ("NickName", nickname);
	}

	// An unset nickname reads as string.Empty, which MainMenu compares with.
	public static string GetLocalNickName ()
	{
		return NetManager.GetLocalPlayerProperty<string> ("NickName") ?? string.Empty;
	}

	public static string GetServerNickName ()
	{
		return NetManager.GetMasterClientPlayerProperty<string> ("NickName") ?? string.Empty;
	}

	public static string GetClientNickName ()
	{
		return NetManager.GetNoMasterClientPlayerProperty<string> ("NickName") ?? string.Empty;
	}

	public static void SetLocalCarIndice (int car)
	{
		NetManager.SetLocalPlayerProperty ("CarIndice", car);
	}

	public static int GetLocalCarIndice ()
	{
		return NetManager.GetLocalPlayerProperty<int> ("CarIndice");
	}

	// Scores live in the room, so each match starts at 0.
	public static void SetServerScore (int score)
	{
		NetManager.SetRoomProperty ("ServerScore", score);
	}

	public static int GetServerScore ()
	{
		return NetManager.GetRoomProperty<int> ("ServerScore");
	}

	public static void SetClientScore (int score)
	{
		NetManager.SetRoomProperty ("ClientScore", score);
	}

	public static int GetClientScore ()
	{
		return NetManager.GetRoomProperty<int> ("ClientScore");
	}

	/// <summary>
	/// The master client plays the server side.
	/// </summary>
	public static int GetLocalScore ()
	{
		return PhotonNetwork.isMasterClient ? GetServerScore () : GetClientScore ();
	}

	public static void SetWinner (string nickname)
	{
		NetManager.SetRoomProperty ("Winner", nickname);
	}

	/// <summary>
	/// Set before the room exists, the value goes to PlayerPrefs as text (NetManager.SetRoomProperty).
	/// </summary>
	public static void SetGameTimer (float seconds)
	{
		NetManager.SetRoomProperty ("GameTimer", seconds);
	}

	public static float GetGameTimer ()
	{
		float seconds = NetManager.GetRoomProperty<float> ("GameTimer");
		if (seconds <= 0)
			float.TryParse (PlayerPrefs.GetString ("GameTimer"), out seconds);
		return seconds;
	}

	public static void SetAutoTargetBoost (bool on)
	{
		PlayerPrefs.SetInt ("AutoTargetBoost", on ? 1 : 0);
	}

	public static bool GetAutoTargetBoost ()
	{
		return PlayerPrefs.GetInt ("AutoTargetBoost") == 1;
	}
}
