// Stand-in for the dreamlo web leaderboard, a server that can't be had here: the service's list is
// kept in this process, one entry per player name, with the higher score kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
	public struct Score
	{
		public string playerName;
		public int score;
		public int seconds;
		public string shortText;
		public string dateString;
	}

	static List<Score> service = new List<Score> ();
	List<Score> scores = new List<Score> ();

	public static dreamloLeaderBoard GetSceneDreamloLeaderboard ()
	{
		return FindObjectOfType<dreamloLeaderBoard> ();
	}

	public void LoadScores ()
	{
		scores = new List<Score> (service);
	}

	public List<Score> ToListHighToLow ()
	{
		List<Score> list = new List<Score> (scores);
		list.Sort ((a, b) => b.score.CompareTo (a.score));
		return list;
	}

	public void AddScore (string playerName, int totalScore, int totalSeconds, string shortText)
	{
		int old = service.FindIndex (s => s.playerName == playerName);
		if (old < 0 || service [old].score < totalScore) {
			Score entry = new Score { playerName = playerName, score = totalScore, seconds = totalSeconds, shortText = shortText, dateString = DateTime.Now.ToString () };
			if (old < 0)
				service.Add (entry);
			else
				service [old] = entry;
		}
		LoadScores ();
	}
}

public class dreamloPromoCode : MonoBehaviour
{
	public static dreamloPromoCode GetSceneDreamloPromoCode ()
	{
		return FindObjectOfType<dreamloPromoCode> ();
	}
}
