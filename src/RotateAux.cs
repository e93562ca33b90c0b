using UnityEngine;
using UnityEngine.UI;

public class RotateAux : MonoBehaviour
{

    public float velocity = 800;
    public bool allowRotate;

	private Image Icon;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Degrees per second around Z; the default of 800 is a little over two turns per second.
        if (allowRotate)
            transform.Rotate (0, 0, velocity * Time.deltaTime);
	}
}
