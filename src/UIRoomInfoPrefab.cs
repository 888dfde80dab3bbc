/*
 * Shows one room entry in the lobby list and handles its toggle. Turning on the entry that is
 * already selected, while connected, counts as a second pick and tries to join. It sets the local
 * player's name, rejects closed or full rooms with a dialog, and otherwise shows loading, joins
 * and starts the lobby's timeout. Every call then makes this room the lobby's selection and
 * refreshes its details.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoomInfoPrefab : MonoBehaviour
{
	public Text mGoCreator;
	public Text mGoRoomName;
	public Text mGoPlayerNumInfo;
	public Image mGoRoomJoinable;

	public void ChosenRoom(Toggle toggle)
	{
		// This compares against the selection left by an earlier call, because this call updates
		// it only at the end.
		if (toggle.isOn && UINewLobbyDirector.mInstance.mCurrentSelectRoomName == mGoRoomName.text && JBNetworkKit.mInstance.GetConnectionState() == ConnectionState.Connected)
        {
			PhotonNetwork.player.name = UserdataController.GetUsername();

			if (UINewLobbyDirector.mInstance.mCurrentSelectRoomName != string.Empty)
            {
				if (UINewLobbyDirector.mInstance.mCurrentSelectRoomInfo != null)
                {
					if (!UINewLobbyDirector.mInstance.mCurrentSelectRoomInfo.open)
						UINewLobbyDirector.mInstance.ShowDialogOneButton("Room is not joinable!");
					else if (UINewLobbyDirector.mInstance.mCurrentSelectRoomInfo.playerCount == UINewLobbyDirector.mInstance.mCurrentSelectRoomInfo.maxPlayers)
						UINewLobbyDirector.mInstance.ShowDialogOneButton("Room is full!");
					else
                    {
                        UINewLobbyDirector.mInstance.ShowLoadingDialog();
                        JBNetworkKit.mInstance.JoinRoom(UINewLobbyDirector.mInstance.mCurrentSelectRoomName);
                        // The coroutine runs on this entry, so it stops if the entry is destroyed
                        // or deactivated.
                        StartCoroutine(UINewLobbyDirector.mInstance.RoomExcuteTimeOut());
					}
                }
				else
				{
				    UINewLobbyDirector.mInstance.ShowLoadingDialog();
				    JBNetworkKit.mInstance.JoinRoom(UINewLobbyDirector.mInstance.mCurrentSelectRoomName);
				    StartCoroutine(UINewLobbyDirector.mInstance.RoomExcuteTimeOut());
				}
            }
        }
		
		UINewLobbyDirector.mInstance.mCurrentSelectRoomName = mGoRoomName.text;
		UINewLobbyDirector.mInstance.UpdateChosenRoomInfo();
	}
}
