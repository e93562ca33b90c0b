/*
 * Leaderboard screen: on start it copies LeaderBoard.GetScoreList into the table's parallel name,
 * score and country arrays. It also wires the back button to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoccarCarLeaderBoard : MonoBehaviour
{
    [System.Serializable]
    public class SoccerCarLeaderBoardUI
    {
        public Button BackMainMenu;
        public LeaderBoardTableController mytable;
    }

    public SoccerCarLeaderBoardUI leaderboardUI;


    // Use this for initialization
    void Start ()
    {
        UpdateLeaderBoard ();

        leaderboardUI.BackMainMenu.onClick.AddListener (BacktoMainMenu);
    }

    public void BacktoMainMenu ()
    {
        SoccerCarManager.instance.LoadMainScene ();
    }

    public void UpdateLeaderBoard ()
    {
        List<dreamloLeaderBoard.Score> list = LeaderBoard.GetScoreList ();

        // All three arrays share list.Count, so index i describes one entry; each call replaces
        // them.
        leaderboardUI.mytable.nicknames = new string[list.Count];
        leaderboardUI.mytable.scores = new string[list.Count];
        leaderboardUI.mytable.countries = new int[list.Count];

        for (int i = 0; i < list.Count; i++) {
            leaderboardUI.mytable.nicknames [i] = list [i].playerName;
            leaderboardUI.mytable.scores [i] = list [i].score.ToString ();

            // An empty shortText leaves country 0; non-numeric text makes int.Parse throw
            // FormatException.
            if (!string.IsNullOrEmpty (list [i].shortText)) {
                leaderboardUI.mytable.countries [i] = int.Parse (list [i].shortText);    
            }
        }
    }
}
