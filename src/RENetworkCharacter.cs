using System;
using ObveVo;

/// <summary>
/// On the NetworkPlayer prefab (tagged "NetworkPlayer"): the character's match figures. The
/// owner gets them from the master client's role allocation and streams them to the other
/// players' copies.
/// </summary>
public class RENetworkCharacter : Photon.MonoBehaviour {

	public NetworkPlayerAttributes playerAttributes;
	public JBAudios audioManager;
	public JBPlayerLogic playerLogic;
	public REPlayerState m_PlayerState = REPlayerState.Alive;

	#region ----- Unity

	void Awake () {
		playerAttributes = new NetworkPlayerAttributes();
		audioManager = GetComponent<JBAudios>();
		playerLogic = GetComponent<JBPlayerLogic>();
		NotificationCenter.GetInstance().AddEventHandler("AllocatePlayerRole", OnAllocatePlayerRole);
	}

	void Start () {
		// The owner's name is carried from the start, before the role is given.
		playerAttributes.name = photonView.owner.name;
	}

	void OnDestroy () {
		NotificationCenter.GetInstance().RemoveEventHandler("AllocatePlayerRole", OnAllocatePlayerRole);
	}

	#endregion
	#region ----- network

	/// <summary>
	/// The role is addressed by the character's view id.
	/// </summary>
	private void OnAllocatePlayerRole (object sender, EventArgs e) {
		NetworkPlayerAttributes attributes = (NetworkPlayerAttributes)e;
		if (attributes.id != photonView.viewID) {
			return;
		}
		playerAttributes = attributes;
		JBLocalGlobalInfo.mInstance.InitRoleHpRecoverCycle();
		// Robbers and the spy get the vote button, locked until its cooldown ends.
		if (attributes.team == PunTeams.Team.robber || attributes.team == PunTeams.Team.spy) {
			UIVoteManager.mInstance.ShowVoteBtnCannotVote();
		}
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext(ProtoSerialize.Serialize<NetworkPlayerAttributes>(playerAttributes));
		} else {
			playerAttributes = ProtoSerialize.Deserialize<NetworkPlayerAttributes>((byte[])stream.ReceiveNext());
		}
	}

	#endregion
}
