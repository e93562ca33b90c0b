using UnityEngine;

/// <summary>
/// The match ball. GameController sends ReSpawn to every peer after a goal.
/// </summary>
public class Ball : Photon.PunBehaviour
{
	private Game _game;
	private Rigidbody _myRigidBody;

	private Game game {
		get {
			if (_game == null) {
				_game = FindObjectOfType<Game> ();
			}
			return _game;
		}
	}

	public Rigidbody myRigidBody {
		get {
			if (_myRigidBody == null) {
				_myRigidBody = GetComponent<Rigidbody> ();
			}
			return _myRigidBody;
		}
	}

	[PunRPC]
	void ReSpawn ()
	{
		transform.position = game.spawnBall.position;
		myRigidBody.velocity = Vector3.zero;
		myRigidBody.angularVelocity = Vector3.zero;
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.collider.GetComponent<NetCar> () != null) {
			EffectsManager.OnBallHit ();
		}
	}
}
