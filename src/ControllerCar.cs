using UnityEngine;
using System.Collections;
using TouchControlsKit;

/// <summary>
/// Controller Car
/// </summary>
public class ControllerCar : MonoBehaviour {
	/// ************
	/// PUBLIC
	/// ************
	/// <summary>
	/// Rotation angles from the front wheels
	/// </summary>
    public float TurnWhellAngle = 45f;
	/// <summary>
	/// The wheel rotation velocity.
	/// </summary>
	public float WheelRotationVelocity = 100f;
	/// <summary>
	/// The max speed.
	/// </summary>
    public float MaxSpeed = 4f;
	/// <summary>
	/// The engine sound pitch is the car's speed divided by this value.
	/// </summary>
	public float MaxSpeedSound = 10000f;
	/// <summary>
	/// The distance that the ray-cast for checking the floor will have.
	/// </summary>
    public float groundDistance = 1f;
	/// <summary>
	/// The car's speed.
	/// </summary>
    public float forwarVelocity = 1f;
	/// <summary>
	/// The car's reverse speed.
	/// </summary>
    public float backVelocity = 1f;
	/// <summary>
	/// The velocity for the car's spin.
	/// </summary>
    public float turnVelocity = 1f;
	/// <summary>
	/// Boost intensity
	/// </summary>
    public float boostIntensity = 5f;
	/// <summary>
	/// Jump intensity
	/// </summary>
    public float jumpIntensity = 10f;
	/// <summary>
	/// Car control when it's on the air
	/// </summary>
    public float AirModifier = 0.1f; 
	/// <summary>
	/// Speed ​​to recover boost use
	/// </summary>
    public float boostRecovery = 1f;
	/// <summary>
	/// Current boost
	/// </summary>
    public float boostFuel = 1f;
	/// <summary>
	/// paid for use that amount of boost
	/// </summary>
	public float boostCost = 1f;
	/// <summary>
	/// Sets the ball's upward push when the car hits it: this value times the hit impulse, plus
	/// this value times 100.
	/// </summary>
	public float hitBallUpIntensity = 13f;
	/// <summary>
	/// How fast the car turns toward the ball while boosting: the Lerp factor is this times the frame time.
	/// </summary>
	public float speedAutoRotationBoost = 10f;
	/// ************
	/// PRIVATE
	/// ************
	private Transform WheelLeftFront, WheelRightFront, WheelLeftBack, WheelRightBack;
	private bool wheelsInitialized;
	private Game _game;
    private Rigidbody _myRigidBody;
	private NetCar _myNetCar;
	public NetCar myNetCar{
		get{
			if (_myNetCar == null) {
				_myNetCar = 
					GetComponent<NetCar>();
			}
			return _myNetCar;
		}
	}
    private Game game
    {
        get
        {
            if (_game == null)
            {
                _game = FindObjectOfType<Game>();
            }
            return _game;
        }
    }
    private Rigidbody myRigidBody
    {
        get
        {
            if (_myRigidBody == null)
            {
                _myRigidBody = GetComponent<Rigidbody>();
            }
            return _myRigidBody;
        }
    }
    
    /// <summary>
    /// Set only by CheckGround, every 0.1 s, so it can lag the physics by up to that long.
    /// </summary>
    public bool isGround;
    private float jump;
    private float vertical;
    private float horizontal;
    private Vector3 moveVector;
    private Transform m_Transform;
    private float boost;
    private bool boosting;
    private bool lastBoosting;
    private bool moving;
    private bool lastMoving;
	private bool allowAutoBoostTarget;
    private bool boostingShow;

    /// ************
    /// Metodos Unity que sao chamados automaticamente
    /// ************
    

	/// <summary>
	/// Awake this instance.
	/// </summary>
    void Awake()
    {		
		// Only the locally owned car takes the camera, so a remote player's car never becomes the
		// follow target.
		if(myNetCar.photonView.isMine){
			FindObjectOfType<SmoothFollow>().target = 
				transform;
		}
        // Cached here because ApplyMotion rotates and reads it every frame.
        m_Transform = transform;
    }

	/// <summary>
	/// The car index must be a valid index into carTextures.
	/// </summary>
	public void SelectCarGraphics(int car){
		transform.FindChild("carmini/CarMiniBody").GetComponent<MeshRenderer>().material.mainTexture = 
			SoccerCarManager.instance.carTextures[car];

	}
	
