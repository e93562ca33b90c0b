/*
 * Referee logic that Game adds on the master client. On start it takes the match length from
 * shared properties, spawns the ball and the master's car, respawns everything and starts a loop
 * that hands ball ownership to whichever player's car is nearest. Gates report goals here; the
 * score is raised, scoreboard and goal banner are broadcast, and a respawn follows after the
 * banner. Once Game's clock passes MaxTimeGame it chooses the winner a single time and broadcasts
 * the end of the match.
 */
using SoccerCar;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {
	private Game _game;

	/// <summary>
	/// Keeps the end-of-match RPC from firing again, since Update keeps running after the time runs
	/// out.
	/// </summary>
	private bool gameend = false;
	public Game game {
		get {
			if (_game == null) {
				_game = FindObjectOfType<Game> ();
			}
			return _game;
		}
	}

	void Start () {			
		// A stored timer of zero or less leaves the inspector value of MaxTimeGame in place.
		if (SoccerCarProperties.GetGameTimer () > 0f) {
			game.MaxTimeGame = SoccerCarProperties.GetGameTimer ();
		}
		Debug.Log ("MatimeGame read from props="+ game.MaxTimeGame);
		PhotonNetwork.Instantiate (game.prefabBall.name, Vector3.zero,Quaternion.identity, 0);
		PhotonNetwork.Instantiate(game.prefabCar.name, Vector3.zero,Quaternion.identity, 0);
		Respawn ();
		StartCoroutine (ControlBallOwner ());
	}

	void Update(){
		if (game.timeGame > game.MaxTimeGame && !gameend) {
			gameend = true;
			// The comparison is strict, so a draw goes to Client: 2 to 2 names the client the
			// winner.
			TeamWins ((SoccerCarProperties.GetServerScore () > SoccerCarProperties.GetClientScore ()) ? SoccerCarTeam.Server : SoccerCarTeam.Client);
		
		}
	}

	void TeamWins(SoccerCarTeam team){
		Debug.Log ("Game TeamWinner="+team);
		SoccerCarProperties.SetWinner ((team == SoccerCarTeam.Server)? SoccerCarProperties.GetServerNickName() : SoccerCarProperties.GetClientNickName() );
		game.photonView.RPC ("ShowEndGame",PhotonTargets.All);
	}

	public void BallEnterGate(SoccerCarTeam team){
		Debug.Log ("manager MakeGoal=" + team);
		string nick = (team == SoccerCarTeam.Server)? SoccerCarProperties.GetServerNickName() : SoccerCarProperties.GetClientNickName() ;

		if (team == SoccerCarTeam.Server) {
			SoccerCarProperties.SetServerScore (SoccerCarProperties.GetServerScore() + 1) ;
		} else {
			SoccerCarProperties.SetClientScore (SoccerCarProperties.GetClientScore() + 1);
		}
		// The respawn waits for the goal banner to finish before starting the next countdown.
		Utils.ExecuteIn (this, game.goaaalShowtime, () => 
		{
			Respawn();
		});

		game.photonView.RPC ("UpdateScoreBoard", PhotonTargets.All);
		game.photonView.RPC ("ShowGoal",PhotonTargets.All,nick);
	}

	void Respawn(){
		// Every ReSpawn goes to all peers; the client car is skipped when playing alone, and the
		// countdown locks controls again for spawnWaitTime seconds.
		game.myBall.photonView.RPC ("ReSpawn",PhotonTargets.All);
		game.serverCar.photonView.RPC ("ReSpawn",PhotonTargets.All);
		if (game.clientCar != null) {
			game.clientCar.photonView.RPC ("ReSpawn",PhotonTargets.All);
		}
		game.photonView.RPC ("ShowCountdown",PhotonTargets.All);
	}

	IEnumerator ControlBallOwner(){
		yield return new WaitForSeconds (1);
		// Polls every 0.2 s; after a transfer it waits an extra second, so two transfers are at
		// least 1.2 s apart.
		while (true) {
			if ((game.clientCar == null) ||(game.serverCar == null)) {
				yield return new WaitForSeconds (0.2f);
			}
			NetCar newOwner = game.GetNearestCarToBall ();
			if (newOwner.photonView.owner.ID != game.myBall.photonView.owner.ID) {
				TakeBallOwnerShip (newOwner.photonView.owner);
				yield return new WaitForSeconds (1);
			}
			yield return new WaitForSeconds (0.2f);
		}
	}

	void TakeBallOwnerShip(PhotonPlayer newOwner){
		game.myBall.photonView.TransferOwnership (newOwner);
	}
}
