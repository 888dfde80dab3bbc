/*
 * Opens and closes an NPC dialog through the secret-passage director when the local robber enters
 * or leaves this NPC's trigger. NPC number 2 responds on entry only if the player's weapon is
 * "Purse". It remembers that it opened the dialog, so a close is sent only for a dialog it opened.
 */
using UnityEngine;

public class NPCLogic : MonoBehaviour {

    /// <summary>
    /// Set only for NPC 2 after its dialog opens; exit checks this flag rather than the weapon, so
    /// a weapon change inside the trigger still closes the dialog, and an exit without an open
    /// dialog sends nothing.
    /// </summary>
    private bool isMe = false;
    public int NPCIndex = 1;

	void Start () {
	
	}

	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == JBRoomLogic.mInstance.localPlayer && JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.robber)
        {
            if(NPCIndex == 2)
            {
                if (JBRoomLogic.mInstance.localCharacter.playerAttributes.weapon == "Purse")
                {
                    SecretPassageDirector.mInstance.NPCDialogInMessFunc(NPCIndex, true);
                    isMe= true;
                }
            }
            else
            {
                SecretPassageDirector.mInstance.NPCDialogInMessFunc(NPCIndex, true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == JBRoomLogic.mInstance.localPlayer && JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.robber)
        {
            if (NPCIndex == 2)
            {
                if (isMe)
                {
                    isMe = false;
                    SecretPassageDirector.mInstance.NPCDialogInMessFunc(NPCIndex, false);
                }
            }
            else
            {
                SecretPassageDirector.mInstance.NPCDialogInMessFunc(NPCIndex, false);
            }
        }
    }
}
