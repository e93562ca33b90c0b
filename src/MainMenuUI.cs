using UnityEngine.UI;

[System.Serializable]
public class MainMenuUI
{
	public Button leaderboard;
	public Button backCar;
	public Button nextCar;
	public Button GoCreateGame;
	public Button GoFindGame;
	public Button GoOptions;
	public Button QuickMatch;
	public Button Training;
	public InputField nickname;
	public Dropdown regions;
	public Image InsertNickName;
	public Image WaitInsertNickNameBackground;
	public Image splashImage;
	public Image countryFlag;
}