	// Use this for initialization
	void Start () {
        // Ground checks run in their own loop, not once per frame.
        StartCoroutine(CheckGround());
        // Shows the boost effect for one second when the car spawns.
        StartCoroutine(LaunchBoost());
		// Read once at start, so a change to the setting applies only to cars spawned afterwards.
		allowAutoBoostTarget = SoccerCarProperties.GetAutoTargetBoost();
	}
    /// <summary>
    /// Retried each frame from UpdateWheels until all four wheels are found. Each try logs a
    /// message.
    /// </summary>
    public void InitializeWheels()
    {
		Debug.Log("Initializing Wheels");
		WheelLeftFront = SoccerCar.Utils.FindDeepChildBFS(transform,"CarMiniWheel_LF");
	    WheelRightFront = SoccerCar.Utils.FindDeepChildBFS (transform, "CarMiniWheel_RF");
		WheelLeftBack = SoccerCar.Utils.FindDeepChildBFS (transform, "CarMiniWheel_LB");
		WheelRightBack = SoccerCar.Utils.FindDeepChildBFS (transform, "CarMiniWheel_RB");

		// If any wheel is missing, the flag stays false so the next frame tries again.
		if ( WheelLeftFront == null || WheelRightFront == null || WheelRightBack == null || WheelLeftBack == null){
			Debug.Log ("failed to init wheels");
			return;
		}

		wheelsInitialized = true;
    }
	// Update is called once per frame
	void Update () {
        // Order matters: raw input, then scaling and fuel rules, then wheels and forces. The boost
        // check below must come after ApplyModifiers, because an empty tank sets boost to zero
        // there.
        CollectInput();
        ApplyModifiers();
        UpdateWheels();
        ApplyMotion();
        Showboost();
        boosting = boost != 0f;
        // Sound and start hooks fire only when the state changes, so the boost sound is not
        // restarted every frame.
        if (boosting != lastBoosting)
        {
            if (boosting)
            {
                OnBeginBoost();
            }
            EffectsManager.OnBoost(boosting);
        }
        lastBoosting = boosting;
        EffectsManager.OnCarEngine(myRigidBody.velocity.magnitude/MaxSpeedSound);
        moving = vertical != 0f;
        if (moving != lastMoving)
        {
            if (moving)
            {
                OnBeginMove();
            }
            else
            {
                OnEndMove();
            }
        }
		if (boosting && allowAutoBoostTarget) {
			Quaternion oldRotation = transform.rotation;
			Transform target = game.myBall.transform;
			transform.LookAt(target);
			Quaternion newRotation = transform.rotation;
			transform.rotation = Quaternion.Lerp(oldRotation, newRotation, speedAutoRotationBoost * Time.deltaTime);
			// Keeps only the yaw, so facing the ball never tilts the car.
			transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
		}
        lastMoving = moving;
	}

	/// <summary>
	/// Does the same turn as the boosting block in Update. It keeps only the yaw.
	/// </summary>
	public void AutoBoostRotation(){
		Quaternion oldRotation = transform.rotation;
		Transform target = game.myBall.transform;
		transform.LookAt(target);
		Quaternion newRotation = transform.rotation;
		transform.rotation = Quaternion.Lerp(oldRotation, newRotation, speedAutoRotationBoost * Time.deltaTime);
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

	}

    /// ************
    /// Metodos de Utilidades
    /// ************

    void OnBeginBoost()
    {
    }

    void OnEndMove()
    {
    }

