/*
 * Trigger that, when the local player on the robber team enters, sets that player's leave-by-boat
 * flag through JBRPC.
 */
using UnityEngine;

public class FishBoatLogic : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == JBRoomLogic.mInstance.localPlayer && JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.robber)
        {
            JBRPC.mInstance.SetPlayerLeaveByBoat(true);
        }
    }
}
