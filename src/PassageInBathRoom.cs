/*
 * Trigger that calls the secret-passage director's PlayerToSecretPassageInBathRoom handler when
 * the local player's object enters it.
 */
using UnityEngine;

public class PassageInBathRoom : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == JBRoomLogic.mInstance.localPlayer)
        {
            SecretPassageDirector.mInstance.PlayerToSecretPassageInBathRoom();
        }
    }
}
