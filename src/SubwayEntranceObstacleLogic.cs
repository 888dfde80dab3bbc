using UnityEngine;
using UnityEngine.UI;

public class SubwayEntranceObstacleLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Each touch by the local player is a hit on the obstacle; the director opens the sewer for
	/// all at the third, and its night check then shows the portal.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.gameObject == JBRoomLogic.mInstance.localPlayer) {
			SecretPassageDirector.mInstance.AttackSubwayEntranceObtacleInPlayGround ();
		}
	}

}
