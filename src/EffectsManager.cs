using UnityEngine;
using System.Collections;

public class EffectsManager : MonoBehaviour {
    /// ************
    /// PUBLIC
    /// ************
    /// <summary>
    /// The active listener.
    /// </summary>
	public AudioListener listener;

    /// ************
    /// PRIVATE
    /// ************
    private static EffectsManager _instance;
    /// <summary>
    /// Audio Clips
    /// </summary>
	public AudioSource crowdOnGoal,refereeEnd,refereeWhistleMedium,
	backgroundWhilePlaying,hitBall,onBoost,carEngine,tiresSqual,
	onTakeFuel,onclickbutton;

    private Game _game;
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

	public static EffectsManager instance{
		get{
			return 
				_instance;
		}
	}
    
    /// ************
    /// Metodos Unity que sao chamados automaticamente
    /// ************

	void Awake(){
		Debug.Log ("EffectsManager Awake");
		// The first instance survives scene loads. Later copies destroy themselves.
		if (instance != null){
			Destroy(gameObject);
		}else{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			listener = GetComponent<AudioListener>();
		}
	}
	
    /// ************
    /// Metodos de Utilidades
    /// ************
	public static void AllowSound(bool on){
		// This sets the global listener volume, so it mutes or restores all audio at once.
		AudioListener.volume = on ? 1 : 0;
	}
    
	public static void SetGlobalVolume(float vol){
		AudioListener.volume = vol;
	}

	/// <summary>
	/// Every static method here uses instance, so an EffectsManager must already have woken in a
	/// loaded scene.
	/// </summary>
	public static void OnClickButton(){
		instance.onclickbutton.Play ();
	}
    /// <summary>
    /// Sound con game start.
    /// </summary>
	public static void OnGameStart(){
		instance.backgroundWhilePlaying.Play ();
	}
	/// <summary>
	/// On Game end play the sounds
	/// </summary>
	public static void OnGameEnd(){
		instance.refereeEnd.Play ();
		instance.backgroundWhilePlaying.Stop ();
		instance.crowdOnGoal.Play ();
	}
	/// <summary>
	/// Sound when there is a colision with the ball
	/// </summary>
	public static void OnBallHit(){
		instance.hitBall.Play();
		instance.hitBall.PlayDelayed(0.5f);
	}
	/// <summary>
	/// Sound when Goal is scored
	/// </summary>
	public static void OnGoal(){
		instance.crowdOnGoal.Play ();
		instance.refereeWhistleMedium.Play ();
	}
	/// <summary>
	/// Sound when the Game Start
	/// </summary>
	public static void OnStartMatch(){
		instance.refereeWhistleMedium.Play ();
	}
	/// <summary>
	/// Sound when Car take fuel.
	/// </summary>
	public static void OnTakeFuel(){
		instance.onTakeFuel.Play ();
	}
	/// <summary>
	/// Ons the start boost.
	/// </summary>
	/// <param name="on">If set to <c>true</c> starta boost sound.</param>
	public static void OnBoost(bool on){
		// ControllerCar calls this only when boosting starts or stops.
		if (on)instance.onBoost.Play ();
		else instance.onBoost.Stop ();
	}
	/// <param name="intensity">Speed.</param>
	public static void OnCarEngine( float intensity){
		// ControllerCar sets this every frame to speed divided by MaxSpeedSound.
		instance.carEngine.pitch = intensity;
	}

	private bool tiressqualing = false;
	public static void TiresSqual(){
		// Only one squeal plays at a time, and it lasts 2 seconds.
		if (!instance.tiressqualing) {
			instance.StartCoroutine (instance.tire ());
		}
	}

	IEnumerator tire(){
		tiresSqual.Play ();
		tiressqualing = true;
		yield return new WaitForSeconds (2f);
		tiressqualing = false;
		tiresSqual.Stop ();

	}
}
