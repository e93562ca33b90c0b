/*
 * Display-only ball: spins myBall about its vertical axis at velocityRotationBall degrees per
 * second. It also retextures the "SpotBall/football" child mesh from SoccerCarManager's
 * ballTextures.
 */
using UnityEngine;

public class ShowBall : MonoBehaviour
{

    public float velocityRotationBall;
    public GameObject myBall;


    // Update is called once per frame
    void Update ()
    {
        if (myBall != null) {
            myBall.transform.Rotate (new Vector3 (0, Time.deltaTime * velocityRotationBall, 0));
        }
    }

    private MeshRenderer _ballRenderer;
    public MeshRenderer ballRenderer {
        get {
            if (_ballRenderer == null) {
                _ballRenderer = transform.FindChild ("SpotBall/football").GetComponent<MeshRenderer> ();
            }
            return _ballRenderer;
        }
    }

    public void SelectBall (int ball)
    {
        // ball must be a valid index into ballTextures.
        ballRenderer.material.mainTexture = SoccerCarManager.instance.ballTextures [ball];
    }
}
