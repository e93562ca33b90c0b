using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Keeps this object when a new scene loads.
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
