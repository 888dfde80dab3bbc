// Stands in for the PUN client / game server (not rebuilt): a single-client stand-in in this process.
// An RPC runs at once when its target includes this client and is only logged otherwise.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : MonoBehaviour {
	internal static Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

	private int mViewID;
	public int ownerId;

	public int viewID {
		get { return mViewID; }
		set { mViewID = value; views[value] = this; }
	}

	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
	public bool isSceneView { get { return ownerId == 0; } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); } }

	void OnDestroy() {
		PhotonView view;
		if (views.TryGetValue(mViewID, out view) && view == this) {
			views.Remove(mViewID);
		}
	}

	public static PhotonView Find(int viewID) {
		PhotonView view;
		return views.TryGetValue(viewID, out view) && view != null ? view : null;
	}

	/// <summary>
	/// Every target but MasterClient runs the method here at once, Others included, where PUN never
	/// runs an Others RPC on the sending client.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) {
			PhotonServer.rpcLog.Add(methodName + "->" + target);
		} else {
			Run(methodName, parameters);
		}
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) {
		if (targetPlayer.isLocal) {
			Run(methodName, parameters);
		} else {
			PhotonServer.rpcLog.Add(methodName + "->" + targetPlayer.name);
			if (PhotonServer.onRpcToOther != null) {
				PhotonServer.onRpcToOther(targetPlayer, methodName, parameters);
			}
		}
	}

	void Run(string methodName, object[] parameters) {
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) {
			PhotonServer.Call(mb, methodName, true, parameters ?? new object[0]);
		}
	}
}

public static class GameObjectExtensions {
	public static PhotonView GetPhotonView(this GameObject go) {
		return go.GetComponent<PhotonView>();
	}
}
