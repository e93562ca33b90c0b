// Stand-in for Photon PUN and its cloud, not the real library: the host's side, for the start and
// the tests. Other players make, join and act in rooms here, and the connection can be dropped.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonHost
{
	static Dictionary<string, PhotonPlayer> peers = new Dictionary<string, PhotonPlayer> ();

	public static void Reset ()
	{
		peers.Clear ();
		PhotonNetwork.rooms.Clear ();
		PhotonNetwork.connected = PhotonNetwork.lobby = PhotonNetwork.offline = false;
		PhotonNetwork.player = new PhotonPlayer { ID = 1 };
		PhotonNetwork.networkingPeer = new NetworkingPeer ();
	}

	/// <summary>
	/// Another player, whose "NickName" property is its nickname.
	/// </summary>
	public static PhotonPlayer Peer (string nick)
	{
		PhotonPlayer peer;
		if (!peers.TryGetValue (nick, out peer)) {
			peer = peers [nick] = new PhotonPlayer { ID = peers.Count + 2, name = nick };
			peer.customProperties ["NickName"] = nick;
		}
		return peer;
	}

	/// <summary>
	/// A room for two, made by another player, that the lobby sees with these properties.
	/// </summary>
	public static bool Create (string nick, string roomName, Hashtable lobbyProperties)
	{
		if (PhotonNetwork.rooms.Any (r => r.name == roomName))
			return false;
		Room made = new Room { name = roomName, maxPlayers = 2, customProperties = lobbyProperties, lobbyKeys = lobbyProperties.Keys.Cast<string> ().ToArray () };
		PhotonNetwork.rooms.Add (made);
		PhotonNetwork.Enter (made, Peer (nick));
		return true;
	}

	public static bool Join (string nick, string roomName)
	{
		Room found = PhotonNetwork.OpenRoom (roomName);
		if (found == null)
			return false;
		PhotonNetwork.Enter (found, Peer (nick));
		return true;
	}

	public static GameObject Spawn (string nick, string prefabName, Vector3 position)
	{
		return PhotonNetwork.Spawn (prefabName, position, Quaternion.identity, Peer (nick));
	}

	public static void RequestOwnership (string nick, PhotonView view)
	{
		PhotonNetwork.Raise (b => b.OnOwnershipRequest (new object[] { view, Peer (nick) }));
	}

	public static void Drop ()
	{
		PhotonNetwork.Leave (PhotonNetwork.player);
		PhotonNetwork.connected = PhotonNetwork.lobby = false;
		PhotonNetwork.Raise (b => b.OnConnectionFail (DisconnectCause.DisconnectByServerTimeout));
		PhotonNetwork.Raise (b => b.OnDisconnectedFromPhoton ());
	}
}
