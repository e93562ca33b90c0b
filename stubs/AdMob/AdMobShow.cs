// Stand-in for the AdMob banner component, which is not rebuilt: a request loads a blank ad, and
// showing or hiding it prints a line.
using UnityEngine;

public class AdMobShow : MonoBehaviour
{
	bool loaded;

	public void Request ()
	{
		loaded = true;
	}

	public void ShowAd ()
	{
		if (loaded)
			Debug.Log ("ad: " + name + " shown");
	}

	public void Hide ()
	{
		Debug.Log ("ad: " + name + " hidden");
	}
}
