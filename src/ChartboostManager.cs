/*
 * At startup, caches a default-location interstitial ad and shows it when the SDK reports that
 * caching finished.
 */
using ChartboostSDK;
using UnityEngine;

public class ChartboostManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Chartboost.didCacheInterstitial += didCacheIntestitial;
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    /// <summary>
    /// Ignores the reported location and always shows the default one.
    /// </summary>
    private void didCacheIntestitial(CBLocation location) {
        Chartboost.showInterstitial(CBLocation.Default);
    }
}
