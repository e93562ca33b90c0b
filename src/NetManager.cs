/*
 * Persistent singleton around Photon networking. It keeps one instance across scene loads and
 * refreshes an on-screen status text every 0.4 s. It also re-raises Photon callbacks (lobby, room,
 * join or create failures, connection failure, property changes) through public delegate fields
 * that other components subscribe to. Static helpers read and write room and player custom
 * properties by key, returning default(T) when the room, player or key is absent. Setters send
 * single-entry hashtables, and the change callbacks split incoming hashtables into one delegate
 * call per key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class NetManagerUI
{
    public Text netStatus;
}

public class NetManager : Photon.PunBehaviour
{

    public string gameVersion;

    //netStatus
    public NetManagerUI netManagerUI;


    //singleton
    private static NetManager _instance;
    public static NetManager instance {
        get {
            return _instance;
        }
    }


    void Awake ()
    {
        Debug.Log("NetManager Awake");

        // A later copy, for example from reloading a scene that contains one, destroys itself so
        // the first instance keeps its subscribers and its status coroutine.
        if (instance != null) {
            Destroy (gameObject);
            return;
        }

        //it is an instance
        _instance = this;

        DontDestroyOnLoad(gameObject);

        StartCoroutine (UpdateNetStatus ());
    }

    IEnumerator UpdateNetStatus ()
    {
        while (true) {
            // Requires netManagerUI.netStatus to be assigned; the text is rebuilt from live
            // PhotonNetwork values on each pass.
            netManagerUI.netStatus.text = "Ping=" + PhotonNetwork.GetPing () + "\nRoom=" + PhotonNetwork.inRoom + "\nLobby=" + PhotonNetwork.insideLobby+
                "\nState=" + PhotonNetwork.networkingPeer.PeerState + "\nRegion=" + PhotonNetwork.networkingPeer.CloudRegion;
            
            yield return new WaitForSeconds (.4f);
        }
    }

    public delegate void OnJoinLobby();

    public delegate void OnLeftTheLobby();

    public delegate void OnLeftTheRoom();

    public delegate void OnJoinRoom();
    public delegate void OnJoinRoomFailed();
    public delegate void OnCreateRoomFailed();
    public delegate void OnDisconnected();
    /// <summary>
    /// playerActorID is the Photon ID of the player whose property changed, not necessarily the
    /// local player.
    /// </summary>
    public delegate void OnChangedPlayerProperties(int playerActorID, string key, object value);
    public delegate void OnChangedRoomProperties(string key, object value);


    public OnJoinLobby onJoinLobby;
    public OnLeftTheLobby onLeftLobby;
    public OnLeftTheRoom onLeftRoom;

    public OnJoinRoom onJoinRoom;
    public OnJoinRoomFailed onJoinRoomFailed;
    public OnCreateRoomFailed onCreateRoomFailed;
    public OnDisconnected onDisconnected;
    public OnChangedPlayerProperties onChangedPlayerProperties;
    public OnChangedRoomProperties onChangedRoomProperties;


	//Properties
    //get RoomProperty
	public static T GetRoomProperty<T>(string key) {
		if (PhotonNetwork.room == null)
			return default(T);

        // A missing key gives default(T), e.g. 0 for int or null for string; a stored value of
        // another type makes the cast on the next line throw InvalidCastException.
        if(!PhotonNetwork.room.customProperties.ContainsKey(key))
            return default(T);

        return (T) PhotonNetwork.room.customProperties[key];
    }


    //get PlayerProperty
    public static T GetLocalPlayerProperty<T>(string key)
    {
        return GetPlayerProperty<T> (key, PhotonNetwork.player.ID);
    }

    /// <summary>
    /// Uses the first non-master player in playerList, which is the other player in a two-player
    /// room.
    /// </summary>
    public static T GetNoMasterClientPlayerProperty<T> (string key)
    {
        PhotonPlayer noMasterClient = GetNoMasterClientPlayer ();

        if (noMasterClient == null)
            return default(T);

        if(!noMasterClient.customProperties.ContainsKey(key))
            return default(T);

        return (T) noMasterClient.customProperties[key];
    }

    public static T GetPlayerProperty<T>(string key, int actorID)
    {
        PhotonPlayer player = GetPhotonPlayer (actorID);

        if (player == null)
            return default(T);

        if(!player.customProperties.ContainsKey(key))
            return default(T);

        return (T) player.customProperties[key];
    }

    public static PhotonPlayer GetPhotonPlayer(int actorID)
    {
        // Linear search of the current player list; null when the actor ID is not in the room.
        return PhotonNetwork.playerList.ToList().Find(p => p.ID == actorID);
    }

    public static PhotonPlayer GetNoMasterClientPlayer()
    {
        return PhotonNetwork.playerList.ToList().Find(p => !p.isMasterClient);
    }

    public static T GetMasterClientPlayerProperty<T>(string key)
    {
        int actorID = PhotonNetwork.masterClient.ID;
        return GetPlayerProperty<T> (key, actorID);
    }
        
    //set Room Properties
    public static void SetRoomProperty(string key, object value)
    {
        ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
        h.Add(key, value);

		// Outside a room the value is saved as a string in PlayerPrefs instead; GetRoomProperty
		// does not read PlayerPrefs.
		if (PhotonNetwork.room == null) {
			PlayerPrefs.SetString (key, value.ToString ());
			return;
		}

        PhotonNetwork.room.SetCustomProperties(h);
    }

    //SetPlayer Properties
    public static void SetPlayerProperty(string key, object value, int actorID)
    {
        PhotonPlayer player = GetPhotonPlayer (actorID);

        // An unknown actor ID sends nothing and reports nothing.
        if (player == null)
            return;

        ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
        h.Add(key, value);
        player.SetCustomProperties (h);
    }

    public static void SetLocalPlayerProperty(string key, object value)
    {
        SetPlayerProperty (key, value, PhotonNetwork.player.ID);
    }

    public static void SetMasterClientPlayerProperty(string key, object value)
    {
        PhotonPlayer master = PhotonNetwork.masterClient;

        if (master != null) {
            SetPlayerProperty (key, value, master.ID);
        }
    }

    public static void SetNoMasterClientPlayerProperty(string key, object value)
    {
        PhotonPlayer noMaster = GetNoMasterClientPlayer ();
        if (noMaster != null) {
            SetPlayerProperty (key, value, noMaster.ID);
        }
    }


    //red receive
	public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
        // Returns before unpacking when nobody is subscribed.
        if (onChangedPlayerProperties == null)
            return;
		
        // Photon passes the player at index 0 and the hashtable of changed properties at index 1.
        var p = playerAndUpdatedProps [0] as PhotonPlayer;
		var changedProps = playerAndUpdatedProps [1] as ExitGames.Client.Photon.Hashtable;

		// One delegate call per changed key: a two-key update gives two calls with the same p.ID.
		// A non-string key arrives as null through the as cast.
		foreach(System.Collections.DictionaryEntry e in changedProps) {
			if(onChangedPlayerProperties != null)
				onChangedPlayerProperties(p.ID, e.Key as string, e.Value);
		}
	}

    //red receive
	public override void OnPhotonCustomRoomPropertiesChanged (ExitGames.Client.Photon.Hashtable props)
	{
		foreach(System.Collections.DictionaryEntry e in props) {
			if(onChangedRoomProperties != null)
				onChangedRoomProperties(e.Key as string, e.Value);
		}
	}

    

    /// <summary>
    /// Only a connection failure raises onDisconnected; OnDisconnectedFromPhoton below only logs.
    /// </summary>
    public override void OnConnectionFail (DisconnectCause cause)
    {
        Debug.Log ("OnConnectionFail=" + cause);

        if (onDisconnected != null)
            onDisconnected();

    }

    public override void OnDisconnectedFromPhoton ()
    {
        Debug.Log ("OnDisconnectedFromPhoton");
    }


    /// <summary>
    /// Subscribers are notified before logging; codeAndMsg is not passed on.
    /// </summary>
    public override void OnPhotonJoinRoomFailed (object[] codeAndMsg)
    {
        if (onJoinRoomFailed != null)
            onJoinRoomFailed();

        Debug.Log ("OnPhotonJoinRoomFailed");
    }

    public override void OnPhotonCreateRoomFailed (object[] codeAndMsg)
    {
        if (onCreateRoomFailed != null)
            onCreateRoomFailed();

        Debug.Log ("OnPhotonCreateRoomFailed");
    }

    public override void OnJoinedRoom ()
    {
        if (onJoinRoom != null)
            onJoinRoom ();

        Debug.Log ("Joined Room");
    }

    public override void OnLeftRoom ()
    {
        if (onLeftRoom != null)
            onLeftRoom ();
        
        Debug.Log ("OnLeftRoom");
    }

    public override void OnJoinedLobby ()
    {
        if (onJoinLobby != null) {
            onJoinLobby ();
        }

        Debug.Log ("OnJoinedLobby");
    }

    public override void OnLeftLobby ()
    {
        if (onLeftLobby != null) {
            onLeftLobby (); 
        }

        Debug.Log ("OnLeftLobby");
    }

    public override void OnOwnershipRequest (object[] viewAndPlayer)
    {
        // Index 0 is the view and index 1 the requesting player; a payload where either cast fails
        // is ignored.
        PhotonView view = viewAndPlayer[0] as PhotonView;
        PhotonPlayer requestingPlayer = viewAndPlayer[1] as PhotonPlayer;

        if (view == null || requestingPlayer == null)
            return;

        Debug.Log ("OnOwnershipRequest(): Player " + requestingPlayer.name + " requests ownership of: " + view.gameObject.name + ".");

        // only the current owner hands over a view, and a player's car stays with its player
        if (!view.isMine || view.GetComponent<NetCar> () != null)
            return;

        view.TransferOwnership(requestingPlayer.ID);
    }

}
