/*
 * Holds the room-wide game state and shares it through Photon's OnPhotonSerializeView. The writing
 * side streams the clock, day/night, play, task, vote and map-object fields, and the reading side
 * overwrites its copies in the same order. On the master client, Update ticks once per second
 * during play: it counts down the game time, flips day and night, ends the game on time-out and
 * publishes spy tasks. Voting runs in steps: ProcessVoteRequest opens a vote and starts a
 * countdown, IncreaseVotesForPlayer tallies the votes, and once the countdown expires,
 * ArbitrateVoteResult picks the leader and broadcasts it.
 */
using UnityEngine;
using System.Collections.Generic;

public class JBNetworkGlobalInfo : Photon.MonoBehaviour {

	private const int nightCycle = 1200;	//夜间的持续时长（秒）
	private const int dayCycle = 840;	//白天的持续时长（秒）
	private const int taskPublishTimeCycle = 300;	//双方任务发布周期（秒）
	public static JBNetworkGlobalInfo mInstance;
	public ChestData chestData = new ChestData();
	/// <summary>
	/// Two 29-character '0'/'1' strings joined by '^'. JBLocalGlobalInfo edits them per door-handle
	/// index.
	/// </summary>
	public string handleStausStr = "00000000000000000000000000000^00000000000000000000000000000";
	
	//time
	public int remainTime;
	public int pastTime;
	/// <summary>
	/// Counts seconds from the start of a day: 0 to 840 is day and the rest, up to 2040, is night.
	/// </summary>
	public int dayOrNightPastTime;
	public bool isNight;
	/// <summary>
	/// Collects frame time so the per-second tick fires once it exceeds 1 s.
	/// </summary>
	private float vTime;
	
	//game setting
	public bool isPlaying;
	public int npcStatus;
	public int npcStatus2;
	public bool sewerOpen;
	public bool wireBroken;
	public bool planeDoorOpen;
	public bool copOfficeDoorOpen;
	public bool ladderisSetup;
	public bool ladderisSetup2;
	public bool sailisSetup;
	public bool rudderisSetup;
	
	//task
	public bool spyHasExposed;
	public int mSecretPassageComeBackRoomPositionIndex;	//密道回坤平房门的位置Index
	public int mNetworkAINum;	//网络场景中NPC的数量
	
	public int taskIndex;	//当前任务的index
	private int taskRoundTime;	//任务发布周期计时
	private bool spyTaskBeingPerform;	//是否有间谍任务正在执行
	
	//Voting
	public bool canVote;
	private int voteTimes;	//为保证只进行一次重新投票，设置一个投票计数
	private float arbitrateVoteDelataTime;	//仲裁前有30s宽限期
	private bool canArbitrateVoteCountdown;	//开始仲裁前的30s倒计时
	private Dictionary<string, int> statVotesDic = new Dictionary<string, int>();	//对各玩家的票数进行统计
	
	void Awake() {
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
		// Only the master client loads the room time, and other clients receive remainTime through
		// the stream.
		if (PhotonNetwork.isMasterClient) {
			remainTime = UserdataController.GetDefaultRoomTime();
		}
	}

