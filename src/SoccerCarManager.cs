/*
 * Persistent game-wide singleton. It holds the ball, car and country asset lists, finds the two
 * goal gates lazily, and loads scenes by name. It also requests and shows three ad slots under its
 * "Ads" child, runs a timed loading overlay, and strips shadows at lower quality levels. The first
 * instance and its persistent canvas survive scene loads, and later copies destroy both. Start
 * subscribes to NetManager's disconnect event, so NetManager.instance must already be set when
 * this Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class SoccerCarManagerUI
{
    public Canvas persistentCanvas;
    public Image backgroundLoading;
}

public class SoccerCarManager : MonoBehaviour
{

    /// <summary>
    /// The context menu entry calls ReOrderBalls, which sorts by asset name with string.Compare, so
    /// the indices passed to SelectBall follow name order.
    /// </summary>
    [ContextMenuItem("ReOrder", "ReOrderBalls")]
    public List<Texture> ballTextures;

    [ContextMenuItem("ReOrder", "ReOrderCars")]
    public List<Texture> carTextures;

    [ContextMenuItem("ReOrder", "ReOrderCountries")]
    public List<Sprite> countrySprites;

    public void ReOrderBalls ()
    {
        ballTextures.Sort (delegate(Texture x, Texture y) {
            return string.Compare (x.name, y.name);
        });
    }

    public void ReOrderCars ()
    {
        carTextures.Sort (delegate(Texture x, Texture y) {
            return string.Compare (x.name, y.name);
        });
    }

    public void ReOrderCountries ()
    {
        countrySprites.Sort (delegate(Sprite x, Sprite y) {
            return string.Compare (x.name, y.name);
        });
    }

    private Gate _serverGate;
    public Gate serverGate {
        get {
            if (_serverGate == null) {
                // Picks the first Gate whose goalTeam is Server. Because the manager persists, a
                // gate destroyed by a scene load compares equal to null and the next access
                // searches the new scene.
                _serverGate = FindObjectsOfType<Gate> ().ToList ().Find (g => g.goalTeam == SoccerCarTeam.Server);
            }
            return _serverGate;
        }
    }

    private Gate _clientGate;
    public Gate clientGate {
        get {
            if (_clientGate == null) {
                _clientGate = FindObjectsOfType<Gate> ().ToList ().Find (g => g.goalTeam == SoccerCarTeam.Client);
            }
            return _clientGate;
        }
    }


    //singleton
    private static SoccerCarManager _instance;
    public static SoccerCarManager instance {
        get {
            return _instance;
        }
    }

    //UI References
    public SoccerCarManagerUI soccerCarManagerUI;


    public bool gameInitialized;

    void Awake ()
    {
        Debug.Log("SoccerCarManager Awake");

        // A duplicate also destroys its own persistent canvas, so only the first instance's canvas
        // remains.
        if (instance != null) {

            Destroy (gameObject);
            Destroy (soccerCarManagerUI.persistentCanvas.gameObject);

            return;
        }

        //it is an instance
        _instance = this;

        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(soccerCarManagerUI.persistentCanvas.gameObject);
    }

    public void LoadMainScene ()
    {
        SceneManager.LoadScene ("MainMenu");
    }

    public void LoadOptionsScene ()
    {
        SceneManager.LoadScene ("Options");    
    }

    public void LoadCreateGameScene ()
    {
        SceneManager.LoadScene ("CreateGame");
    }

    public void LoadLeaderBoardScene ()
    {
        SceneManager.LoadScene ("LeaderBoard");
    }

    public void LoadGameScene ()
    {
        SceneManager.LoadScene ("Game");
    } 

    public void LoadFindGameScene ()
    {
        SceneManager.LoadScene ("FindGame");
    }

    public void LoadWaitPlayerScene ()
    {
        SceneManager.LoadScene ("WaitPlayer");
    }

    public void LoadWaitPlayer2Scene ()
    {
        SceneManager.LoadScene ("WaitPlayer2");
    }

    public void LoadEndGameScene ()
    {
        SceneManager.LoadScene ("EndGame");
    }

    public bool IsOnScene (string scene)
    {
        // Exact, case-sensitive match against the active scene's name.
        return SceneManager.GetActiveScene ().name == scene;
    }

    public bool IsOnGameScene ()
    {
        return SceneManager.GetActiveScene ().name == "Game";
    }

    public void DiableGates ()
    {
        serverGate.DiableGateAwhile ();
        clientGate.DiableGateAwhile ();
    }

    void Start ()
    {
        // Anonymous handler, so it cannot be unsubscribed; any connection failure returns to the
        // main menu.
        NetManager.instance.onDisconnected += delegate() {
            Debug.Log("Disconnected!!!!!!!!!!!!!!");
            SceneManager.LoadScene("MainMenu");
        };

        InitializeAds();
    }

    void InitializeAds ()
    {
        StartCoroutine (InitializingAds ());
    }

    IEnumerator InitializingAds ()
    {
        // Requests are staggered to about 1 s, 3 s and 7 s after Start.
        yield return new WaitForSeconds (1);
        transform.FindChild("Ads/FindGameAd").GetComponent<AdMobShow> ().Request ();
        yield return new WaitForSeconds (2);
        transform.FindChild("Ads/EndGameAd").GetComponent<AdMobShow> ().Request ();
        yield return new WaitForSeconds (4);
        transform.FindChild("Ads/QuitGameAd").GetComponent<AdMobShow> ().Request ();
    }


    public void ShowAdFindGame (bool on = true)
    {
        if (on) {
            // Each call looks the ad child up again by path.
            transform.FindChild("Ads/FindGameAd").GetComponent<AdMobShow> ().ShowAd ();
        } else {
            transform.FindChild("Ads/FindGameAd").GetComponent<AdMobShow> ().Hide ();
        }
    }

    public void ShowAdEndGame (bool on = true)
    {
        if (on) {
            transform.FindChild("Ads/EndGameAd").GetComponent<AdMobShow> ().ShowAd ();
        } else {
            transform.FindChild("Ads/EndGameAd").GetComponent<AdMobShow> ().Hide ();
        }
    }

    public void ShowAdmOnQuitGame (bool on = true)
    {
        if (on) {
            transform.FindChild("Ads/QuitGameAd").GetComponent<AdMobShow> ().ShowAd ();
        } else {
            transform.FindChild("Ads/QuitGameAd").GetComponent<AdMobShow> ().Hide ();
        }
    }

    public void ShowLoading (float maxTime, System.Func<bool> exitCondition, float timeToWaitAfterExit = 0)
    {
        StartCoroutine (ShowingLoading (maxTime, exitCondition, timeToWaitAfterExit));
    }

    IEnumerator ShowingLoading (float maxTime, System.Func<bool> exitCondition, float timeToWaitAfterExit = 0)
    {
        soccerCarManagerUI.backgroundLoading.gameObject.SetActive(true);
        float step = 0.1f;
        // For example maxTime 3 gives 30; the loop ends once attemps reaches 31, about 3.1 s. A
        // null exitCondition leaves only this timeout.
        float MaxAttemps = maxTime / step;
        int attemps = 0;

        while (true) {
            if (exitCondition != null && exitCondition()) {
                // Keeps the overlay up for timeToWaitAfterExit after the condition becomes true.
                yield return new WaitForSeconds (timeToWaitAfterExit);
                break;                   
            }

            if (attemps > MaxAttemps) {
                break;
            }

            attemps++;

            yield return new WaitForSeconds (step);
        }

        soccerCarManagerUI.backgroundLoading.gameObject.SetActive(false);
    }

    public void TurnOffAllShadows ()
    {
        //HIGH QUALITY
        if (QualitySettings.GetQualityLevel () > 3)
            return;

		// Only renderers present when this runs are changed; objects created later keep their
		// shadow settings.
		Renderer[] renderers = FindObjectsOfType<Renderer> ();

        foreach (Renderer r in renderers) {
            
            r.receiveShadows = false;
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            r.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
        }   
    }
}
