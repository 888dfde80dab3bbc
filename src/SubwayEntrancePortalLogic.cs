using UnityEngine;
using UnityEngine.UI;

public class SubwayEntrancePortalLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Local player only: the director moves this client's own character to the subway entrance
	/// point.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.gameObject == JBRoomLogic.mInstance.localPlayer) {

			SecretPassageDirector.mInstance.PlayerToSubwayEntrance ();
		}
	}

}
