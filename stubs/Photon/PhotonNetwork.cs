// Stand-in for Photon PUN and the Photon cloud, not the real library: the client and the cloud's
// rooms live in this process, and callbacks fire at once, inside the call that causes them.
using DictionaryEntry = System.Collections.DictionaryEntry;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : System.Collections.Hashtable {}
}

public class PunRPC : System.Attribute {}

public enum PhotonTargets { All }

public enum ConnectionState { Disconnected, Connected }

public enum ClientState { Disconnected, ConnectedToMaster, JoinedLobby, Joined }

public enum CloudRegionCode { eu, us, asia, jp, au }

public enum DisconnectCause { DisconnectByServerTimeout }

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby ();
}

public class RoomOptions
{
	public int MaxPlayers;
	public Hashtable CustomRoomProperties = new Hashtable ();
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class RoomInfo
{
	public string name;
	public Hashtable customProperties = new Hashtable ();
}

/// <summary>
/// A room of the cloud. Its first player is the master: the creator, then the next one.
/// </summary>
public class Room : RoomInfo
{
	internal List<PhotonPlayer> players = new List<PhotonPlayer> ();
	internal string[] lobbyKeys;
	public int maxPlayers;

	public int playerCount { get { return players.Count; } }

	internal PhotonPlayer master { get { return players.FirstOrDefault (); } }

	public void SetCustomProperties (Hashtable props)
	{
		foreach (DictionaryEntry e in props)
			customProperties [e.Key] = e.Value;
		PhotonNetwork.Raise (b => b.OnPhotonCustomRoomPropertiesChanged (props));
	}

	/// <summary>
	/// What the lobby sees: the properties listed for it alone.
	/// </summary>
	internal RoomInfo Listed ()
	{
		RoomInfo info = new RoomInfo { name = name };
		foreach (string key in lobbyKeys)
			info.customProperties [key] = customProperties [key];
		return info;
	}
}

public class PhotonPlayer
{
	public int ID;
	public string name = "";
	public Hashtable customProperties = new Hashtable ();
	internal Room room;

	public bool isMasterClient { get { return room != null && room.master == this; } }

	public void SetCustomProperties (Hashtable props)
	{
		foreach (DictionaryEntry e in props)
			customProperties [e.Key] = e.Value;
		PhotonNetwork.Raise (b => b.OnPhotonPlayerPropertiesChanged (new object[] { this, props }));
	}
}

public class NetworkingPeer
{
	public CloudRegionCode CloudRegion;

	public ClientState PeerState {
		get {
			if (PhotonNetwork.inRoom)
				return ClientState.Joined;
			if (PhotonNetwork.insideLobby)
				return ClientState.JoinedLobby;
			return PhotonNetwork.connected ? ClientState.ConnectedToMaster : ClientState.Disconnected;
		}
	}
}

public static class PhotonNetwork
{
	internal static List<Room> rooms = new List<Room> ();
	internal static bool connected, lobby, offline;

	public static PhotonPlayer player = new PhotonPlayer { ID = 1 };
	public static NetworkingPeer networkingPeer = new NetworkingPeer ();

	public static bool offlineMode { get { return offline; } set { offline = value; } }

	public static ConnectionState connectionState {
		get { return connected || offline ? ConnectionState.Connected : ConnectionState.Disconnected; }
	}

	public static bool insideLobby { get { return lobby; } }

	public static Room room { get { return player.room; } }

	public static bool inRoom { get { return room != null; } }

	public static PhotonPlayer[] playerList { get { return inRoom ? room.players.ToArray () : new[] { player }; } }

	public static PhotonPlayer masterClient { get { return inRoom ? room.master : null; } }

	public static bool isMasterClient { get { return offline || player.isMasterClient; } }

	/// <summary>
	/// Joins the lobby of the best region: the one given to OverrideBestCloudServer, else the first.
	/// </summary>
	public static void ConnectUsingSettings (string gameVersion)
	{
		ConnectToRegion ((CloudRegionCode)PlayerPrefs.GetInt ("BestCloudServer"), gameVersion);
	}

	public static void ConnectToRegion (CloudRegionCode region, string gameVersion)
	{
		connected = true;
		networkingPeer.CloudRegion = region;
		JoinLobby ();
	}

