// The start: does the host's part that Unity would. It builds the game's scenes and prefabs through
// the engine stand-in, loads MainMenu, runs the frames and turns typed commands into touches,
// clicks, keys and other players' moves. It holds no game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	static GameObject ballPrefab, carPrefab;

	public static void Main ()
	{
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			Run (line);
		}
	}

	/// <summary>
	/// Starts afresh: clears the stand-ins, registers the scenes and prefabs, opens MainMenu.
	/// </summary>
	public static void Boot ()
	{
		EngineHost.Reset ();
		PhotonHost.Reset ();
		TCKInput.held.Clear ();
		EngineHost.AddPrefab (ballPrefab = BallPrefab ());
		EngineHost.AddPrefab (carPrefab = CarPrefab ());
		EngineHost.scenes ["MainMenu"] = MainMenuScene;
		EngineHost.scenes ["Options"] = OptionsScene;
		EngineHost.scenes ["CreateGame"] = CreateGameScene;
		EngineHost.scenes ["FindGame"] = () => Make<FindGame> ("FindGame").findGameUI = UI<FindGameUI> ();
		EngineHost.scenes ["LeaderBoard"] = () => Make<SoccarCarLeaderBoard> ("LeaderBoard").leaderboardUI = UI<SoccarCarLeaderBoard.SoccerCarLeaderBoardUI> ();
		EngineHost.scenes ["WaitPlayer"] = () => Make<WaitPlayer> ("WaitPlayer");
		EngineHost.scenes ["WaitPlayer2"] = () => Make<WaitPlayer> ("WaitPlayer");
		EngineHost.scenes ["Game"] = GameScene;
		EngineHost.scenes ["EndGame"] = () => Make<EndGame> ("EndGame").endGameUI = UI<EndGameUI> ();
		EngineHost.Load ("MainMenu");
		// The first frame runs before any input, as in Unity.
		EngineHost.Step ();
	}

	static Transform Child (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		Transform t = new GameObject (name).transform;
		t.SetParent (parent);
		t.position = new Vector3 (x, y, z);
		return t;
	}

	static T Make<T> (string name, Transform parent = null) where T : Component
	{
		return Child (name, parent).gameObject.AddComponent<T> ();
	}

	/// <summary>
	/// One of the scripts' UI classes, each field an object named after it.
	/// </summary>
	static T UI<T> (Transform parent = null) where T : new ()
	{
		T ui = new T ();
		foreach (FieldInfo f in typeof (T).GetFields ())
			f.SetValue (ui, Child (f.Name, parent).gameObject.AddComponent (f.FieldType));
		return ui;
	}

	static List<T> Blank<T> (int count, string prefix) where T : Object, new ()
	{
		return Enumerable.Range (0, count).Select (i => new T { name = prefix + i }).ToList ();
	}

	static BoxCollider Box (string name, Vector3 position, Vector3 size, bool trigger)
	{
		BoxCollider box = Make<BoxCollider> (name);
		box.transform.position = position;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static void MainMenuScene ()
	{
		SoccerCarManager manager = Make<SoccerCarManager> ("SoccerCarManager");
		manager.gameObject.AddComponent<ChartboostManager> ();
		Transform ads = Child ("Ads", manager.transform);
		foreach (string ad in new[] { "FindGameAd", "EndGameAd", "QuitGameAd" })
			Make<AdMobShow> (ad, ads);
		manager.ballTextures = Blank<Texture> (3, "ball");
		manager.carTextures = Blank<Texture> (24, "car");
		manager.countrySprites = Blank<Sprite> (24, "flag");
		manager.soccerCarManagerUI = UI<SoccerCarManagerUI> ();
		Transform canvas = manager.soccerCarManagerUI.persistentCanvas.transform;
		Image loading = manager.soccerCarManagerUI.backgroundLoading;
		loading.transform.SetParent (canvas);
		loading.gameObject.AddComponent<RotateAux> ().allowRotate = true;
		loading.gameObject.SetActive (false);

		NetManager net = Make<NetManager> ("NetManager");
		net.gameVersion = "1.0";
		net.netManagerUI = UI<NetManagerUI> (canvas);

		EffectsManager effects = Make<EffectsManager> ("EffectsManager");
		effects.gameObject.AddComponent<AudioListener> ();
		foreach (FieldInfo f in typeof (EffectsManager).GetFields ().Where (f => f.FieldType == typeof (AudioSource)))
			f.SetValue (effects, Make<AudioSource> (f.Name, effects.transform));

		GameObject dreamlo = Make<dreamloLeaderBoard> ("dreamloPrefab").gameObject;
		dreamlo.AddComponent<dreamloPromoCode> ();
		dreamlo.AddComponent<LeaderBoard> ();
		dreamlo.AddComponent<DontDestroyOnLoad> ();

		MainMenu menu = Make<MainMenu> ("MainMenu");
		menu.mainMenuUI = UI<MainMenuUI> (menu.transform);
		menu.mainMenuUI.regions.options = Enum.GetNames (typeof (CloudRegionCode)).Select (r => new Dropdown.OptionData (r)).ToList ();
		menu.mainMenuUI.splashImage.gameObject.SetActive (false);

		ShowCar showCar = Make<ShowCar> ("ShowCar");
		showCar.rotate = true;
		showCar.myCar = Child ("carmini", showCar.transform).gameObject;
		Make<MeshRenderer> ("CarMiniBody", showCar.myCar.transform);
		ShowBall showBall = Make<ShowBall> ("ShowBall");
		showBall.velocityRotationBall = 50;
		showBall.myBall = Child ("SpotBall", showBall.transform).gameObject;
		Make<MeshRenderer> ("football", showBall.myBall.transform);
		// As the inspector wires it in the scene.
		menu.onChangedCar = new MainMenu.OnChange ();
		menu.onChangedCar.AddListener (showCar.SelectCar);
	}

	static void OptionsScene ()
	{
		Options options = Make<Options> ("Options");
		options.optionsUI = UI<OptionsUI> ();
		options.optionsUI.allowSound.isOn = true;
	}

	static void CreateGameScene ()
	{
		CreateGame create = Make<CreateGame> ("CreateGame");
		create.createGameUI = UI<CreateGameUI> ();
		foreach (string minutes in new[] { "1", "2", "3", "5", "10" })
			create.createGameUI.gameTimer.options.Add (new Dropdown.OptionData (minutes + " min"));
	}

	static void GameScene ()
	{
		Game game = Make<Game> ("Game");
		game.gameObject.AddComponent<PhotonView> ();
		game.prefabBall = ballPrefab;
		game.prefabCar = carPrefab;
		game.ReSpawnServer = Child ("ReSpawnServer", null, 0, 0.25f, 10);
		game.ReSpawnClient = Child ("ReSpawnClient", null, 0, 0.25f, -10);
		game.spawnBall = Child ("spawnBall", null, 0, 0.5f, 0);
		game.gameUI = UI<GameUI> ();
		game.gameUI.goaal.gameObject.SetActive (false);
		game.gameUI.TimeIsUp.gameObject.SetActive (false);
		game.gameUI.count.gameObject.SetActive (false);

		Box ("Ground", new Vector3 (0, -0.5f, 0), new Vector3 (40, 1, 60), false);
		// The master's car starts at ReSpawnServer facing -z, toward the gate where the server scores.
		Box ("ServerGate", new Vector3 (0, 1, -28), new Vector3 (10, 2, 2), true).gameObject.AddComponent<Gate> ().goalTeam = SoccerCarTeam.Server;
		Box ("ClientGate", new Vector3 (0, 1, 28), new Vector3 (10, 2, 2), true).gameObject.AddComponent<Gate> ().goalTeam = SoccerCarTeam.Client;
		BoxCollider fuel = Box ("Fuel", new Vector3 (8, 0.5f, 0), Vector3.one, true);
		fuel.gameObject.AddComponent<Fuel> ();
		fuel.gameObject.AddComponent<PhotonView> ();
		Child ("FuelModel", fuel.transform);

		Make<SmoothFollow> ("Main Camera");
		FollowBallTarget marker = Make<FollowBallTarget> ("BallMarker");
		marker.transform.position = new Vector3 (0, 0.01f, 0);
		marker.mySprite = marker.gameObject.AddComponent<SpriteRenderer> ();
	}

	static GameObject Prefab (string name, float mass, float drag)
	{
		GameObject prefab = new GameObject (name);
		prefab.SetActive (false);
		prefab.AddComponent<PhotonView> ();
		prefab.AddComponent<PhotonTransformView> ();
		Rigidbody body = prefab.AddComponent<Rigidbody> ();
		body.mass = mass;
		body.drag = drag;
		return prefab;
	}

	static GameObject BallPrefab ()
	{
		GameObject ball = Prefab ("Ball", 5, 0.5f);
		ball.AddComponent<Ball> ();
		ball.AddComponent<SphereCollider> ();
		return ball;
	}

	static GameObject CarPrefab ()
	{
		GameObject car = Prefab ("Car", 200, 1);
		car.AddComponent<NetCar> ();
		car.AddComponent<ControllerCar> ();
		car.AddComponent<BoxCollider> ().size = new Vector3 (1, 0.5f, 2);
		Make<MeshRenderer> ("CarMiniBody", Child ("carmini", car.transform));
		foreach (string wheel in new[] { "LF", "RF", "LB", "RB" })
			Child ("CarMiniWheel_" + wheel, car.transform);
		Child ("Boost", car.transform).gameObject.SetActive (false);
		return car;
	}

	/// <summary>
	/// Runs one command line, as the table in README.md tells.
	/// </summary>
	public static void Run (string line)
	{
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length > 0 ? w [0] : "") {
			case "":
				break;
			case "wait":
				for (int i = (int)Math.Round (F (w [1]) / Time.deltaTime); i > 0; i--)
					EngineHost.Step ();
				break;
			case "click":
				Find<Button> (w [1]).onClick.Invoke ();
				break;
			case "type":
				InputField field = Find<InputField> (w [1]);
				field.text = string.Join (" ", w.Skip (2));
				field.onEndEdit.Invoke (field.text);
				break;
			case "pick":
				Find<Dropdown> (w [1]).value = int.Parse (w [2]);
				break;
			case "toggle":
				Find<Toggle> (w [1]).isOn = w [2] == "on";
				break;
			case "key":
				EngineHost.SetAxis (w [1], F (w [2]));
				break;
			case "touch":
				TCKInput.held [w [1]] = F (w [2]);
				break;
			case "move":
				Find<Transform> (w [1]).position = V (w, 2);
				break;
			case "send":
				Find<Transform> (w [1]).gameObject.SendMessage (w [2], w.Length > 3 ? w [3] : null);
				break;
			case "peer":
				Peer (w);
				break;
			case "drop":
				PhotonHost.Drop ();
				break;
			case "show":
				if (w.Length > 1)
					Show (string.Join (" ", w.Skip (1)));
				else
					Show ();
				break;
			default:
				Console.WriteLine ("unknown command: " + w [0]);
				break;
			}
		} catch (KeyNotFoundException e) {
			Console.WriteLine (e.Message);
		} catch (Exception e) {
			EngineHost.Report (e);
		}
	}

	static float F (string number)
	{
		return float.Parse (number, CultureInfo.InvariantCulture);
	}

	static Vector3 V (string[] w, int first)
	{
		return new Vector3 (F (w [first]), F (w [first + 1]), F (w [first + 2]));
	}

	static T Find<T> (string name) where T : Component
	{
		T found = Object.FindObjectsOfType<T> ().FirstOrDefault (c => c.name == name);
		if (found == null)
			throw new KeyNotFoundException ("no " + typeof (T).Name + " named " + name);
		return found;
	}

	static void Peer (string[] w)
	{
		bool done = true;
		switch (w [2]) {
		case "create":
			Hashtable properties = new Hashtable ();
			foreach (string pair in w.Skip (4))
				properties [pair.Split ('=') [0]] = int.Parse (pair.Split ('=') [1]);
			done = PhotonHost.Create (w [1], w [3], properties);
			break;
		case "join":
			done = PhotonHost.Join (w [1], string.Join (" ", w.Skip (3)));
			break;
		case "spawn":
			PhotonHost.Spawn (w [1], w [3], V (w, 4));
			break;
		case "take":
			PhotonHost.RequestOwnership (w [1], Find<PhotonView> (w [3]));
			break;
		default:
			Console.WriteLine ("unknown peer command: " + w [2]);
			break;
		}
		if (!done)
			Console.WriteLine ("the cloud refused: " + string.Join (" ", w));
	}

	static void Show ()
	{
		Console.WriteLine ("scene: " + SceneManager.GetActiveScene ().name);
		foreach (Transform t in Object.FindObjectsOfType<Transform> ()) {
			GameObject g = t.gameObject;
			if (g.GetComponent<Text> ())
				Console.WriteLine (g.name + ": " + g.GetComponent<Text> ().text.Replace ("\n", " "));
			if (g.GetComponent<InputField> ())
				Console.WriteLine (g.name + ": [" + g.GetComponent<InputField> ().text + "]");
			Dropdown drop = g.GetComponent<Dropdown> ();
			if (drop)
				Console.WriteLine (g.name + ": " + drop.value + " " + (drop.value < drop.options.Count ? drop.options [drop.value].text : ""));
			if (g.GetComponent<Toggle> ())
				Console.WriteLine (g.name + ": " + (g.GetComponent<Toggle> ().isOn ? "on" : "off"));
			Image image = g.GetComponent<Image> ();
			if (image)
				Console.WriteLine (g.name + ": sprite " + (image.sprite ? image.sprite.name : "none") + " fill " + image.fillAmount.ToString (CultureInfo.InvariantCulture) + " alpha " + image.alpha.ToString (CultureInfo.InvariantCulture));
			if (g.GetComponent<Rigidbody> ())
				Console.WriteLine (g.name + " at " + g.GetComponent<Rigidbody> ().position);
			PhotonView view = g.GetComponent<PhotonView> ();
			if (view)
				Console.WriteLine (g.name + ": owner " + (view.owner == null ? "none" : view.owner.ID.ToString ()) + (view.isMine ? " mine" : " other"));
		}
	}

	/// <summary>
	/// One object, active or not: where it stands, and its texture and shadows where it has a Renderer.
	/// </summary>
	static void Show (string name)
	{
		GameObject g = EngineHost.Find (name);
		if (g == null)
			throw new KeyNotFoundException ("no object named " + name);
		Transform t = g.transform;
		Renderer r = g.GetComponent<Renderer> ();
		Console.WriteLine (name + ": " + (g.activeInHierarchy ? "active" : "inactive") + " at " + t.position + " turned " + t.eulerAngles + " scale " + t.localScale
			+ (r ? " texture " + (r.material.mainTexture ? r.material.mainTexture.name : "none") + " shadows " + (r.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.On ? "on" : "off") : ""));
	}
}
