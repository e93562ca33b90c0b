// Stand-in for Photon PUN's behaviours and views, not the real library: an RPC reaches the view's
// scripts at once, since every peer of the stand-in lives in this process.
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class PunBehaviour : MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView> (); } }

		public virtual void OnJoinedLobby () {}
		public virtual void OnLeftLobby () {}
		public virtual void OnJoinedRoom () {}
		public virtual void OnLeftRoom () {}
		public virtual void OnPhotonJoinRoomFailed (object[] codeAndMsg) {}
		public virtual void OnPhotonCreateRoomFailed (object[] codeAndMsg) {}
		public virtual void OnPhotonRandomJoinFailed (object[] codeAndMsg) {}
		public virtual void OnPhotonPlayerConnected (PhotonPlayer newPlayer) {}
		public virtual void OnPhotonPlayerPropertiesChanged (object[] playerAndUpdatedProps) {}
		public virtual void OnPhotonCustomRoomPropertiesChanged (ExitGames.Client.Photon.Hashtable propertiesThatChanged) {}
		public virtual void OnConnectionFail (DisconnectCause cause) {}
		public virtual void OnDisconnectedFromPhoton () {}
		public virtual void OnOwnershipRequest (object[] viewAndPlayer) {}
	}
}

/// <summary>
/// A view placed in a scene belongs to the room's master; offline, every view is mine.
/// </summary>
public class PhotonView : MonoBehaviour
{
	PhotonPlayer ownerPlayer;

	public PhotonPlayer owner { get { return ownerPlayer ?? PhotonNetwork.masterClient; } }

	public bool isMine { get { return PhotonNetwork.offlineMode || owner == PhotonNetwork.player; } }

	public void RPC (string methodName, PhotonTargets target, params object[] parameters)
	{
		foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour> ().ToArray ()) {
			MethodInfo m = EngineHost.Find (script.GetType (), methodName, parameters.Length);
			if (m != null && m.IsDefined (typeof (PunRPC), true))
				EngineHost.Call (script, m, parameters);
		}
	}

	public void TransferOwnership (PhotonPlayer newOwner)
	{
		ownerPlayer = newOwner;
	}

	public void TransferOwnership (int newOwnerId)
	{
		TransferOwnership (PhotonNetwork.playerList.FirstOrDefault (p => p.ID == newOwnerId));
	}
}

public class PhotonTransformView : MonoBehaviour {}