	void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer) {
	}
	
	// Update is called once per frame
	void Update () {
		if (PhotonNetwork.isMasterClient && isPlaying) {
			vTime += Time.deltaTime;
			if (vTime > 1f) {
				vTime = 0f;
				remainTime--;
				pastTime++;
				//day and night deal with
				dayOrNightPastTime++;
				if (isNight) {
					// Tracing from a day start at 0, night begins on the tick that reaches 841.
					// The next day begins on the tick that reaches 2041, which resets the counter
					// to 0.
					if (dayOrNightPastTime > dayCycle + nightCycle) {
						dayOrNightPastTime = 0;
						isNight = false;
					}
				}
				else {
					// dayOrNightPastTime runs on through the night, which ends 1200 s after dusk.
					if (dayOrNightPastTime > dayCycle) {
						isNight = true;
					}
				}
				//Game conditions
				
				if (remainTime <= 0) {
					isPlaying = false;
					pastTime = 0;
					JBRPC.mInstance.BroadcastGameOver("false^Time out, and Game over!");
				}
				
				//task
				if (!spyHasExposed) {
					UpdateTaskPublish();
				}
			}
			// Runs every frame, not once per tick, so the vote countdown uses real frame time.
			UpdateForArbitrateVoteResult();
		}
	}
	
	public void StartToPlay() {
		if (PhotonNetwork.isMasterClient) {
			isPlaying = true;
			//day and night initual
			int temp = UnityEngine.Random.Range(1,1000);
			if (temp > 500) {
				isNight = true;
				dayOrNightPastTime = dayCycle;
			}
			else {
				isNight = false;
				dayOrNightPastTime = 0;
			}
		}
	}
	
	private void UpdateTaskPublish() {
		// Seconds only accumulate while no spy task is active. After 300 of them, a random index
		// in [0, taskTotalNum) is broadcast, and the next task waits for ResetForNewTaskRound.
		if (!spyTaskBeingPerform) {
			taskRoundTime++;
			if (taskRoundTime >= taskPublishTimeCycle) {
				spyTaskBeingPerform = true;
				taskRoundTime = 0;
				taskIndex = UnityEngine.Random.Range(0, GameDataKit.taskTotalNum);
				JBRPC.mInstance.BroadcastTask(taskIndex);
			}
		}
	}
	
	public void ResetForNewTaskRound() {
		spyTaskBeingPerform = false;
	}
	
	//投票仲裁
	public void ProcessVoteRequest(string name) {
		// A request is accepted only while canVote is set, and accepting it closes voting at once,
		// so repeated requests in the same round are ignored.
		if (canVote) {
			//1.开始投票
			JBRPC.mInstance.StartVoteToAll(name);
			canVote = false;
			canArbitrateVoteCountdown = true;//启动结果仲裁的30s倒计时
		}
	}
	
	public void IncreaseVotesForPlayer(string name) {
		//处理一下statVotesDic为空的情况
		foreach(string robberName in JBLocalGlobalInfo.mInstance.robberNamelist) {
			if (!statVotesDic.ContainsKey(robberName)) {
				statVotesDic[robberName] = 0;
			}
		}
		
		if (statVotesDic.ContainsKey(name)) {
			statVotesDic[name]++;
		}
	}
	
	public void ArbitrateVoteResult() {
		int maxVoteNum = 0;
		string maxVoteName = string.Empty;
		// A winner is sought only when the tally covers at least half of the robber names. The
		// first name to reach a new highest count wins, and a later name with equal votes doesn't
		// replace it. If every count is 0, the name stays empty. For example, with robbers A=2,
		// B=1 and C=0, the check 3*2 >= 3 passes and A wins, giving "A^0" on the first decided
		// vote.
		if (statVotesDic.Count * 2 >= JBLocalGlobalInfo.mInstance.robberNamelist.Count) {
			foreach(KeyValuePair<string, int> stat in statVotesDic) {
				if (stat.Value > maxVoteNum) {
					maxVoteNum = stat.Value;
					maxVoteName = stat.Key;
				}
			}
		}
		
		// Only a decided vote counts. The "^1" suffix marks the second decided result onward. The
		// tally is cleared, so the next vote starts from nothing.
		statVotesDic.Clear();
		if (maxVoteName != string.Empty) {
			voteTimes++;
		}
		
		if (voteTimes > 1) {
			maxVoteName += "^1";
		}
		else {
			maxVoteName += "^0";
		}
		JBRPC.mInstance.NotificationVoteResultToAll(maxVoteName);
		canVote = false;
	}
	
	private void UpdateForArbitrateVoteResult() {
		if (canArbitrateVoteCountdown) {
			arbitrateVoteDelataTime += Time.deltaTime;
			// The grace period length comes from UIVoteManager.arbitrateVoteTimeCycle, and the
			// timer is zeroed so the next vote starts a fresh countdown.
			if (arbitrateVoteDelataTime > UIVoteManager.arbitrateVoteTimeCycle) {
				arbitrateVoteDelataTime = 0f;
				canArbitrateVoteCountdown = false;
				ArbitrateVoteResult();
			}
		}
	}
	
	/// <summary>
	/// The writer and reader must use the same order and types. A field added on one side has to be
	/// added at the same position on the other, or every value after it is read into the wrong
	/// field.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if(stream.isWriting) {
			stream.SendNext(remainTime);
			stream.SendNext(pastTime);
			stream.SendNext(dayOrNightPastTime);
			stream.SendNext(isNight);
			stream.SendNext(isPlaying);
			stream.SendNext(taskIndex);
			stream.SendNext(canVote);
			
			stream.SendNext(npcStatus);
			stream.SendNext(npcStatus2);
			stream.SendNext(sewerOpen);
			stream.SendNext(wireBroken);
			stream.SendNext(planeDoorOpen);
			stream.SendNext(copOfficeDoorOpen);
			stream.SendNext(ladderisSetup);
			stream.SendNext(ladderisSetup2);
			stream.SendNext(sailisSetup);
			stream.SendNext(rudderisSetup);
			stream.SendNext(spyHasExposed);
			stream.SendNext(mSecretPassageComeBackRoomPositionIndex);
			stream.SendNext(mNetworkAINum);
		}
		else {
			remainTime = (int)stream.ReceiveNext();
			pastTime = (int)stream.ReceiveNext();
			dayOrNightPastTime = (int)stream.ReceiveNext();
			isNight = (bool)stream.ReceiveNext();
			isPlaying = (bool)stream.ReceiveNext();
			taskIndex = (int)stream.ReceiveNext();
			canVote = (bool)stream.ReceiveNext();
			
			npcStatus = (int)stream.ReceiveNext();
			npcStatus2 = (int)stream.ReceiveNext();
			sewerOpen = (bool)stream.ReceiveNext();
			wireBroken = (bool)stream.ReceiveNext();
			planeDoorOpen = (bool)stream.ReceiveNext();
			copOfficeDoorOpen = (bool)stream.ReceiveNext();
			ladderisSetup = (bool)stream.ReceiveNext();
			ladderisSetup2 = (bool)stream.ReceiveNext();
			sailisSetup = (bool)stream.ReceiveNext();
			rudderisSetup = (bool)stream.ReceiveNext();
			spyHasExposed = (bool)stream.ReceiveNext();
			mSecretPassageComeBackRoomPositionIndex = (int)stream.ReceiveNext();
			mNetworkAINum = (int)stream.ReceiveNext();
		}
	}
}
