using UnityEngine;
using UnityEngine.UI;

public class SecretPassageInRoomToChestRoomLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Only the local player's own collider teleports, so each client moves just its own character.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.gameObject == JBRoomLogic.mInstance.localPlayer) {
			SecretPassageDirector.mInstance.DoSecretPassageInRoomToChestRoom ();
		}
	}

}
