/*
 * Keeps this client's picture of the room and runs the local player's survival timers. When the
 * room's player count differs from the tracked list, the list is rebuilt from objects tagged
 * "NetworkPlayer" after a delay. After that, roughly every two seconds it recounts the players by
 * team, records the cop, spy and robber objects and names, and broadcasts game over when one side
 * is empty during play. While the shared JBNetworkGlobalInfo reports play, Update also drives
 * hunger loss, health recovery and the low-health heartbeat sound. Door handle state lives in
 * JBNetworkGlobalInfo.handleStausStr, which is edited per index and replayed onto the scene's
 * handle objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地游戏逻辑管理
/// </summary>

public class JBLocalGlobalInfo : MonoBehaviour {
	
	private const float hungerFallCycle = 60f;	//饥饿度下降周期
	private const float breatheCycle = 8f;	//呼吸屏息周期
	
	public static JBLocalGlobalInfo mInstance;
	
	private JBNetworkGlobalInfo networkGlobalInfo;
	
	public GameObject copPlayer;
	public GameObject spyPlayer;
	public int copNum;
	public int robberNum;
	public int spyNum;
	
	public List<GameObject> networkPlayerList = new List<GameObject>();		//由于人数可能比较多，故不在前边起始定义
	public List<GameObject> robberPlayerlist = new List<GameObject>();
	public string spyName = string.Empty;
	public string spyNameForVote = string.Empty;
	public string copName = string.Empty;
	public List<string> robberNamelist = new List<string>();
	
	private float playerAttributesRefreshTime;
	private float hungerFallTime;
	private float heartbeatTimer;
	private float hpRecoverTime;
	
	/// <summary>
	/// Switched every frame by HungerTimer between hungerFallCycle and breatheCycle, depending on
	/// the local hunger factor.
	/// </summary>
	private float hungerFallCheckCycle = hungerFallCycle; 
	private int hungerDelta = 10;

	private float heartbeatCheckCycle = 6f;

	private float hpRecoverCycle = 5f;
	private int hpDelta = 5;
	/// <summary>
	/// These cop values replace hpRecoverCycle and hpDelta only when InitRoleHpRecoverCycle runs
	/// for a cop, and nothing here switches them back.
	/// </summary>
	private float hpRecoverCycleCop = 1f;
	private int hpDeltaCop = 5;
	
	public List<GameObject> handleInItemList = new List<GameObject>();
	public List<GameObject> handleOutItemList = new List<GameObject>();

	/// <summary>
	/// Reset to true at the start of each recount and cleared by any player without a known team,
	/// which suppresses the empty-team game-over checks for that pass.
	/// </summary>
	private bool IsAsignRoleSuceess = true;
	public GroundType groundType = GroundType.Default;
    /// <summary>
    /// False from the moment a player-count mismatch is seen until the delayed list rebuild
    /// finishes, so teams are never counted from a stale list.
    /// </summary>
    private bool mUpdateAttributes;

	/// <summary>
	/// Only the first instance to wake becomes mInstance, and later ones leave it unchanged.
	/// </summary>
	void Awake () {
		if (mInstance == null) {
			mInstance = this;
		}
	}

	void OnDestroy() {
		if (mInstance != null) {
			mInstance = null;
		}
	}
	
	// Use this for initialization
	void Start () {
		networkGlobalInfo = JBNetworkGlobalInfo.mInstance;
	}
	
	// Update is called once per frame
	void Update () {
        if (PhotonNetwork.room != null)
        {
            if (PhotonNetwork.room.playerCount != networkPlayerList.Count)
            {
                mUpdateAttributes = false;
                UpdateNetworkPlayerList(1.5f);
            }
            if (mUpdateAttributes)
            {
                UpdateNetworkPlayerAttributesTimer();
            }
        }
		// JBNetworkGlobalInfo may not exist yet at Start, so it is looked up again each frame, and
		// the survival timers skip any frame without it.
		if (networkGlobalInfo == null) {
			networkGlobalInfo = JBNetworkGlobalInfo.mInstance;
		}
		else {
			if (networkGlobalInfo.isPlaying) {
				HungerTimer();
				HpRecoverTimer();
				HeartBeatTimer();
			}
		}	
	}
	
	public void UpdateNetworkPlayerList(float time) {
		StartCoroutine(EnumUpdateNetworkPlayerList(time));
	}
	
	/// <summary>
	/// Waits the given seconds, then replaces the whole list with the tagged objects found at that
	/// moment (an empty scene yields an empty list), and only then re-enables the attribute
	/// refresh.
	/// </summary>
	IEnumerator EnumUpdateNetworkPlayerList(float time) {
		yield return new WaitForSeconds(time);
		GameObject[] playerArray = GameObject.FindGameObjectsWithTag("NetworkPlayer");
		networkPlayerList.Clear();
		if (playerArray.Length > 0) {
			networkPlayerList.AddRange(playerArray);
		}
        mUpdateAttributes = true;
	}
	
	private void UpdateNetworkPlayerAttributesTimer() {
		playerAttributesRefreshTime += Time.deltaTime;
		// deltaTime accumulates until it passes 2 s, so a team recount runs about every two
		// seconds while mUpdateAttributes is set.
		if (playerAttributesRefreshTime > 2f) {
			playerAttributesRefreshTime = 0f;
			copNum = 0;
			robberNum = 0;
			spyNum = 0;
			copName = string.Empty;
			spyName = string.Empty;
			spyNameForVote = string.Empty;
			robberPlayerlist.Clear();
			robberNamelist.Clear();
			IsAsignRoleSuceess = true;
			if (networkPlayerList.Count > 0 && networkGlobalInfo != null) {
				// During play, a single remaining player ends the game as winner at once, and no
				// team count is made.
				if (networkPlayerList.Count == 1 && networkGlobalInfo.isPlaying) {
					JBRoomLogic.mInstance.GameOverOnlyOnePlayerWin();
					return;
				}
				for (int i = 0; i < networkPlayerList.Count; i++) {
					NetworkPlayerAttributes player1Attri = networkPlayerList[i].GetComponent<RENetworkCharacter>().playerAttributes;
					switch (player1Attri.team) {
					case PunTeams.Team.cop:
						copNum++;
						copPlayer = networkPlayerList[i];
						copName = player1Attri.name;
						break;
					case PunTeams.Team.robber:
						robberNum++;
						robberPlayerlist.Add(networkPlayerList[i]);
						robberNamelist.Add(player1Attri.name);
						break;
					// The spy always joins robberPlayerlist, but its name goes into robberNamelist
					// only while unexposed. That list seeds the vote tally in JBNetworkGlobalInfo,
					// so an exposed spy can no longer be voted for.
					case PunTeams.Team.spy:
						spyNum++;
						spyPlayer = networkPlayerList[i];
						robberPlayerlist.Add(networkPlayerList[i]);
						spyNameForVote = player1Attri.name;
						spyName = player1Attri.name;
						if (!networkGlobalInfo.spyHasExposed) {
							robberNamelist.Add(player1Attri.name);
						}
						break;
					default:
						// An unassigned team is counted as a robber and turns off the leave checks
						// for this pass.
						IsAsignRoleSuceess = false;
						robberNum++;
						robberPlayerlist.Add(networkPlayerList[i]);
						robberNamelist.Add(player1Attri.name);
						break;
					}
				}
				//Hack for Game over by player out
				if (networkGlobalInfo.isPlaying && IsAsignRoleSuceess) {
					// Both checks are independent, so with no robbers and no cop or spy, both
					// game-over messages are broadcast in the same pass.
					if (robberNum == 0) {
						JBRPC.mInstance.BroadcastGameOver("false^All the robbers left the room. Game over!");
					}
					if (copNum == 0 && spyNum == 0) {
						JBRPC.mInstance.BroadcastGameOver("true^Both the cop and the spy left the room. Game over!");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// handleStausStr holds two equal-length '0'/'1' strings joined by '^', and info.index must
	/// fall inside both and inside the matching item list.
	/// </summary>
	public void UpdateDoorItem(DoorItemInfo info) {
		if (info != null) {
			if (info.isHandleIn) {
				string handleActiveStr = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[0];
				string handleOpenStr = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[1];
				// The first part is written only when the second part already has '1' at this
				// index. For example, "000^000" with index 1 and isOpen true becomes "000^010". A
				// later call with isOpen false then gives "010^010".
				if (handleOpenStr[info.index] == '1')
				{
					handleActiveStr = handleActiveStr.Remove(info.index, 1);
					handleActiveStr = handleActiveStr.Insert (info.index, info.isOpen ? "0" : "1");
				}
				handleOpenStr = handleOpenStr.Remove(info.index, 1);
				handleOpenStr = handleOpenStr.Insert(info.index, "1");
				JBNetworkGlobalInfo.mInstance.handleStausStr = handleActiveStr + "^" + handleOpenStr;

				handleInItemList[info.index].GetComponent<HandleItemManager>().UpdateDoorItem(info.handleActive, info.isOpen, info.isDown, info.index);
			}
			else {
				// Outward handles write only the first part at their index ('0' when open, '1'
				// when closed) and leave the second part untouched.
				string handleActiveStr = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[0];
				string handleOpenStr = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[1];
				handleActiveStr = handleActiveStr.Remove(info.index, 1);
				handleActiveStr = handleActiveStr.Insert (info.index, info.isOpen ? "0" : "1");

				JBNetworkGlobalInfo.mInstance.handleStausStr = handleActiveStr + "^" + handleOpenStr;
				handleOutItemList[info.index].GetComponent<HandleItemManager>().UpdateDoorItem(info.handleActive, info.isOpen, info.isDown, info.index);
			}
		}
	}
	
	/// <summary>
	/// Replays the stored state onto every inward handle, passing the second-part character as the
	/// first flag and the first-part character as the second. Both strings must be at least as long
	/// as handleInItemList.
	/// </summary>
	public void UpdateAllDoorItem() {
		char[] handleActiveChar = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[0].ToCharArray();
		char[] handleOpenChar = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[1].ToCharArray();
		for (int i = 0; i < handleInItemList.Count; i++) {
			handleInItemList[i].GetComponent<HandleItemManager>().UpdateDoorItemForNewPlayer((handleOpenChar[i] == '1' ? true : false), (handleActiveChar[i] == '1' ? true : false), i);
		}
	}
	
	//指标统计
	private void HungerTimer() {
		// hungerFallTime is not reset when the cycle switches. If it stands at 30 s when hunger
		// drops to 0.1 or below, it already exceeds the 8 s cycle, and the hunger sound plays on
		// that same frame.
		hungerFallTime += Time.deltaTime;
		//饥饿度大于10时，按正常周期降低饥饿度；小于10时，以8秒为周期播放饥饿音效
		if (JBRoomLogic.mInstance.localCharacter.playerLogic.hungerFactor > 0.1f) {
			hungerFallCheckCycle = hungerFallCycle;
		}
		else {
			hungerFallCheckCycle = breatheCycle;
		}
		if (hungerFallTime > hungerFallCheckCycle) {
			hungerFallTime = 0f;
			if (JBRoomLogic.mInstance.localCharacter.playerLogic.hungerFactor > 0.1f) {
				JBRoomLogic.mInstance.localCharacter.playerLogic.HungerValueReduce(hungerDelta);
			}
			else {
				JBRoomLogic.mInstance.localCharacter.audioManager.PlayOneShot(JBRoomLogic.mInstance.localCharacter.audioManager.hunger);
			}
		}
	}
	
	public void InitRoleHpRecoverCycle() {
		// Reads the local character's team at call time, so it has to be called after the team is
		// assigned to take effect.
		if (JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop) {
			hpRecoverCycle = hpRecoverCycleCop;
			hpDelta = hpDeltaCop;
		}
	}
	
	private void HpRecoverTimer() {
		hpRecoverTime += Time.deltaTime;
		// With the defaults, a cop who has been through InitRoleHpRecoverCycle gains 5 hp about
		// every second. Everyone else gains 5 hp about every 5 s, but only while hunger is exactly
		// 100.
		if (hpRecoverTime > hpRecoverCycle) {
			hpRecoverTime = 0f;
			if (JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop) {
				JBRoomLogic.mInstance.localCharacter.playerLogic.HpValueRecover(hpDelta);
			}
			else {
				if (JBRoomLogic.mInstance.localCharacter.playerAttributes.hunger == 100) {
					JBRoomLogic.mInstance.localCharacter.playerLogic.HpValueRecover(hpDelta);
				}
			}
		}
	}
	
	private void HeartBeatTimer() {
		if (JBRoomLogic.mInstance.localCharacter.m_PlayerState != ObveVo.REPlayerState.Dead) {
			// The timer only advances while alive at 20 hp or below and keeps its value otherwise,
			// so after recovering and dropping again, the heartbeat can play sooner than the 6 s
			// cycle.
			if (JBRoomLogic.mInstance.localCharacter.playerAttributes.hp <= 20) {
				heartbeatTimer += Time.deltaTime;
				if (heartbeatTimer > heartbeatCheckCycle) {
					heartbeatTimer = 0f;
					JBRoomLogic.mInstance.localCharacter.audioManager.PlayOneShot(JBRoomLogic.mInstance.localCharacter.audioManager.heartbeat);
				}
			}
		}
	}
}
