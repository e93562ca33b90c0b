using UnityEngine;

public class FollowBallTarget : MonoBehaviour {
    /// ************
    /// PUBLIC
    /// ************
	/// <summary>
	/// The marker sprite.
	/// </summary>
	public SpriteRenderer mySprite;
    /// ************
    /// PRIVATE
    /// ************
	private Ball _myBall;
	public float distanceMultiplier = 0.5f;

	public Ball myBall{
		get{
			if(_myBall == null){
				_myBall = FindObjectOfType<Ball>();
			}
			return _myBall;
		}
	}

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		if (myBall != null) {
			// The marker keeps its own height and follows only the ball's x and z.
			transform.position = new Vector3 (myBall.transform.position.x,
		                                  transform.position.y, myBall.transform.position.z);
			
			// After the move only the height gap counts. A ball 4 units above the marker gives a
			// scale of 4 × 0.5 = 2.
			transform.localScale = new Vector3 (1, 1, 1) *
					Vector3.Distance (myBall.transform.position, transform.position) * distanceMultiplier;
		}
	}
}
