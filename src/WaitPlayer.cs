using UnityEngine;

/// <summary>
/// The waiting screen: the match opens once the room is full, or at once offline.
/// </summary>
public class WaitPlayer : MonoBehaviour
{
	void Update ()
	{
		if (PhotonNetwork.offlineMode || (PhotonNetwork.inRoom && PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers)) {
			SoccerCarManager.instance.LoadGameScene ();
		}
	}
}
