/*
 * Networked car behaviour. On start it enables driving input only on the owning client, picks the
 * car graphics from the owner's "CarIndice" player property, moves the car to its spawn point, and
 * starts sampling its distance to the ball. ReSpawn is also an RPC. It chooses the spawn point by
 * whether the owner is master client, clears physics motion, and turns the car to face the ball
 * spawn. On the owner it then holds input off for the game's spawn wait. Component lookups are
 * cached lazily by the properties.
 */
using UnityEngine;
using System.Collections;

public class NetCar : Photon.PunBehaviour
{

    private Game _game;
    private ControllerCar _myControllerCar;
    private Rigidbody _myRigidBody;
    private PhotonTransformView _myPhotonTransformView;

    /// <summary>
    /// Searches the scene on first access and caches the result; while no Game exists it stays null
    /// and the search repeats on every access.
    /// </summary>
    public Game game {
        get{
            if (_game == null) {
                _game = FindObjectOfType<Game>();
            }
            return _game;
        }
    } 

    public ControllerCar myControllerCar {
        get {
            if (_myControllerCar == null) {
                _myControllerCar = GetComponent<ControllerCar>();
            }
            return _myControllerCar;
        }
    }

    public Rigidbody myRigidBody {
        get {
            if (_myRigidBody == null) {
                _myRigidBody = GetComponent<Rigidbody>();
            }
            return _myRigidBody;
        }
    }

    public PhotonTransformView myPhotonTransformView {
        get {
            if (_myPhotonTransformView == null) {
                _myPhotonTransformView = GetComponent<PhotonTransformView>();
            }
            return _myPhotonTransformView;
        }
    }

    // Use this for initialization
    void Start ()
    {
        Debug.Log ("NetCar Start"); 

        // Remote copies get ControllerCar disabled, so only the owner's copy reads local input.
        myControllerCar.enabled = photonView.isMine;
        // If the owner has no "CarIndice" property, GetPlayerProperty returns default 0, so
        // graphics index 0 is used.
        myControllerCar.SelectCarGraphics (NetManager.GetPlayerProperty<int> ("CarIndice", photonView.owner.ID));

        ReSpawn();

        StartCoroutine(UpdateDistanceFromBall());
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    /// <summary>
    /// Starts at 1 and keeps its last measured value for as long as game.myBall is null.
    /// </summary>
    public float mydistanceToTheBall = 1;
    IEnumerator UpdateDistanceFromBall()
    {
        while (true)
        {
            if (game.myBall != null) {
                mydistanceToTheBall = Vector3.Distance (transform.position, game.myBall.transform.position);

            }

            yield return new WaitForSeconds(.2f);
        }
    }

    public void AllowInput(bool allow)
    {
        myControllerCar.enabled = allow;
    }

    [PunRPC]
    private void ReSpawn ()
    {
        // The master client's car uses ReSpawnServer and any other owner's car uses ReSpawnClient.
        transform.position = photonView.owner.isMasterClient ? game.ReSpawnServer.position : game.ReSpawnClient.position;
        myRigidBody.velocity = Vector3.zero;
        myRigidBody.angularVelocity = Vector3.zero;

        transform.LookAt (game.spawnBall);
        // Keeps only the yaw from LookAt, so the car stays level even when spawnBall is higher or
        // lower than the car.
        transform.rotation = Quaternion.Euler (0, transform.rotation.eulerAngles.y, 0);

        if (photonView.isMine) {
            StartCoroutine (DisabeControllerCar ());    
        }
    }

    /// <summary>
    /// Input comes back on after spawnWaitTime even if AllowInput(false) was called during the
    /// wait.
    /// </summary>
    IEnumerator DisabeControllerCar ()
    {
        myControllerCar.enabled = false;
        yield return new WaitForSeconds(game.spawnWaitTime);
        myControllerCar.enabled = true;
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        Debug.Log ("OnPhotonPlayerConnected " + newPlayer.name);
    }
}
