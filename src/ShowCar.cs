/*
 * Showcase car: while rotate is set, it spins myCar at velocityRotationCar degrees per second. It
 * retextures the "CarMiniBody" mesh under myCar from SoccerCarManager's carTextures.
 */
using UnityEngine;
using SoccerCar;

public class ShowCar : MonoBehaviour
{

    public bool rotate;
    public GameObject myCar;
    public float velocityRotationCar = 100;


    // Update is called once per frame
    void Update ()
    {
        if (myCar != null && rotate) {
            myCar.transform.Rotate (new Vector3 (0, Time.deltaTime * velocityRotationCar, 0));
        }
    }

    private MeshRenderer _carRenderer;
    public MeshRenderer carRenderer {
        get {
            if (_carRenderer == null) {
                _carRenderer = Utils.FindDeepChildBFS (myCar.transform, "CarMiniBody").GetComponent<MeshRenderer> ();
            }
            return _carRenderer;
        }
    }

    public void SelectCar (int car)
    {
        // car must be a valid index into carTextures.
        carRenderer.material.mainTexture = SoccerCarManager.instance.carTextures[car];
    }
}