    void OnBeginMove()
    {
    }
    /// ************
    /// Metodos de Calculo de fisica
    /// ************
    void UpdateWheels()
    {
		// Wheels are not ready yet, so the visuals are skipped for this frame.
		if (!wheelsInitialized) {
			InitializeWheels();
			return;
		}

        // Rodinha da frente
		if (horizontal == 0) {
			WheelLeftFront.transform.localRotation = Quaternion.Euler(Vector3.zero);
			WheelRightFront.transform.localRotation = Quaternion.Euler(Vector3.zero);
		} else {
			// Full steer (1) tilts the front wheels by TurnWhellAngle, 45 degrees by default. In
			// the air the tilt is a tenth of that, because horizontal has already been scaled by
			// AirModifier.
			WheelLeftFront.transform.localRotation 
			= Quaternion.Euler(Vector3.forward * horizontal * TurnWhellAngle);
			
			WheelRightFront.transform.localRotation 
			= Quaternion.Euler(Vector3.forward * horizontal * TurnWhellAngle);
		}

        // Rodar as 4 rodas
        if (vertical != 0f)
        {
            if (vertical > 0)
            {
                WheelLeftFront.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
                WheelRightFront.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
                WheelLeftBack.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
                WheelRightBack.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
            }
            else
            {
                WheelLeftFront.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
                WheelRightFront.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
                WheelLeftBack.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
                WheelRightBack.transform.Rotate(Vector3.right * vertical * WheelRotationVelocity);
            }
        }
    }
	/// <summary>
	/// Colleting o movimento do carro pelo Touch.
	/// </summary>
    void CollectInput()
    {
		
		// Touch and keyboard axes are added together, so both work at once. Pressing both in the
		// same direction gives 2.
		horizontal = TCKInput.GetAxis ("Steer", EAxisType.Horizontal) + Input.GetAxis("Horizontal");
		vertical = TCKInput.GetAxis ("Steer", EAxisType.Vertical) + Input.GetAxis("Vertical"); 
		// Keyboard and touch jump are also summed, and the result can reach 2.
		jump = Input.GetAxis("Jump") + (TCKInput.GetAction ("Jump", EActionEvent.Press) ? 1 : 0);
		boost =TCKInput.GetAction ("Boost", EActionEvent.Press) ? 1 : 0;
    }
	/// <summary>
	/// Inicializa as variavaies do carro usanso as variaveis publicas.
	/// </summary>
    void ApplyModifiers()
    {
        // In the air, steering and throttle drop to AirModifier (10%) and jumping is not allowed.
        if (!isGround)
        {
            horizontal *= AirModifier;
            vertical *= AirModifier;
            jump = 0;
        }
        if (vertical > 0)
        {
            vertical *= forwarVelocity;
        }
        else
        {
            vertical *= backVelocity;
        }
        horizontal *= turnVelocity;
        boostFuel += boostRecovery * Time.deltaTime * 10;
        boostFuel -= (boost * boostIntensity) * boostCost * 0.01f * Time.deltaTime;
        // Fuel always stays in 0..1. Extra fuel from pickups is cut back to 1 here.
        boostFuel = Mathf.Clamp(boostFuel, 0f, 1f);
        // An empty tank cancels boost for this frame, so ApplyMotion adds no boost force.
        if (boostFuel == 0)
        {
            boost = 0f;
        }
    }
	/// <summary>
	/// Aplica os calculos de movimento para andar o carro.
	/// </summary>
    void ApplyMotion()
    {
        // Full steer turns 30 degrees per second on the ground and 3 per second in the air.
        m_Transform.Rotate(0f, horizontal * Time.deltaTime * 30, 0f);
        // Boost adds forward thrust of boost × boostIntensity. Jump adds 2 × jumpIntensity upward.
        moveVector = m_Transform.forward * vertical + 2 * Vector3.up * jumpIntensity * jump + m_Transform.forward * boost * boostIntensity;
        moveVector *= Time.deltaTime;
        // The clamp caps this frame's force vector, not the speed. For example, throttle 1 plus
        // boost at dt 0.02 gives (1+5)×0.02 = 0.12, so the force is 6000. The cap of 4 limits it
        // to 200000.
        moveVector = Vector3.ClampMagnitude((moveVector), MaxSpeed);
        myRigidBody.AddForce(moveVector * 50000f);
    }
	/// <summary>
	/// Mostra um Boost no carro.
	/// </summary>
    void Showboost()
    {
        // boostingShow stops the effect from starting twice while boost is held. The effect
        // restarts each second.
        if (boost > 0f && boostingShow == false)
        {
            StartCoroutine(LaunchBoost());
        }
    }
	/// <summary>
	/// Chama o efeito do boost do personagem.
	/// </summary>
	/// <returns>The boost.</returns>
    IEnumerator LaunchBoost()
    {
        transform.FindChild("Boost").gameObject.SetActive(true);
        // A child named "Boost" must exist, or FindChild returns null here.
        boostingShow = true;
        yield return new WaitForSeconds(1f);
        boostingShow = false;
        transform.FindChild("Boost").gameObject.SetActive(false);
    }
	/// <summary>
	/// Checks if the Car is in the ground using a ray-cast and a boolean
	/// </summary>
	/// <returns>Set the bool value if it's in the ground or not</returns>
    IEnumerator CheckGround()
    {
		while (true) {
			// The ray starts 0.1 above the pivot and is 0.5 long, so ground counts within 0.4
			// below the pivot.
			isGround = Physics.Raycast (transform.position - 0.1f * Vector3.down, 
			                     Vector3.down, 0.5f);
			yield return new WaitForSeconds (0.1f);
		}
    }
	/// <summary>
	/// Verificar colisões que precisar verificar aqui.
	/// </summary>
	/// <param name="collision">Colisionando alguma coisa</param>
    void OnCollisionEnter(Collision collision)
    {
		Ball ballInCollision = collision.collider.GetComponent<Ball>();
		// Only the ball's owner applies the lift, so the ball is pushed once and not by every
		// client.
		if (ballInCollision != null && ballInCollision.photonView.isMine) {
			float hitForce = collision.impulse.magnitude;
			// Example: an impulse of 2 gives an upward force of 13×2 + 13×100 = 1326.
			ballInCollision.myRigidBody.AddForce (Vector3.up * hitBallUpIntensity * hitForce + Vector3.up * hitBallUpIntensity * 100);
		}
    }
}
