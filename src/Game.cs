/*
 * Runs the match scene on each peer: if no connection exists it switches to offline mode and joins
 * a local room. The master client adds a GameController, which spawns the ball and the master's
 * car, while other peers spawn only their own car. Each frame it advances this peer's own match
 * clock and shows the local car's boost. The PunRPC methods are broadcast by GameController and
 * drive the scoreboard, goal banner, countdown and end screen, enabling or disabling the local
 * car's controller as they go. Cars and ball are found by scene search and cached once found.
 */
using SoccerCar;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Game : Photon.PunBehaviour {
	public GameObject prefabBall;
	public GameObject prefabCar;

	public Transform ReSpawnServer;
	public Transform ReSpawnClient;
	public Transform spawnBall;

	public float timeGame;
	public float MaxTimeGame = 300;

	public int spawnWaitTime = 3;
	public int  endTimerWaitTime = 3;
	public float goaaalShowtime = 3;

	private Ball _myBall;
	private NetCar _serverCar;
	private NetCar _clientCar;

	public GameUI gameUI;

	/// <summary>
	/// Searched for again on every access while no Ball exists in the scene, then cached.
	/// </summary>
	public Ball myBall {
		get {
			if (_myBall == null) {
				_myBall = FindObjectOfType<Ball>();
			}
			return _myBall;
		} 
	}

	public NetCar serverCar {
		get {
			if (_serverCar == null) {
				// The server car is the first car whose PhotonView owner is the master client.
				_serverCar =  FindObjectsOfType<NetCar> ().ToList ().Find (car => car.photonView.owner.isMasterClient);
			}
			return _serverCar;
		}
	}

	public NetCar clientCar {
		get {
			if (_clientCar == null) {
				// The first car not owned by the master client; in a two-player room that is the
				// joining player's car.
				_clientCar =  FindObjectsOfType<NetCar> ().ToList ().Find (car => !car.photonView.owner.isMasterClient);
			}
			return _clientCar;
		}
	}

	public NetCar myCar {
		get {
			return PhotonNetwork.isMasterClient ? serverCar : clientCar;
		}
	}

	void Start(){
		// Offline mode lets the same networked code run alone, with the local player acting as
		// master client.
		if (PhotonNetwork.connectionState == ConnectionState.Disconnected) {
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.JoinRoom ("OfflineGame");
		}

		if (!PhotonNetwork.inRoom) {
			Debug.Log("GAme: Not Inside Room!");
		}

		gameUI.quit.onClick.AddListener (BackToMainMenu);


		// Both paths spawn a car at the origin; the ReSpawn RPCs sent by GameController then place
		// the cars.
		if (PhotonNetwork.isMasterClient) {
			gameObject.AddComponent<GameController>();
		} else {
			PhotonNetwork.Instantiate(prefabCar.name, Vector3.zero,Quaternion.identity, 0);
		}
		UpdateScoreBoard();
		EffectsManager.OnGameStart ();
	}

	void Update(){
		UpdateTime ();
		if (myBall != null) {
			gameUI.ballOwner.text = "BallOwner="+ (myBall.photonView.isMine ? "Mine" : "Other");
		}
		// Read every frame, so the local car must already exist once the scene is running.
		gameUI.boost.fillAmount = myCar.myControllerCar.boostFuel;

	}

	void UpdateTime(){
		// The clock is kept separately on each peer; only the master's GameController compares it
		// with MaxTimeGame to end the match.
		timeGame += Time.deltaTime;
		gameUI.timer.text = Utils.SecondsToTimer(timeGame,"{0:D2}:{1:D2}");
	}

	public void BackToMainMenu(){
		PhotonNetwork.LeaveRoom ();
		SoccerCarManager.instance.LoadMainScene ();
	}

	/// <summary>
	/// Reaches every Gate in the scene, so all goals are switched together.
	/// </summary>
	public void SetAllowGoalAtGates(bool on){
		Gate[] gates = GameObject.FindObjectsOfType<Gate> ();
		foreach (Gate gate in gates) {
			gate.allowGoal = on;
		}

	}

	[PunRPC]
	public void UpdateScoreBoard(){
		gameUI.scoreBoard.text = SoccerCarProperties.GetServerNickName() +" "+ SoccerCarProperties.GetServerScore() +" x "+ SoccerCarProperties.GetClientScore() +" "+ SoccerCarProperties.GetClientNickName();
	}

	[PunRPC]
	public void ShowGoal(string nick){
		StartCoroutine (ShowingGoal(nick));
	}
	/// <summary>
	/// The banner stays up for goaaalShowtime seconds, which matches GameController's delay before
	/// the respawn.
	/// </summary>
	IEnumerator ShowingGoal(string nick){
		Debug.Log ("Begin Goaaal");
		EffectsManager.OnGoal ();
		gameUI.goaal.gameObject.SetActive (true);
		gameUI.goaal.text = "Goooooal " + nick;

		yield return new WaitForSeconds(goaaalShowtime);
		gameUI.goaal.gameObject.SetActive (false);
		Debug.Log ("End Goaaal");
	}

	[PunRPC]
	public void ShowEndGame(){
		SetAllowGoalAtGates (false);
		EffectsManager.OnGameEnd ();
		StartCoroutine (ShowingTimeIsUp());
		Utils.ExecuteIn (this, endTimerWaitTime, () => {
			SoccerCarManager.instance.LoadEndGameScene();
		});
	}

	IEnumerator ShowingTimeIsUp(){
		gameUI.TimeIsUp.gameObject.SetActive (true);
		myCar.myControllerCar.enabled = false;
		yield return new WaitForSeconds(endTimerWaitTime);
		gameUI.TimeIsUp.gameObject.SetActive (false);
	}



	[PunRPC]
	public void ShowCountdown(){
		StartCoroutine (ShowingCountdown());
	}

	/// <summary>
	/// Counts up from 1 with one second per number; with spawnWaitTime 3 it shows 1, 2, 3, then
	/// "GO!" after 3 s, unlocks the car at GO, and hides the counter 1 s later.
	/// </summary>
	IEnumerator ShowingCountdown(){
		Debug.Log ("GET READY");
		myCar.myControllerCar.enabled = false;
		gameUI.count.gameObject.SetActive (true);
		for (int i = 1 ; i < (spawnWaitTime + 1) ; i++) {
			gameUI.count.text = i.ToString();
			yield return new WaitForSeconds(1);
		}
		myCar.myControllerCar.enabled = true;
		gameUI.count.text = "GO!";
		EffectsManager.OnStartMatch ();
		yield return new WaitForSeconds (1);
		gameUI.count.gameObject.SetActive (false);
		Debug.Log ("End ShowCountTime");
	}

	public NetCar	GetCarToCollideToBall(){
		// With no client car it returns the cached server-car field.
		if (clientCar == null) {
			return _serverCar;
		}
		// Velocity dotted with the vector from ball to car. Moving toward the ball gives a
		// negative value, so the smaller value wins.
		float dotProdA = Vector3.Dot (serverCar.myRigidBody.velocity, (serverCar.myRigidBody.position - myBall.transform.position));
		float dotProdB = Vector3.Dot (clientCar.myRigidBody.velocity, (clientCar.myRigidBody.position - myBall.transform.position));
		if (dotProdA < dotProdB) {
			return serverCar;
		} else {
			return clientCar;
		}
	}

	/// <summary>
	/// Compares each car's mydistanceToTheBall; equal distances go to the client car, and null
	/// comes back only when no server car is found.
	/// </summary>
	public NetCar GetNearestCarToBall(){
		if ((clientCar == null) && (serverCar != null)) {
			return serverCar;
		}
		if ((serverCar == null) ) {
			return null;
		}
		if (serverCar.mydistanceToTheBall < clientCar.mydistanceToTheBall) {
			return serverCar;
		} else {
			return clientCar;
		}
	}
}
