using UnityEngine.UI;

[System.Serializable]
public class GameUI
{
	public Text ballOwner;
	public Text timer;
	public Text scoreBoard;
	public Text goaal;
	public Text TimeIsUp;
	public Text count;
	public Image boost;
	public Button quit;
}
