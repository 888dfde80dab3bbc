using UnityEngine;
using UnityEngine.UI;

public class SpringLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Only the local player is launched, since each client moves its own character.
	/// </summary>
	void OnTriggerEnter (Collider collision) {
		if (collision.gameObject == JBRoomLogic.mInstance.localPlayer) {
						Vector3 forwardNow = collision.gameObject.transform.forward;
			// Launch vector: 25 units along the player's facing plus 40 up, e.g. facing +Z gives
			// (0, 40, 25).
			Vector3 jump = forwardNow * 25 + new Vector3(0,40,0);
						collision.gameObject.GetComponent<JBPlayerLogic> ().AutoMove (jump);
				}

	}
	
}
