/*
 * Trigger volume that calls the secret-passage director's DoCopsControllerRoom for its configured
 * room type. It acts only when the entering object is the local player and that player is on the
 * cop team.
 */
using UnityEngine;

public class CopControllerRoomLogic : MonoBehaviour {

    /// <summary>
    /// Passed unchanged to the director, so each trigger instance selects which controller room is
    /// handled.
    /// </summary>
    public CopControllerRoom CopControllerRoomType;

	void Start () {
	
	}

	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == JBRoomLogic.mInstance.localPlayer && JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
        {
            SecretPassageDirector.mInstance.DoCopsControllerRoom(CopControllerRoomType);
        }
    }
}
