/*
 * Trigger that calls the secret-passage director's PlayerToSecretPassageComeBackRoom handler when
 * the local player's object enters it.
 */
using UnityEngine;

public class SecretPassageBackToJail : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject == JBRoomLogic.mInstance.localPlayer)
        {
            SecretPassageDirector.mInstance.PlayerToSecretPassageComeBackRoom();
        }
    }
}
