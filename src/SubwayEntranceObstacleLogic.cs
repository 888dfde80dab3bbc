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
	/// Opens the entrance only on this client by toggling the objects directly. The director's
	/// night check may switch them back on its next frame.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.gameObject == JBRoomLogic.mInstance.localPlayer) {
			SecretPassageDirector.mInstance.mGoSubwayEntrancePortal.SetActive (true);
			SecretPassageDirector.mInstance.mGoSubwayEntranceObstacle.SetActive (false);
		}
	}

}
