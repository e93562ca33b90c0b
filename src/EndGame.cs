/*
 * Shows the final score as server name, score, "x", client name and score. It publishes to the
 * leaderboard only when not offline. It turns the end-game ad on at start and off in OnDisable.
 */
using UnityEngine;
using System;

[Serializable]
public class EndGameUI{
	public UnityEngine.UI.Text winText;
	public UnityEngine.UI.Button BackMainMenu;
}

public class EndGame : MonoBehaviour {
	
	public EndGameUI endGameUI;
	// Use this for initialization
	void Start () {
		endGameUI.BackMainMenu.onClick.AddListener (BackMainMenu);
		endGameUI.winText.text = 
			SoccerCarProperties.GetServerNickName() +" "+SoccerCarProperties.GetServerScore()+" x "+ SoccerCarProperties.GetClientNickName() +
				" "+SoccerCarProperties.GetClientScore();
		if (!PhotonNetwork.offlineMode) {
			LeaderBoard.PublishScore();
		}
		SoccerCarManager.instance.ShowAdEndGame (true);
	}
	void OnDisable(){
		SoccerCarManager.instance.ShowAdEndGame (false);
	}
	// Update is called once per frame
	void Update () {}
	/// <summary>
	/// Back to main menu.
	/// </summary>
	void BackMainMenu(){
		SoccerCarManager.instance.ShowAdmOnQuitGame (true);
		// Leaves the room before loading the main scene.
		PhotonNetwork.LeaveRoom ();
		SoccerCarManager.instance.LoadMainScene ();

	}
}
