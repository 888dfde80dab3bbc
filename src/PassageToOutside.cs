/*
 * Trigger that calls the secret-passage director's PlayerToWildOutsideRandom handler when the
 * local player's object enters it.
 */
using UnityEngine;

public class PassageToOutside : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == JBRoomLogic.mInstance.localPlayer)
        {
            SecretPassageDirector.mInstance.PlayerToWildOutsideRandom();
        }
    }
}
