/*
 * Wraps the scene's leaderboard component: on Start it loads the stored scores, and publishing
 * adds this match's local score to the player's stored total. The static helpers look the instance
 * up in the scene on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderBoard : MonoBehaviour {
	private dreamloLeaderBoard mydreamloLeaderBoard;
	private dreamloPromoCode mydreamloPromoCode;
	void Start () {
		mydreamloLeaderBoard = dreamloLeaderBoard.GetSceneDreamloLeaderboard ();
		mydreamloPromoCode = dreamloPromoCode.GetSceneDreamloPromoCode ();
		mydreamloLeaderBoard.LoadScores ();

	}
	public List<dreamloLeaderBoard.Score> GetMyScoreList(){
		List<dreamloLeaderBoard.Score> result = mydreamloLeaderBoard.ToListHighToLow ();

		return result;
	}

	public int GetMyScore(){
		string mynickname = SoccerCarProperties.GetLocalNickName ();
		// Matches the local nickname against playerName in the list loaded at Start.
		dreamloLeaderBoard.Score oldScore = mydreamloLeaderBoard.ToListHighToLow().Find(s => s.playerName == mynickname);
		return oldScore.score;
	}

	public void PublishMyScore(){
		// Publishes a running total: a stored 10 plus a local match score of 3 sends 13, with the
		// car index as text.
		mydreamloLeaderBoard.AddScore (SoccerCarProperties.GetLocalNickName (), GetMyScore()+SoccerCarProperties.GetLocalScore (),0,SoccerCarProperties.GetLocalCarIndice().ToString());
	}
	public static void PublishScore(){
		FindObjectOfType<LeaderBoard> ().PublishMyScore ();
	}
	public static List<dreamloLeaderBoard.Score> GetScoreList(){
		return FindObjectOfType<LeaderBoard> ().GetMyScoreList ();
	}
}
