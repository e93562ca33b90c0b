/*
 * Main menu controller. Start wires each button to its action plus a click effect, fills in the
 * saved nickname, and on the first visit shows a splash and the nickname prompt. A coroutine keeps
 * the player connected to a lobby, and the region dropdown mirrors and sets the cloud region.
 * Quick match joins a random room, creating a two-player room when none is found; the creator goes
 * to the waiting scene and the joiner to the second-player waiting scene. Car selection steps
 * through indices 0 to 23, clamping or wrapping, and saves the choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using SoccerCar;

using UnityEngine.Events;

using System.Collections.Generic;


public class MainMenu : Photon.PunBehaviour {

	public float timeSplash = 2f;


	public bool rotativeCarSelection = false;

	[System.Serializable]
	public class OnChange : UnityEvent<int>{}
	public OnChange onChangedCar;


	public MainMenuUI mainMenuUI;

	public NetManager netManagerPrefab;

	void Start () {
		// NetManager calls this when the lobby is joined so the region dropdown shows the region
		// actually used.
		NetManager.instance.onJoinLobby = OnConnectToRegion;

		Debug.Log ("OnEnterMainMenu");
		mainMenuUI.leaderboard.onClick.AddListener (GoToLeaderboard);
		mainMenuUI.leaderboard.onClick.AddListener (EffectsManager.OnClickButton);
		mainMenuUI.backCar.onClick.AddListener (ChooseCarBack);
		mainMenuUI.backCar.onClick.AddListener (EffectsManager.OnClickButton);
		
		mainMenuUI.nextCar.onClick.AddListener (ChooseCarNext);
		mainMenuUI.nextCar.onClick.AddListener (EffectsManager.OnClickButton);

	

		mainMenuUI.GoCreateGame.onClick.AddListener (CreateGameMenu);
		mainMenuUI.GoCreateGame.onClick.AddListener (EffectsManager.OnClickButton);
		mainMenuUI.GoFindGame.onClick.AddListener (FindGameMenu);
		mainMenuUI.GoFindGame.onClick.AddListener (EffectsManager.OnClickButton);

		mainMenuUI.GoOptions.onClick.AddListener (OptionsMenu);
		mainMenuUI.GoOptions.onClick.AddListener (EffectsManager.OnClickButton);

	

		mainMenuUI.nickname.onEndEdit.AddListener (OnEndEditNickName);

		mainMenuUI.regions.onValueChanged.AddListener (ConnectToRegion);


		mainMenuUI.QuickMatch.onClick.AddListener (QuickMatch);
		mainMenuUI.QuickMatch.onClick.AddListener (EffectsManager.OnClickButton);

		mainMenuUI.Training.onClick.AddListener (Tranining);
		mainMenuUI.Training.onClick.AddListener (EffectsManager.OnClickButton);

		// Runs for the life of the menu and reconnects whenever the lobby is lost outside a room.
		StartCoroutine (TryJoinLobby ());
		if (!string.IsNullOrEmpty(SoccerCarProperties.GetLocalNickName())) {
			mainMenuUI.nickname.text = SoccerCarProperties.GetLocalNickName();
		}


		// gameInitialized lives on the manager and survives returning to the menu, so the splash
		// and nickname prompt appear only on the first visit.
		if (!SoccerCarManager.instance.gameInitialized) {
			StartCoroutine (DoSplash());
			SoccerCarManager.instance.gameInitialized = true;
			mainMenuUI.InsertNickName.gameObject.SetActive (true);
			mainMenuUI.WaitInsertNickNameBackground.gameObject.SetActive (true);
		} else {
			mainMenuUI.InsertNickName.gameObject.SetActive (false);
			mainMenuUI.WaitInsertNickNameBackground.gameObject.SetActive (false);
		}

	}

	void Update(){

	}
		
	IEnumerator DoSplash(){
		mainMenuUI.splashImage.gameObject.SetActive (true);
		Debug.Log ("Splash Begin");
		// With timeSplash 2 the image fades in over 1 s, then fades out over 1 s and is hidden
		// after 2 s in all.
		mainMenuUI.splashImage.CrossFadeAlpha (1f, (timeSplash/2), false);
		yield return new WaitForSeconds(timeSplash/2);
		mainMenuUI.splashImage.CrossFadeAlpha (0.0f, (timeSplash/2), false);

		yield return new WaitForSeconds(timeSplash/2);
        mainMenuUI.splashImage.gameObject.SetActive (false);
		Debug.Log ("Splash end");
	}



	IEnumerator TryJoinLobby(){
		
		while (true) {
			// Checks every 0.5 s. When out of the lobby and of any room, it reconnects to the best
			// region and waits 5 s before checking again, so an attempt in progress is not cut off.
			if (!PhotonNetwork.insideLobby && !PhotonNetwork.inRoom) {
				Debug.Log ("Trying to Connect best region");
				PhotonNetwork.Disconnect ();
				PhotonNetwork.ConnectUsingSettings (NetManager.instance.gameVersion);
				yield return new WaitForSeconds (5);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void QuickMatch(){
		// Requires text in the nickname field. A failed random join makes Photon call
		// OnPhotonRandomJoinFailed, which creates a room instead.
		if (mainMenuUI.nickname.text == string.Empty) {
			Debug.Log ("Invalid Nickname");
			return;
		}
		PhotonNetwork.JoinRandomRoom();
		SoccerCarManager.instance.ShowLoading (5, () => {
			return PhotonNetwork.inRoom;
		});	

		// Both the loading overlay and this check test PhotonNetwork.inRoom; on success the
		// second-player waiting scene loads, otherwise the failure is logged.
		Utils.ExecuteEach (this, 0.1f, 5, 
			() => {  
				return PhotonNetwork.inRoom;
			},
			() => {
				SoccerCarManager.instance.LoadWaitPlayer2Scene();
			},
			() => {
				Debug.Log("TryQuickMatch Failed");
			}
		);

	}
	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg){
		TryCreateGame ();

	}
	public void TryCreateGame(){
		if (!PhotonNetwork.insideLobby) {
			Debug.Log ("cant create game, not inside lobby");
			return;
		}
		StartCoroutine (TryingCreateGame ());
	}

	IEnumerator TryingCreateGame(){
		RoomOptions options = new RoomOptions ();
		// Two-player rooms named after the local nickname, with this client's ping as a
		// lobby-visible property.
		options.MaxPlayers = 2;
		// Listed for the lobby like CreateGame's rooms, since FindGame reads "Ping" of every room.
		options.CustomRoomPropertiesForLobby = new string[] { "Ping" };
		options.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable ();
		options.CustomRoomProperties.Add ("Ping", PhotonNetwork.GetPing ());
		Debug.Log ("trying to create room");
		PhotonNetwork.CreateRoom (SoccerCarProperties.GetLocalNickName () + " Game", options, TypedLobby.Default);
		int attempts = 0;
		int maxAttemps = 10;
		float step = 0.2f;
		SoccerCarManager.instance.ShowLoading ((maxAttemps * step), () => {
			return PhotonNetwork.inRoom;
		});
		// Checks inRoom up to 11 times, 0.2 s apart, about 2.2 s, while the loading overlay is
		// shown for 10 × 0.2 = 2 s.
		while (true) {
			Debug.Log ("waiting answer to create Game");
			if (PhotonNetwork.inRoom) {
				SoccerCarManager.instance.LoadWaitPlayerScene ();
				yield return new WaitForSeconds (0.5f);
				break;
			}
			attempts++;
			if (attempts > maxAttemps) {
				break;
			}
			yield return new WaitForSeconds (step);
		}

	}

	/// <summary>
	/// Offline mode lets the create-game flow run without a server.
	/// </summary>
	public void Tranining(){
		PhotonNetwork.Disconnect ();
		PhotonNetwork.offlineMode = true;
		SoccerCarManager.instance.LoadCreateGameScene();
	}

	public void CreateGameMenu(){
		if (!PhotonNetwork.insideLobby) {
			Debug.Log ("cant create game not inside lobby");
			return;
		}
		if (SoccerCarProperties.GetLocalNickName() == string.Empty) {
			Debug.Log ("Choose a valid nickName!");
			return;
		}
		SoccerCarManager.instance.LoadCreateGameScene ();
	}

	public void FindGameMenu(){
		// Outside the lobby this only starts joining it, so the button must be pressed again
		// afterwards.
		if (PhotonNetwork.insideLobby == false) {
			Debug.Log ("cant search for game, not inside the lobby");
			PhotonNetwork.JoinLobby ();
			return;
		}
		if (mainMenuUI.nickname.text == string.Empty) {
			Debug.Log ("Choose a valid nickName!");
			return;
		}
		SoccerCarManager.instance.ShowLoading (5, () => {
			 return SoccerCarManager.instance.IsOnScene ("FindGame");
		});
		SoccerCarManager.instance.LoadFindGameScene ();


	}

	public void OptionsMenu(){

		SoccerCarManager.instance.LoadOptionsScene ();

	}
		

	public void OnConnectToRegion(){
		Debug.Log ("OnConnectToRegion = "+ PhotonNetwork.networkingPeer.CloudRegion);
		// The dropdown index is used as the CloudRegionCode value here and in ConnectToRegion.
		mainMenuUI.regions.value = (int)(PhotonNetwork.networkingPeer.CloudRegion);
	}
	public void ConnectToRegion(int indice){
		// Setting the dropdown value in OnConnectToRegion raises onValueChanged; this return stops
		// a reconnect to the region already in use.
		if (indice == (int)(PhotonNetwork.networkingPeer.CloudRegion) ) {
			return;
		}
		CloudRegionCode region = (CloudRegionCode)(indice);
		Debug.Log ("Connecting to regino="+region);
		PhotonNetwork.Disconnect();
		PhotonNetwork.ConnectToRegion (region, NetManager.instance.gameVersion);
		Debug.Log ("OverrideBestCloudServer ");
		// Overriding the best server makes later ConnectUsingSettings calls, such as those in
		// TryJoinLobby, use the chosen region.
		PhotonNetwork.OverrideBestCloudServer (region);
	}

	/// <summary>
	/// Saves the text as typed, empty included; CreateGameMenu checks the saved nickname, while
	/// QuickMatch and FindGameMenu check the field.
	/// </summary>
	public void OnEndEditNickName(string name){
		StartCoroutine (FateNickNameBackground ());
		mainMenuUI.InsertNickName.gameObject.SetActive(false);
		SoccerCarProperties.SetLocalNickName(name);
		Debug.Log ("save nickname="+ SoccerCarProperties.GetLocalNickName());
	}

	IEnumerator FateNickNameBackground(){
		// Fades out over 2 s of unscaled time, then the background is deactivated.
		mainMenuUI.WaitInsertNickNameBackground.CrossFadeAlpha (0f, 2, true);
		yield return new WaitForSeconds(2);
		mainMenuUI.WaitInsertNickNameBackground.gameObject.SetActive (false);
	}

	public void GoToLeaderboard(){
		SoccerCarManager.instance.LoadLeaderBoardScene ();

	}

	public void ChooseCarNext(){
		// With rotation off, 23 + 1 clamps back to 23; with rotation on it wraps to 0.
		int car = SoccerCarProperties.GetLocalCarIndice () + 1;
		if ((rotativeCarSelection) && (car > 23)) {
			car = 0;
		}
		car = Mathf.Clamp (car, 0, 23);  
		ChooseCar (car);
	}

	public void ChooseCar(int car){
		// countrySprites is indexed by car, so it needs at least 24 entries.
		mainMenuUI.countryFlag.sprite = SoccerCarManager.instance.countrySprites [car];
		SoccerCarProperties.SetLocalCarIndice (car);
		if (onChangedCar != null) {
			onChangedCar.Invoke (car);
		}
	}

	public void ChooseCarBack(){
		// With rotation on, 0 − 1 wraps to 23; otherwise the clamp keeps it at 0.
		int car = SoccerCarProperties.GetLocalCarIndice () - 1;
		if ((rotativeCarSelection) && (car < 0)) {
			car = 23;
		}
		car = Mathf.Clamp (car, 0, 23);  
		ChooseCar (car);
	}
	
}
