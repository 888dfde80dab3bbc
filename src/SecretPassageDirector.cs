/*
 * Coordinates the shared secret-passage, escape and prop state of a networked match. Two NPC
 * dialogues, the sewer obstacle and portal, wire, plane and office doors, ladders and boat parts
 * are driven from flags in JBNetworkGlobalInfo, written through JBRPC calls. Update reads those
 * flags each frame and brings the local objects into line, so every client shows the same props
 * whoever changed them. Trigger scripts reach the director through the static instance set in
 * Awake and ask it to move the local character to marker objects. The game ends once both sail and
 * rudder flags are set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class SecretPassageDirector : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so trigger scripts can call it from their own callbacks; a second
	/// director in the scene would replace the first as the target.
	/// </summary>
	public static SecretPassageDirector mInstance = null;

	void Awake(){
		mInstance = this;
	}

	// Use this for initialization
	void Start () {
		// Only the master client picks and spawns the room passage, so it appears once per room;
		// other clients learn its position through the shared come-back index.
		if (JBNetworkKit.mInstance.isMasterClient) {
			BirthSecretPassageInRoomRandom ();
		}
		// Reading .material gives this renderer its own material instance, so tinting it affects
		// only this obstacle. The colour set here is the daytime tint that the night check
		// restores when night ends.
		mMaterialSubwayEntranceObstacle = mGoMaterialSubwayEntranceObstacle.GetComponent<MeshRenderer> ().material;
		mMaterialSubwayEntranceObstacle.color = new Color (126f / 255f, 81f / 255f, 81f / 255f, 1f);
	}

	/// <summary>
	/// Lines of the first NPC, posted one per interval by Update while the local player talks to
	/// it; after the last one the NPC becomes Talked and the bathroom passage is shown.
	/// </summary>
	private List<string> mNPCDialogInMessContent = new List<string>(){ 
		"Move away your face, it isn't time to eat now.",
		"Oh, it seems that you aren't coming here to eat something, so what do you want?",
		"Don't you want to…",
		"Ha ha ha ha, ok, you win.",
		"I heard that someone had done something in the bathroom, but I don't know whether it was true or not.",
		"Go there and take a chance!"};

	/// <summary>
	/// Lines of the second NPC, posted only while the local character's weapon is "Purse";
	/// finishing them uses up one Purse and enables the boat collider.
	/// </summary>
	private List<string> mNPCDialogInMessContent2 = new List<string>(){ 
		"I was a captain. The days of sailing are so impressive.",
		"But now enjoying the sea breeze is also wonderful.",
		"What? You want to experience the feeling of travel.",
		"Um...Maybe I can do something for you,but I'll get some rewards.",
		"It seems that you are very sincere. Go aboard the ship not far from here, You'll get what you want.",
	};



	/// <summary>
	/// Index of the next line to post; 0 means nothing has been posted yet, so Update posts the
	/// first line at once without waiting for the interval.
	/// </summary>
	private int mNPCDialogInMessIndex = 0;
	/// <summary>
	/// Local view of this client's conversation, while mNetworkNPCState mirrors the shared status
	/// and is refreshed each frame in ShowNPCState.
	/// </summary>
	private NPCInMessState mMyNPCState = NPCInMessState.Idle;
	private NPCInMessState mNetworkNPCState = NPCInMessState.Idle;

	private int mNPCDialogInMessIndex2 = 0;
	private NPCInMessState mMyNPCState2 = NPCInMessState.Idle;
	private NPCInMessState mNetworkNPCState2 = NPCInMessState.Idle;

	/// <summary>
	/// Seconds since the last posted line, compared with NPCTALKINTERVAL. With 6 lines the first
	/// posts at once, the other five come about 4 s apart, and Talked follows one more interval
	/// later, roughly 24 s in all.
	/// </summary>
	private float NPCTalkUpdate = 0f;
	private float NPCTalkUpdate2 = 0f;
	private float NPCTALKINTERVAL = 4f;


	public GameObject mGoNPCDialogStateIdle = null;
	public GameObject mGoNPCDialogStateTalking = null;
	public GameObject mGoNPCDialogStateTalked = null;
	public GameObject mPassageInBathRoom = null;
	public GameObject mSecretPassageFromBathRoomPosition = null;
	public GameObject mBackToSubwayEntrance = null;

	public GameObject mGoNPCDialogStateIdle2 = null;
	public GameObject mGoNPCDialogStateTalking2 = null;
	public GameObject mGoNPCDialogStateTalked2 = null;

	public GameObject mGoSubwayEntranceObstacle = null;
	public GameObject mGoSubwayEntrancePortal = null;
	public GameObject mGoSubwayEntrancePosition = null;
	/// <summary>
	/// Hits left before the sewer opens. The count is per client and is never reset, so from 3 the
	/// third local touch publishes the open flag.
	/// </summary>
	private int mSubwayEntranceObstacleBlood = 3;

	public GameObject mGoMaterialSubwayEntranceObstacle = null;
	private Material mMaterialSubwayEntranceObstacle;

	/// <summary>
	/// Remembers whether the night tint is applied, so the colour changes once per day/night switch
	/// instead of every frame.
	/// </summary>
	private bool isSetSubwayEntranceColor = false;
	/// <summary>
	/// At night the obstacle is tinted white and the shared sewer flag chooses between portal and
	/// obstacle. By day the obstacle is shown and the portal hidden whatever the sewer flag says.
	/// Each SetActive is guarded by activeSelf, so only actual changes are applied.
	/// </summary>
	void ShowSubwayEntranceInPlayGroundAtNigtht(){

		if (JBNetworkGlobalInfo.mInstance.isNight) {
			if (!isSetSubwayEntranceColor) {
				isSetSubwayEntranceColor = true;
				mMaterialSubwayEntranceObstacle.color = new Color (1f, 1f, 1f, 1f);
			}
			if (JBNetworkGlobalInfo.mInstance.sewerOpen) {
				if (!mGoSubwayEntrancePortal.activeSelf) {
					mGoSubwayEntrancePortal.SetActive (true);
				}
				if (mGoSubwayEntranceObstacle.activeSelf) {
					mGoSubwayEntranceObstacle.SetActive (false);
				}
			} else {
				if (mGoSubwayEntrancePortal.activeSelf) {
					mGoSubwayEntrancePortal.SetActive (false);
				}
				if (!mGoSubwayEntranceObstacle.activeSelf) {
					mGoSubwayEntranceObstacle.SetActive (true);
				}
			}
		} else {
			
			if (isSetSubwayEntranceColor) {
				isSetSubwayEntranceColor = false;
				mMaterialSubwayEntranceObstacle.color = new Color (126f / 255f, 81f / 255f, 81f / 255f, 1f);
			}
			if (mGoSubwayEntrancePortal.activeSelf) {
				mGoSubwayEntrancePortal.SetActive (false);
			}
			if (!mGoSubwayEntranceObstacle.activeSelf) {
				mGoSubwayEntranceObstacle.SetActive (true);
			}
		}

	}

	public void PlayerToSubwayEntrance(){
		JBRoomLogic.mInstance.localCharacter.transform.position = mGoSubwayEntrancePosition.transform.position;
	}
	/// <summary>
	/// Fall damage is turned off before the move, so the drop out of the passage does no harm; the
	/// coroutine turns it back on 8 seconds later.
	/// </summary>
	public void PlayerToSecretPassageInBathRoom(){
		JBRoomLogic.mInstance.localPlayer.GetComponent<CharacterMotorCS> ().CalFallDamage = false;
		StartCoroutine (RecoverFallDamage ());
		JBRoomLogic.mInstance.localCharacter.transform.position = mSecretPassageFromBathRoomPosition.transform.position;
	}

	/// <summary>
	/// Runs 8 seconds after the bathroom teleport, re-enables fall damage and sets lastFallTime to
	/// the current time on the local player's motor.
	/// </summary>
	IEnumerator RecoverFallDamage(){
		yield return new WaitForSeconds (8);
		CharacterMotorCS motor = JBRoomLogic.mInstance.localPlayer.GetComponent<CharacterMotorCS> ();
		motor.CalFallDamage = true;
		motor.lastFallTime = Time.time;
	}

	/// <summary>
	/// Uses the index the master published when it spawned the room passage, so every client
	/// returns to the matching marker; this list needs an entry at each index the room-position
	/// list can yield.
	/// </summary>
	public void PlayerToSecretPassageComeBackRoom(){
		JBRoomLogic.mInstance.localCharacter.transform.position = mSecretPassageComeBackRoomPositionList[JBNetworkGlobalInfo.mInstance.mSecretPassageComeBackRoomPositionIndex].transform.position;
	}

	public void PlayerBackToSubwayEntrance(){
		JBRoomLogic.mInstance.localCharacter.transform.position = mBackToSubwayEntrance.transform.position;
	}



	void Update () {
		// Nothing below runs until the shared state object exists, since every branch reads its
		// flags.
		if (JBNetworkGlobalInfo.mInstance == null)
			return;

		// While this client is talking, it re-asserts Talking each frame unless the shared status
		// already reads Talked. In that case the local state drops to Idle and no line is posted.
		if (mMyNPCState == NPCInMessState.Talking) {
			NPCTalkUpdate += Time.deltaTime;
			if (JBNetworkGlobalInfo.mInstance.npcStatus != (int)NPCInMessState.Talked) {
				JBRPC.mInstance.SetNpcStatus ((int)NPCInMessState.Talking);
			} else
				mMyNPCState = NPCInMessState.Idle;
			if (mMyNPCState == NPCInMessState.Talking) {
				if (mNPCDialogInMessIndex == 0) {
					string NPC = ToolClass.ColorString ("NPC", "#FF0000")+ " ^ "+ mNPCDialogInMessContent [mNPCDialogInMessIndex];
					UIMessageManager.mInstance.AddOneLocalChatMessage (NPC);
					mNPCDialogInMessIndex++;
				} else {
					if (NPCTalkUpdate > NPCTALKINTERVAL) {
						NPCTalkUpdate = 0;
						if (mNPCDialogInMessIndex < mNPCDialogInMessContent.Count) {
							string NPC = ToolClass.ColorString ("NPC", "#FF0000")+ " ^ "+ mNPCDialogInMessContent [mNPCDialogInMessIndex];
							UIMessageManager.mInstance.AddOneLocalChatMessage (NPC);
							mNPCDialogInMessIndex++;
						} else {
							// Reached one interval after the last line was posted; publishing
							// Talked makes every client show the finished NPC and the bathroom
							// passage.
							JBRPC.mInstance.SetNpcStatus ((int)NPCInMessState.Talked);
							mMyNPCState = NPCInMessState.Talked;
						}
					}
				}
			}
		}

		if (mMyNPCState2 == NPCInMessState.Talking) {
			NPCTalkUpdate2 += Time.deltaTime;
			// If the Purse weapon is put away mid-talk, the else branch resets both the local and
			// the shared state to Idle and the index to 0, so the conversation restarts from its
			// first line.
			if (JBRoomLogic.mInstance.localCharacter.playerAttributes.weapon == "Purse") {
				if (JBNetworkGlobalInfo.mInstance.npcStatus2 != (int)NPCInMessState.Talked) {
					JBRPC.mInstance.SetNpcStatus2 ((int)NPCInMessState.Talking);
				} else {
					mMyNPCState2 = NPCInMessState.Idle;
				}
				if (mMyNPCState2 == NPCInMessState.Talking) {
					if (mNPCDialogInMessIndex2 == 0) {
						string NPC = ToolClass.ColorString ("NPC", "#FF0000")+ " ^ "+ mNPCDialogInMessContent2 [mNPCDialogInMessIndex2];
						UIMessageManager.mInstance.AddOneLocalChatMessage (NPC);
						mNPCDialogInMessIndex2++;
					} else {
						if (NPCTalkUpdate2 > NPCTALKINTERVAL) {
							NPCTalkUpdate2 = 0;
							if (mNPCDialogInMessIndex2 < mNPCDialogInMessContent2.Count) {
								string NPC = ToolClass.ColorString ("NPC", "#FF0000")+ " ^ "+ mNPCDialogInMessContent2 [mNPCDialogInMessIndex2];
								UIMessageManager.mInstance.AddOneLocalChatMessage (NPC);
								mNPCDialogInMessIndex2++;
							} else {
								JBRPC.mInstance.SetNpcStatus2 ((int)NPCInMessState.Talked);
								mMyNPCState2 = NPCInMessState.Talked;
								// Reward for the finished second conversation: the boat collider
								// is enabled and one Purse is taken from the props bar.
								mStartFishBoatCollider.SetActive (true);
								UIPropsBarDirector.mInstance.SubItemByInfo (JBXmlReader.mInstance.allBagItemNameTagDic ["Purse"], 1);
							}
						}
					}
				}
			} else {
				JBRPC.mInstance.SetNpcStatus2 ((int)NPCInMessState.Idle);
				mMyNPCState2 = NPCInMessState.Idle;
				mNPCDialogInMessIndex2 = 0;
			}
		}



		// These sync steps run every frame after the dialogue handling, whether or not any NPC is
		// talking.
		ShowNPCState ();
		ShowSubwayEntranceInPlayGroundAtNigtht ();
		ShowWireMessState ();
		ShowPlanDoorState ();
		ShowCopOfficeDoorState ();
		ShowLadderOnPlatform ();
		ShowBoatComponent ();
		CheckGameOverByShip ();
	}


	/// <summary>
	/// index picks NPC 1 or 2. Starting (bDialog true) succeeds only while the shared status is
	/// Idle, so an NPC that is busy or finished cannot be started. Stopping resets only while it is
	/// not yet Talked, so a finished conversation stays finished.
	/// </summary>
	public void NPCDialogInMessFunc(int index,bool bDialog){
		switch (index) {
		case 1:
			if (bDialog) {
				if (JBNetworkGlobalInfo.mInstance.npcStatus == (int)NPCInMessState.Idle) {
					JBRPC.mInstance.SetNpcStatus ((int)NPCInMessState.Talking);
					mMyNPCState = NPCInMessState.Talking;
				}
			} else {
				if (JBNetworkGlobalInfo.mInstance.npcStatus != (int)NPCInMessState.Talked) {
					JBRPC.mInstance.SetNpcStatus ((int)NPCInMessState.Idle);
					mMyNPCState = NPCInMessState.Idle;
					mNPCDialogInMessIndex = 0;
				}
			}
			break;
		case 2:
			if (bDialog) {
				if (JBNetworkGlobalInfo.mInstance.npcStatus2 == (int)NPCInMessState.Idle) {
					JBRPC.mInstance.SetNpcStatus2 ((int)NPCInMessState.Talking);
					mMyNPCState2 = NPCInMessState.Talking;
				}
			} else {
				if (JBNetworkGlobalInfo.mInstance.npcStatus2 != (int)NPCInMessState.Talked) {
					JBRPC.mInstance.SetNpcStatus2 ((int)NPCInMessState.Idle);
					mMyNPCState2 = NPCInMessState.Idle;
					mNPCDialogInMessIndex2 = 0;
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each call takes one hit from the local counter; only the shared sewer flag is sent to
	/// others, and the night check then swaps the obstacle for the portal.
	/// </summary>
	public void AttackSubwayEntranceObtacleInPlayGround(){
		mSubwayEntranceObstacleBlood--;
		if (mSubwayEntranceObstacleBlood <= 0) {
			JBRPC.mInstance.SetSewerStatus (true);
		}
	}


	public GameObject mCopToPassage = null;
	public GameObject mCopToOffice = null;
	public GameObject mCopToPlayGround = null;
	public GameObject mCopToJailHall = null;
	public GameObject mCopToShip = null;

	/// <summary>
	/// Moves the local character to the marker for the given destination; values outside the five
	/// cases leave it where it is.
	/// </summary>
	public void DoCopsControllerRoom(CopControllerRoom ccr){
		switch (ccr) {
		case CopControllerRoom.CopToPassage:
			JBRoomLogic.mInstance.localCharacter.transform.position = mCopToPassage.transform.position;
			break;
		case CopControllerRoom.CopToOffice:
			JBRoomLogic.mInstance.localCharacter.transform.position = mCopToOffice.transform.position;
			break;
		case CopControllerRoom.CopToPlayGround:
			JBRoomLogic.mInstance.localCharacter.transform.position = mCopToPlayGround.transform.position;
			break;
		case CopControllerRoom.CopToJailHall:
			JBRoomLogic.mInstance.localCharacter.transform.position = mCopToJailHall.transform.position;
			break;
		case CopControllerRoom.CopToShip:
			JBRoomLogic.mInstance.localCharacter.transform.position = mCopToShip.transform.position;
			break;
		default:
			break;
		}
	}

	public GameObject mSecretPassageInRoomToChestRoom = null;

	public List<GameObject> mSecretPassageInRoomPositionList = new List<GameObject> ();
	public List<GameObject> mSecretPassageComeBackRoomPositionList = new List<GameObject> ();

	/// <summary>
	/// Random.Range with ints excludes the maximum, so with 4 markers the index is 0 to 3; the list
	/// must hold at least one marker. The index is published before spawning so all clients share
	/// the matching come-back point.
	/// </summary>
	void BirthSecretPassageInRoomRandom(){
		int index = Random.Range(0, mSecretPassageInRoomPositionList.Count);
		JBRPC.mInstance.SetSecretPassageComeBackPositionIndex (index);
		PhotonNetwork.InstantiateSceneObject ("SecretPassageInRoomPrefab", mSecretPassageInRoomPositionList [index].transform.position, Quaternion.identity, 0, null);
	}


	public void DoSecretPassageInRoomToChestRoom(){
		JBRoomLogic.mInstance.localCharacter.transform.position = mSecretPassageInRoomToChestRoom.transform.position;
	}


	public GameObject mStartFishBoatCollider = null;

	public List<GameObject> mOutSidePositionList = new List<GameObject> ();
	/// <summary>
	/// Each call draws independently, so the same outside point can be chosen twice in a row.
	/// </summary>
	public void PlayerToWildOutsideRandom(){
		int index = Random.Range(0, mOutSidePositionList.Count);
		JBRoomLogic.mInstance.localCharacter.transform.position = mOutSidePositionList [index].transform.position;
	}


	/// <summary>
	/// Maps the shared status to which of three indicator objects is visible. Talked also activates
	/// the bathroom passage, and nothing here turns it off again.
	/// </summary>
	private void ShowNPCState(){

		mNetworkNPCState = (NPCInMessState)JBNetworkGlobalInfo.mInstance.npcStatus;
		if (mNetworkNPCState == NPCInMessState.Idle) {
			if (!mGoNPCDialogStateIdle.activeSelf) {
				mGoNPCDialogStateIdle.SetActive (true);
			}
			if (mGoNPCDialogStateTalking.activeSelf) {
				mGoNPCDialogStateTalking.SetActive (false);
			}
			if (mGoNPCDialogStateTalked.activeSelf) {
				mGoNPCDialogStateTalked.SetActive (false);
			}
		} else if (mNetworkNPCState == NPCInMessState.Talked) {
			if (!mPassageInBathRoom.activeSelf) {
				mPassageInBathRoom.SetActive (true);
			}
			if (mGoNPCDialogStateIdle.activeSelf) {
				mGoNPCDialogStateIdle.SetActive (false);
			}
			if (mGoNPCDialogStateTalking.activeSelf) {
				mGoNPCDialogStateTalking.SetActive (false);
			}
			if (!mGoNPCDialogStateTalked.activeSelf) {
				mGoNPCDialogStateTalked.SetActive (true);
			}
		} else if (mNetworkNPCState == NPCInMessState.Talking) {
			if (mGoNPCDialogStateIdle.activeSelf) {
				mGoNPCDialogStateIdle.SetActive (false);
			}
			if (!mGoNPCDialogStateTalking.activeSelf) {
				mGoNPCDialogStateTalking.SetActive (true);
			}
			if (mGoNPCDialogStateTalked.activeSelf) {
				mGoNPCDialogStateTalked.SetActive (false);
			}
		}


		// Same mapping for the second NPC, without a passage; its reward comes from Update
		// instead.
		mNetworkNPCState2 = (NPCInMessState)JBNetworkGlobalInfo.mInstance.npcStatus2;
		if (mNetworkNPCState2 == NPCInMessState.Idle) {
			if (!mGoNPCDialogStateIdle2.activeSelf) {
				mGoNPCDialogStateIdle2.SetActive (true);
			}
			if (mGoNPCDialogStateTalking2.activeSelf) {
				mGoNPCDialogStateTalking2.SetActive (false);
			}
			if (mGoNPCDialogStateTalked2.activeSelf) {
				mGoNPCDialogStateTalked2.SetActive (false);
			}
		} else if (mNetworkNPCState2 == NPCInMessState.Talked) {
			if (mGoNPCDialogStateIdle2.activeSelf) {
				mGoNPCDialogStateIdle2.SetActive (false);
			}
			if (mGoNPCDialogStateTalking2.activeSelf) {
				mGoNPCDialogStateTalking2.SetActive (false);
			}
			if (!mGoNPCDialogStateTalked2.activeSelf) {
				mGoNPCDialogStateTalked2.SetActive (true);
			}
		} else if (mNetworkNPCState2 == NPCInMessState.Talking) {
			if (mGoNPCDialogStateIdle2.activeSelf) {
				mGoNPCDialogStateIdle2.SetActive (false);
			}
			if (!mGoNPCDialogStateTalking2.activeSelf) {
				mGoNPCDialogStateTalking2.SetActive (true);
			}
			if (mGoNPCDialogStateTalked2.activeSelf) {
				mGoNPCDialogStateTalked2.SetActive (false);
			}
		}
	}

	/// <summary>
	/// bSailShipSuccess makes GameOver fire once per client; only the master also clears isPlaying.
	/// </summary>
	private void CheckGameOverByShip(){
		if (!bSailShipSuccess) {
			if (JBNetworkGlobalInfo.mInstance.sailisSetup && JBNetworkGlobalInfo.mInstance.rudderisSetup) {
				if (PhotonNetwork.isMasterClient) {
					JBNetworkGlobalInfo.mInstance.isPlaying = false;
				}
				JBRoomLogic.mInstance.GameOver ("true^Someone Escape Success By Ship! Robbers win.");
				bSailShipSuccess = true;
			}
		}
	}

	/// <summary>
	/// Publishes the broken-wire flag and hides the intact model locally right away, rather than
	/// waiting for ShowWireMessState on the next frame.
	/// </summary>
	public void AttackWireMess(){
		JBRPC.mInstance.SetWireStatus (true);
		if (mWireMessAllRight.activeSelf) {
			mWireMessAllRight.SetActive (false);
		}
	}

	public void AttackPlaneDoor(){
		JBRPC.mInstance.SetPlaneDoorStatus (true);
	}

	public void AttackCopOfficeDoor(){
		JBRPC.mInstance.SetCopOfficeDoorStatus (true);
	}

	/// <summary>
	/// Follows the flag both ways, so the intact model returns if wireBroken is cleared.
	/// </summary>
	private void ShowWireMessState(){
		if (JBNetworkGlobalInfo.mInstance.wireBroken) {
			if (mWireMessAllRight.activeSelf) {
				mWireMessAllRight.SetActive (false);
			}
		} else {
			if (!mWireMessAllRight.activeSelf) {
				mWireMessAllRight.SetActive (true);
			}
		}
	}

	public GameObject mWireMessAllRight = null;

	public GameObject mPlaneDoor = null;
	public GameObject mPlaneBodyTop = null;
	private Vector3 mMovement = Vector3.zero;

	/// <summary>
	/// The active state of mPlaneBodyTop acts as a run-once guard: it is hidden and a 3-second
	/// tween moves the door to local Z -56. Later frames see it inactive and skip, and a cleared
	/// flag does not move the door back.
	/// </summary>
	private void ShowPlanDoorState(){
		if (JBNetworkGlobalInfo.mInstance.planeDoorOpen) {
			if (mPlaneBodyTop.activeSelf) {
				mPlaneBodyTop.SetActive (false);
				mPlaneDoor.transform.DOLocalMoveZ (-56f, 3f, false);
			}
		}
	}

	public GameObject mCopOfficeDoor = null;
	private bool bCopOfficeDoorOpen = false;

	/// <summary>
	/// The bool guard starts the tween only once, moving the door to local X -24.5 + 6 = -18.5 over
	/// 3 seconds.
	/// </summary>
	private void ShowCopOfficeDoorState(){
		if (bCopOfficeDoorOpen == false) {
			if (JBNetworkGlobalInfo.mInstance.copOfficeDoorOpen) {
				mCopOfficeDoor.transform.DOLocalMoveX (-24.5f + 6, 3f, false);
				bCopOfficeDoorOpen = true;
			}
		}
	}

	public GameObject mLadderCollider = null;
	public GameObject mLadderSetUp = null;
	private bool bLadderSetup = false;

	public GameObject mLadderCollider2 = null;
	public GameObject mLadderSetUp2 = null;
	private bool bLadderSetup2 = false;

	/// <summary>
	/// One-way switch per ladder: when its shared flag is set, the collider is hidden and the
	/// set-up model shown once; nothing here reverses it.
	/// </summary>
	private void ShowLadderOnPlatform(){
		if (bLadderSetup == false) {
			if (JBNetworkGlobalInfo.mInstance.ladderisSetup) {
				mLadderCollider.SetActive (false);
				mLadderSetUp.SetActive (true);
				bLadderSetup = true;
			}
		}

		if (bLadderSetup2 == false) {
			if (JBNetworkGlobalInfo.mInstance.ladderisSetup2) {
				mLadderCollider2.SetActive (false);
				mLadderSetUp2.SetActive (true);
				bLadderSetup2 = true;
			}
		}
	}

	public GameObject mSailCollider = null;
	public GameObject mSailSetUp = null;

	public GameObject mRubberCollider = null;
	public GameObject mRubberSetUp = null;

	private bool bSailSetup = false;
	private bool bRubberSetup = false;

	/// <summary>
	/// Set once the ship ending has fired, so CheckGameOverByShip does nothing after that.
	/// </summary>
	private bool bSailShipSuccess = false;

	/// <summary>
	/// Same one-way switch for sail and rudder; CheckGameOverByShip tests the same two flags to end
	/// the game.
	/// </summary>
	private void ShowBoatComponent(){
		if (bSailSetup == false) {
			if (JBNetworkGlobalInfo.mInstance.sailisSetup) {
				mSailCollider.SetActive (false);
				mSailSetUp.SetActive (true);
				bSailSetup = true;
			}
		}

		if (bRubberSetup == false) {
			if (JBNetworkGlobalInfo.mInstance.rudderisSetup) {
				mRubberCollider.SetActive (false);
				mRubberSetUp.SetActive (true);
				bRubberSetup = true;
			}
		}

	}

	public void JumpBySpringFunc(){
	}

}