	public static void OverrideBestCloudServer (CloudRegionCode region)
	{
		PlayerPrefs.SetInt ("BestCloudServer", (int)region);
	}

	public static void Disconnect ()
	{
		bool wasConnected = connected || offline;
		Leave (player);
		connected = lobby = offline = false;
		if (wasConnected)
			Raise (b => b.OnDisconnectedFromPhoton ());
	}

	public static void JoinLobby ()
	{
		if (!connected || inRoom)
			return;
		lobby = true;
		Raise (b => b.OnJoinedLobby ());
	}

	public static RoomInfo[] GetRoomList ()
	{
		return lobby ? rooms.Select (r => r.Listed ()).ToArray () : new RoomInfo[0];
	}

	/// <summary>
	/// Offline, the room is made locally at once.
	/// </summary>
	public static void CreateRoom (string roomName, RoomOptions options, TypedLobby typedLobby)
	{
		if (!offline && (!connected || rooms.Any (r => r.name == roomName))) {
			Raise (b => b.OnPhotonCreateRoomFailed (new object[] { 32766, "A game with the name " + roomName + " can't be created" }));
			return;
		}
		Room made = new Room { name = roomName, maxPlayers = options.MaxPlayers, customProperties = options.CustomRoomProperties, lobbyKeys = options.CustomRoomPropertiesForLobby };
		if (!offline)
			rooms.Add (made);
		Enter (made, player);
	}

	public static void JoinRoom (string roomName)
	{
		if (offline) {
			CreateRoom (roomName, new RoomOptions (), TypedLobby.Default);
			return;
		}
		Room found = connected ? OpenRoom (roomName) : null;
		if (found == null) {
			Raise (b => b.OnPhotonJoinRoomFailed (new object[] { 32758, "The game " + roomName + " is missing or full" }));
			return;
		}
		Enter (found, player);
	}

	public static void JoinRandomRoom ()
	{
		Room found = connected ? rooms.Find (r => r.playerCount < r.maxPlayers) : null;
		if (found == null)
			Raise (b => b.OnPhotonRandomJoinFailed (new object[] { 32760, "No open game" }));
		else
			Enter (found, player);
	}

	public static void LeaveRoom ()
	{
		if (!inRoom)
			return;
		Leave (player);
		Raise (b => b.OnLeftRoom ());
		JoinLobby ();
	}

	/// <summary>
	/// The round trip to the cloud as measured: nothing, in this process.
	/// </summary>
	public static int GetPing ()
	{
		return 0;
	}

	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Spawn (prefabName, position, rotation, player);
	}

	internal static GameObject Spawn (string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
	{
		GameObject copy = Object.Instantiate (EngineHost.prefabs [prefabName], position, rotation);
		copy.GetComponent<PhotonView> ().TransferOwnership (owner);
		copy.SetActive (true);
		return copy;
	}

	/// <summary>
	/// The room of that name while it has a free place, else null.
	/// </summary>
	internal static Room OpenRoom (string roomName)
	{
		return rooms.Find (r => r.name == roomName && r.playerCount < r.maxPlayers);
	}

	internal static void Enter (Room target, PhotonPlayer who)
	{
		Leave (who);
		target.players.Add (who);
		who.room = target;
		if (who == player) {
			if (lobby) {
				lobby = false;
				Raise (b => b.OnLeftLobby ());
			}
			Raise (b => b.OnJoinedRoom ());
		} else if (target == room) {
			Raise (b => b.OnPhotonPlayerConnected (who));
		}
	}

	/// <summary>
	/// The next player becomes master; a room whose last player leaves is gone.
	/// </summary>
	internal static void Leave (PhotonPlayer who)
	{
		Room left = who.room;
		if (left == null)
			return;
		left.players.Remove (who);
		who.room = null;
		if (left.playerCount == 0)
			rooms.Remove (left);
	}

	/// <summary>
	/// Calls every active PunBehaviour; an exception is printed as Unity would.
	/// </summary>
	internal static void Raise (System.Action<Photon.PunBehaviour> callback)
	{
		foreach (Photon.PunBehaviour b in Object.FindObjectsOfType<Photon.PunBehaviour> ()) {
			try {
				callback (b);
			} catch (System.Exception e) {
				EngineHost.Report (e);
			}
		}
	}
}
