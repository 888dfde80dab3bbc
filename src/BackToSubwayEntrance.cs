/*
 * Trigger volume that calls the secret-passage director's PlayerBackToSubwayEntrance handler when
 * the local player's object enters it.
 */
using UnityEngine;

public class BackToSubwayEntrance : MonoBehaviour {

	void Start () {
	}

	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == JBRoomLogic.mInstance.localPlayer)
        {
            SecretPassageDirector.mInstance.PlayerBackToSubwayEntrance();
        }
    }
}
