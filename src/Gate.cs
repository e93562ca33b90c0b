/*
 * A goal trigger: when a Ball enters while goals are allowed, it credits goalTeam through
 * GameController, slows the ball and asks the manager to disable gates. DiableGateAwhile blocks
 * goals for the banner plus the countdown and then allows them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gate : MonoBehaviour {
	private Game _game;
	private GameController _gameController;
	public SoccerCarTeam goalTeam;
	public bool allowGoal = true;
	public float veloctiyBallOnGoalModifier = 0.5f;

	private Game game {
		get {
			if (_game == null) {
				_game = FindObjectOfType<Game> ();
			}
			return _game;
		}
	}
	private GameController gameController {
		get {
			if (_gameController == null) {
				_gameController = FindObjectOfType<GameController> ();
			}
			return _gameController;
		}
	}

	IEnumerator waitATime(){
		// With both settings at 3 this blocks goals for 6 s, the goal banner followed by the
		// respawn countdown.
		yield return new WaitForSeconds (game.goaaalShowtime + game.spawnWaitTime);
		allowGoal = true;
	}

	public void DiableGateAwhile(){
		allowGoal = false;
		StartCoroutine (waitATime());
	}

	void OnTriggerEnter(Collider other) {
		Ball ball = other.GetComponent<Ball> ();

		if (ball != null) {
			if (allowGoal) {
				Debug.Log ("Gate detected goal team=" + goalTeam);
				gameController.BallEnterGate (goalTeam);
				// The default modifier of 0.5 halves the ball's speed as it enters.
				ball.myRigidBody.velocity = ball.myRigidBody.velocity * veloctiyBallOnGoalModifier;
				SoccerCarManager.instance.DiableGates ();
			} else {
				Debug.Log ("Gate: not Allowed goal!");
			}
		}

	}
}
