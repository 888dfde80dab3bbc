using UnityEngine;

/// <summary>
/// A chest of the room. Its view id is kept in the shared chest data at its index, where the
/// open and close RPCs look it up.
/// </summary>
public class ChestPrefab : Photon.MonoBehaviour {

	public int index;
	public Transform lid;

	private const float lidOpenAngle = -110f;

	void Start () {
		ChestData data = JBNetworkGlobalInfo.mInstance.chestData;
		while (data.chestViewIdList.Count <= index) {
			data.chestViewIdList.Add(0);
		}
		while (data.chestStatusList.Count <= index) {
			data.chestStatusList.Add(false);
		}
		data.chestViewIdList[index] = photonView.viewID;
	}

	/// <summary>
	/// The local player touching a closed chest opens it for all and looks at its items.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		ChestData data = JBNetworkGlobalInfo.mInstance.chestData;
		if (other.gameObject == JBRoomLogic.mInstance.localPlayer && !data.chestStatusList[index]) {
			JBRPC.mInstance.OpenChest(index);
			ChestInfo info = new ChestInfo();
			info.index = index;
			info.infoList = GameDataKit.GetChestItemInfoListByIndex(data, index);
			UIChestManager.mInstance.RefreshChestNode(info);
		}
	}

	public void OpenChest (int chestIndex) {
		lid.localEulerAngles = new Vector3(lidOpenAngle, 0f, 0f);
	}

	public void CloseChest () {
		lid.localEulerAngles = Vector3.zero;
	}
}
