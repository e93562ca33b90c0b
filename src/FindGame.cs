/*
 * Fills the room browser from Photon's room list, rewriting the table's name and ping arrays every
 * 1/updateRoomsFrequency seconds (0.5 gives 2 seconds). Selecting a row joins that room by name.
 * TryEnterOnGame then polls for entry every 0.4 seconds, loading the second player's waiting scene
 * on success or giving up after about five seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class FindGameUI{
	public MyTableViewController tableView;
	public UnityEngine.UI.Button backMainMenu;
}

public class FindGame : MonoBehaviour {
	public FindGameUI findGameUI;

	public string FindGameChoosed = "TestGame";
	public float updateRoomsFrequency = 0.5f;

	void Start () {
		SoccerCarManager.instance.ShowAdFindGame (true);
		findGameUI.backMainMenu.onClick.AddListener (BackFindGameToMainMenu);
		findGameUI.tableView.onSelectRow.AddListener (JoinGame);
		StartCoroutine (UpdateRooms ());
	}
	void OnDisable(){
		SoccerCarManager.instance.ShowAdFindGame (false);
	}

	IEnumerator UpdateRooms() {
		while(true) {
			// Name and ping arrays share the room list's order, so a row index matches a room
			// index.
			RoomInfo[] photonRooms = PhotonNetwork.GetRoomList();
			string[] roomNames = new string[photonRooms.Length];
			string[] roomPings = new string[photonRooms.Length];
			for (int i = 0; i < photonRooms.Length; i++) {
			   	// Needs an int "Ping" property on every room, which CreateGame and quick match store.
			   	string ping = ((int)photonRooms [i].customProperties ["Ping"]).ToString ();
			   	
				roomPings [i] = ping;
				roomNames[i] = photonRooms[i].name;
			 }
			findGameUI.tableView.rowNames = roomNames;
			findGameUI.tableView.rowPings = roomPings;
			yield return new WaitForSeconds(1/updateRoomsFrequency);
		}
	}

	public void JoinGame(int room){
		Debug.Log ("Select to join room="+room);

		// The selected row is used as an index into the room list fetched again now.
		RoomInfo[] photonRooms = PhotonNetwork.GetRoomList();
		FindGameChoosed = photonRooms[room].name;
		EnterGame ();
	}

	public void BackFindGameToMainMenu(){
		SoccerCarManager.instance.LoadMainScene ();

	}

	public void EnterGame(){
		StartCoroutine (TryEnterOnGame ());
	}
	IEnumerator TryEnterOnGame(){
		// A player already in a room skips joining and loading.
		if (PhotonNetwork.inRoom) {
			Debug.Log ("TryEnterOnGame: already in a room="+PhotonNetwork.room.name);
			yield break;
		}

		Debug.Log ("trying to join room="+FindGameChoosed);
		PhotonNetwork.JoinRoom (FindGameChoosed);
		Debug.Log ("Begin TryJoiningRoom");
		SoccerCarManager.instance.ShowLoading (5f, ()=>{ return PhotonNetwork.inRoom;}, 0f);
		float time = 0f;
		float maxTime =5f;
		while ( true) {
			if ( PhotonNetwork.inRoom ){
				SoccerCarManager.instance.LoadWaitPlayer2Scene ();
				break;
			}

			// Time advances 0.4 per pass; on the thirteenth pass it reaches 5.2 and exceeds 5.
			// That gives twelve waits, about 4.8 seconds.
			time = time + 0.4f;
			if (time >maxTime ){
				Debug.Log("Failed to find game");
				break;
			}
			
			yield return new WaitForSeconds(0.4f);
		} 

		Debug.Log ("End TryJoiningRoom");
		
	}

}
