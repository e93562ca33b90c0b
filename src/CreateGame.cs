/*
 * Runs the create-game menu. Start attaches the button and dropdown listeners, then applies the
 * dropdown's current selection so a match length is stored even if the player never touches it.
 * TryCreateGame needs lobby access or offline mode and a non-empty room name. It then creates a
 * two-player Photon room that lists the creator's ping in the lobby. Finally it starts a
 * 0.1/5-second check on room entry that loads the waiting scene, alongside a five-second loading
 * overlay.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class CreateGameUI{
	public UnityEngine.UI.InputField gameName;
	public UnityEngine.UI.Button createGame;
	public UnityEngine.UI.Button BackMainMenu;
	public UnityEngine.UI.Dropdown gameTimer;
}

public class CreateGame : MonoBehaviour {
	/// <summary>
	/// Os elementos da interface
	/// </summary>
	public CreateGameUI createGameUI;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		Debug.Log ("CreateGameMenu Start");
		createGameUI.BackMainMenu.onClick.AddListener (BackCreateGameToMainMenu);
		createGameUI.createGame.onClick.AddListener (TryCreateGame);
		createGameUI.gameTimer.onValueChanged.AddListener (ChooseGameTimer);
		// onValueChanged fires only on a change, so the initial value is pushed here.
		ChooseGameTimer (createGameUI.gameTimer.value);
	}

	/// <summary>
	/// Maps a dropdown index to seconds; for example, index 3 stores 300. Any index outside 0 to 4
	/// leaves the stored timer unchanged.
	/// </summary>
	public void ChooseGameTimer(int time){
		switch(time){
		case 0:
			SoccerCarProperties.SetGameTimer( 60);
			break;
		case 1:
			SoccerCarProperties.SetGameTimer(120);
			break;
		case 2:
			SoccerCarProperties.SetGameTimer(180);
			break;
		case 3:
			SoccerCarProperties.SetGameTimer(300);
			break;
		case 4:
			SoccerCarProperties.SetGameTimer(600);
			break;
		}
	}

	/// <summary>
	/// Back to main menu button.
	/// </summary>
	public void BackCreateGameToMainMenu(){
		SoccerCarManager.instance.LoadMainScene();
	}

	/// <summary>
	/// This method is called when create game button is pressed
	/// It will call CreateRoom 
	/// </summary>
	public void TryCreateGame(){
		if ( !PhotonNetwork.insideLobby && !PhotonNetwork.offlineMode){
			Debug.Log ("cant create game, not inside lobby");
			return;
		}

		// Verifica se o nome da sala é válida
		
		if (createGameUI.gameName.text == string.Empty){
			Debug.Log ("Cant creaate room, empty room name");
			return;
		}

		RoomOptions options = new RoomOptions();
		options.MaxPlayers = 2;
		// Listing "Ping" for the lobby lets the room browser read it from each room without
		// joining.
		options.CustomRoomPropertiesForLobby = new string[] { "Ping" };
		options.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
		Debug.Log ("Setting ping value of room to =" + PhotonNetwork.GetPing ());
		options.CustomRoomProperties.Add ("Ping", PhotonNetwork.GetPing ());

		// enters the new game created
		PhotonNetwork.CreateRoom (createGameUI.gameName.text, options, TypedLobby.Default);

		
		// The first lambda tests for room entry, the second loads the waiting scene and the third
		// logs failure.
		SoccerCar.Utils.ExecuteEach(this, 0.1f, 5f, 
		                            ()=>{ return PhotonNetwork.inRoom;},
		                            ()=>{  
			                      		SoccerCarManager.instance.LoadWaitPlayerScene();
		                            },
		                            ()=>{ Debug.Log("failed to create room");
		});
		SoccerCarManager.instance.ShowLoading (5f, ()=>{ return PhotonNetwork.inRoom;}, 0f);
	}
}
