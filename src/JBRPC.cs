/*
 * Defines protobuf-net message contracts and a MonoBehaviour singleton that carries game events
 * between clients in a Photon room. Each public sender packs its payload, usually into a byte
 * array through ProtoSerialize. It then invokes a named RPC on the scene PhotonView, aimed at
 * every client, the master client, or the owner of a given view. The matching [RPC] receiver on
 * each target decodes the payload and hands it to singletons (JBRoomLogic, JBNetworkGlobalInfo, UI
 * managers) or to NotificationCenter. The RPC name strings must match the receiver method names
 * exactly, and senders rely on mScenePhotonView, which is only set once Start has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ProtoBuf;

/// <summary>
/// 网络rpc
/// </summary>
[ProtoContract]
public class JBDamageEventArgs : EventArgs
{
	/// <summary>
	/// Tags 1 to 5 identify the fields on the wire, so sender and receiver must use the same
	/// numbers; IsRequired makes protobuf-net write each member even when it holds its default
	/// value.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public string name { get; set; }
	[ProtoMember(2, IsRequired = true)]
	public int id {get; set;}
	[ProtoMember(3, IsRequired = true)]
	public PunTeams.Team team{get; set;}
	[ProtoMember(4, IsRequired = true)]
	public int damage { get; set; }
	[ProtoMember(5, IsRequired = true)]
	public string weapon { get; set; }
}

/// <summary>
/// 网络rpc
/// </summary>
[ProtoContract]
public class BossDamageArgs : EventArgs
{
	/// <summary>
	/// viewID is the PhotonView ID that OnDamageToBoss looks up with PhotonView.Find on the master
	/// client.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public int viewID { get; set; }

	[ProtoMember(2, IsRequired = true)]
	public int damage { get; set; }
}

/// <summary>
/// 人物参数
/// </summary>
[ProtoContract]
public class NetworkPlayerAttributes : EventArgs,ICloneable
{
	/// <summary>
	/// The four-argument constructor sets this to true and the parameterless one sets it to false;
	/// because it is serialized, a receiver sees the sender's value.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public bool inited { get; set; }

	/// <summary>
	/// The getter returns only _mhp, while the setter passes both backing fields by ref to
	/// GameProtecter.SetEncryptVariable. Since those fields travel under their own tags,
	/// deserialization writes them directly as well as calling this setter.
	/// </summary>
	[ProtoMember(2, IsRequired = true)]
	public int hp {
		get {
			return _mhp;
		} 
		set {
			
			GameProtecter.GameProtecterRef.SetEncryptVariable( ref _mhp, ref _mEncryptHp, value);
		}
	}

	/// <summary>
	/// Stays empty until the hp setter runs through GameProtecter.
	/// </summary>
	[ProtoMember(50, IsRequired = true)]
	public string _mEncryptHp = string.Empty;

	/// <summary>
	/// Defaults to 100, so a parameterless instance reads hp as 100 even though the setter has
	/// never run.
	/// </summary>
	[ProtoMember(51, IsRequired = true)]
	public int _mhp = 100;

	[ProtoMember(3, IsRequired = true)]
	public string skin { get; set; }

	/// <summary>
	/// weapon and armor are public fields rather than properties; protobuf-net serializes both
	/// kinds the same way.
	/// </summary>
	[ProtoMember(4, IsRequired = true)]
	public string weapon;

	[ProtoMember(5, IsRequired = true)]
	public string armor;

	[ProtoMember(6, IsRequired = true)]
	public string name { get; set; }

	[ProtoMember(7, IsRequired = true)]
	public PunTeams.Team team{get; set;}

	//Who I Am,🚩唯一标识符为ViewID
	[ProtoMember(8, IsRequired = true)]
	public int id { get; set; }

	/// <summary>
	/// Hunger uses the same plain and encrypted backing pair as hp, under tags 52 and 53.
	/// </summary>
	[ProtoMember(52, IsRequired = true)]
	public string _mEncryptHunger = string.Empty;
	
	[ProtoMember(53, IsRequired = true)]
	public int _mhunger = 100;

	[ProtoMember(9, IsRequired = true)]
	public int damage = 0;

	[ProtoMember(10, IsRequired = true)]
	public int defense = 0;

	/// <summary>
	/// The tags jump from 10 to 12, and no member here uses 11.
	/// </summary>
	[ProtoMember(12, IsRequired = true)]
	public int speed = 0;
	
	[ProtoMember(13, IsRequired = true)]
	public float distance = 0;

	/// <summary>
	/// Works like hp: the getter reads _mhunger only, and the setter goes through GameProtecter
	/// with both backing fields.
	/// </summary>
	[ProtoMember(14, IsRequired = true)]
	public int hunger { 
		get
		{
			return _mhunger;
		}
		set
		{
			
			GameProtecter.GameProtecterRef.SetEncryptVariable( ref _mhunger, ref _mEncryptHunger, value);
		}
	}
	
	/// <summary>
	/// Assigns hp through its setter so the encrypted copy is produced too. name, team, id and
	/// hunger are left untouched, so hunger keeps its initial 100.
	/// </summary>
	public NetworkPlayerAttributes(int hp , string skin , string weapon , string armor){
		this.hp = hp;
		this.skin = skin;
		this.weapon = weapon;
		this.armor = armor;
		this.inited = true;
	}

	/// <summary>
	/// Used by callers and by protobuf-net when it builds an instance to fill from the wire.
	/// </summary>
	public NetworkPlayerAttributes(){
		this.inited = false;
	}

	#region ICloneable接口实现

	/// <summary>
	/// The explicit interface member forwards to the typed Clone below.
	/// </summary>
	object ICloneable.Clone()
	{
		return this.Clone();
	}

	#endregion ICloneable接口实现

	/// <summary>
	/// 实现对象的克隆（复制）
	/// </summary>
	/// <returns></returns>
	public NetworkPlayerAttributes Clone()
	{
		// MemberwiseClone is a shallow copy, but every field here is a value type, an enum or an
		// immutable string. The clone therefore shares nothing that could change under it.
		return (NetworkPlayerAttributes)this.MemberwiseClone();
	}
}

/// <summary>
/// 道具信息
/// </summary>
[ProtoContract]
public class DoorItemInfo : EventArgs
{
	/// <summary>
	/// OnSetDoorStatus passes the whole record to JBLocalGlobalInfo.UpdateDoorItem.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public int index { get; set; }

	[ProtoMember(2, IsRequired = true)]
	public bool isOpen { get; set; }

	[ProtoMember(3, IsRequired = true)]
	public bool handleActive { get; set; }

	[ProtoMember(4, IsRequired = true)]
	public bool isHandleIn { get; set; }
	
	[ProtoMember(5, IsRequired = true)]
	public bool isDown { get; set; }
}

/// <summary>
/// 掉落道具信息
/// </summary>
[ProtoContract]
public class DropPropItemInfo
{
	/// <summary>
	/// DestroyDropProRPC fills only propsViewID, so in that message every other member keeps its
	/// default.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public string name { get; set; }

	[ProtoMember(2, IsRequired = true)]
	public int num { get; set; }

	/// <summary>
	/// Position and rotation travel as strings, in whatever format the code that fills them
	/// chooses.
	/// </summary>
	[ProtoMember(3, IsRequired = true)]
	public string pos { get; set; }
	
	[ProtoMember(4, IsRequired = true)]
	public string rotation { get; set; }

	[ProtoMember(5, IsRequired = true)]
	public int propsViewID { get; set; }
	
	[ProtoMember(6, IsRequired = true)]
	public string tag { get; set; }

	[ProtoMember(7, IsRequired = true)]
	public bool isAi { get; set; }
}

/// <summary>
/// 箱子道具信息
/// </summary>
[ProtoContract]
public class ChestItemInfo
{
	/// <summary>
	/// One entry of a chest's contents, stored in one of ChestData's per-chest lists.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public string tag { get; set; }
	
	[ProtoMember(2, IsRequired = true)]
	public string name { get; set; }
	
	[ProtoMember(3, IsRequired = true)]
	public int num { get; set; }
}

/// <summary>
/// 箱子数据
/// </summary>
[ProtoContract]
public class ChestData
{
	/// <summary>
	/// Creating every list up front means a fresh or deserialized instance never has null lists.
	/// protobuf-net writes nothing for an empty list and adds decoded items to the existing one, so
	/// an empty list on the sender arrives as an empty list here.
	/// </summary>
	public ChestData()
	{
		chestItemInfoList1 = new List<ChestItemInfo>();
		chestItemInfoList2 = new List<ChestItemInfo>();
		chestItemInfoList3 = new List<ChestItemInfo>();
		chestItemInfoList4 = new List<ChestItemInfo>();
		chestItemInfoList5 = new List<ChestItemInfo>();
		chestItemInfoList6 = new List<ChestItemInfo>();
		chestItemInfoList7 = new List<ChestItemInfo>();
		chestItemInfoList8 = new List<ChestItemInfo>();
		chestItemInfoList9 = new List<ChestItemInfo>();
		chestItemInfoList10 = new List<ChestItemInfo>();
		chestItemInfoList11 = new List<ChestItemInfo>();
		chestItemInfoList12 = new List<ChestItemInfo>();
		chestItemInfoList13 = new List<ChestItemInfo>();
		chestItemInfoList14 = new List<ChestItemInfo>();
		chestItemInfoList15 = new List<ChestItemInfo>();
		chestItemInfoList16 = new List<ChestItemInfo>();
		chestItemInfoList17 = new List<ChestItemInfo>();
		chestItemInfoList18 = new List<ChestItemInfo>();
		chestItemInfoList19 = new List<ChestItemInfo>();
		chestItemInfoList20 = new List<ChestItemInfo>();
		chestStatusList = new List<bool>();
		chestViewIdList = new List<int>();
	}

	/// <summary>
	/// Twenty fixed slots, one per chest index; OnCloseChest replaces one of them through
	/// GameDataKit.SetChestItemInfoListByIndex.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList1 { get; set; }

	[ProtoMember(2, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList2 { get; set; }

	[ProtoMember(3, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList3 { get; set; }

	[ProtoMember(4, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList4 { get; set; }

	[ProtoMember(5, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList5 { get; set; }

	[ProtoMember(6, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList6 { get; set; }

	[ProtoMember(7, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList7 { get; set; }

	[ProtoMember(8, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList8 { get; set; }

	[ProtoMember(9, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList9 { get; set; }

	[ProtoMember(10, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList10 { get; set; }

	[ProtoMember(11, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList11 { get; set; }

	[ProtoMember(12, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList12 { get; set; }

	[ProtoMember(13, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList13 { get; set; }

	[ProtoMember(14, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList14 { get; set; }

	[ProtoMember(15, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList15 { get; set; }

	[ProtoMember(16, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList16 { get; set; }

	[ProtoMember(17, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList17 { get; set; }

	[ProtoMember(18, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList18 { get; set; }

	[ProtoMember(19, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList19 { get; set; }

	[ProtoMember(20, IsRequired = true)]
	public List<ChestItemInfo> chestItemInfoList20 { get; set; }

	/// <summary>
	/// Indexed by chest index: OnOpenChest sets an entry to true on the master and OnCloseChest
	/// sets it to false on every client.
	/// </summary>
	[ProtoMember(21, IsRequired = true)]
	public List<bool> chestStatusList { get; set; }

	/// <summary>
	/// Maps a chest index to the PhotonView ID used to find that chest's ChestPrefab.
	/// </summary>
	[ProtoMember(22, IsRequired = true)]
	public List<int> chestViewIdList { get; set; }
}

/// <summary>
/// 箱子信息
/// </summary>
[ProtoContract]
public class ChestInfo : ICloneable{
	/// <summary>
	/// index selects the chest slot, and infoList becomes that slot's contents when the chest is
	/// closed.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public int index { get; set; }
	
	[ProtoMember(2, IsRequired = true)]
	public List<ChestItemInfo> infoList { get; set; }

	#region ICloneable接口实现
	
	object ICloneable.Clone()
	{
		return this.Clone();
	}
	
	#endregion ICloneable接口实现
	
	/// <summary>
	/// 实现对象的克隆（复制）
	/// </summary>
	/// <returns></returns>
	public ChestInfo Clone()
	{
		// Shallow copy: the clone and the original share the same infoList object, so adding to
		// one list shows in both.
		return (ChestInfo)this.MemberwiseClone();
	}
}

/// <summary>
/// 雇佣兵信息
/// </summary>
[ProtoContract]
public class NetworkAIItemInfo
{
	/// <summary>
	/// The PhotonView ID of the AI object that the master client destroys.
	/// </summary>
	[ProtoMember(1, IsRequired = true)]
	public int NetworkAIViewID { get; set; }
}

/// <summary>
/// One instance sits on the scene object; the static references let other code call its senders
/// through mInstance.
/// </summary>
public class JBRPC : MonoBehaviour{

	/// <summary>
	/// Awake claims this only when it is empty, and OnDestroy clears it only for its owner, so a
	/// second instance neither replaces nor clears the first.
	/// </summary>
	public static JBRPC mInstance;
	/// <summary>
	/// Static and shared by every JBRPC; each instance's Start overwrites it with its own
	/// PhotonView.
	/// </summary>
	private static PhotonView mScenePhotonView;

	//游戏结束
	public void BroadcastGameOver(string result){
		// PhotonTargets.All includes the sender, so the caller also ends its game through its own
		// receiver.
		mScenePhotonView.RPC("OnBroadcastGameOver",PhotonTargets.All, new object[]{result});
	}

	[RPC] public void OnBroadcastGameOver(string result){
		JBRoomLogic.mInstance.GameOver(result);
	}

	//受到影响
	public void DamageToPlayer(JBDamageEventArgs damageEventArgs,PhotonView photonview){
		// Only the owner of the given view receives this, so damage is applied on the client that
		// controls the hit player.
		mScenePhotonView.RPC("OnDamageToPlayer",
		                     photonview.owner,
		                     new object[]{ProtoSerialize.Serialize<JBDamageEventArgs>(damageEventArgs)});
	}
	
	[RPC] public void OnDamageToPlayer(byte[] byteDamageEventArgs){
		JBDamageEventArgs tmpDamageArgs = ProtoSerialize.Deserialize<JBDamageEventArgs>(byteDamageEventArgs);
		// Listeners registered for "BeDamaged" receive the decoded args; this class does not act
		// on them itself.
		NotificationCenter.GetInstance().PostNotification("BeDamaged",this,tmpDamageArgs);
	}

	//Boss收到伤害
	public void DamageToBoss(BossDamageArgs damageEventArgs){
		// Boss damage goes only to the master client, which finds the boss object and forwards the
		// hit.
		mScenePhotonView.RPC("OnDamageToBoss",
		                     PhotonTargets.MasterClient,
		                     new object[]{ProtoSerialize.Serialize<BossDamageArgs>(damageEventArgs)});
	}

	[RPC] public void OnDamageToBoss(byte[] byteDamageEventArgs){
		BossDamageArgs tmpDamageArgs = ProtoSerialize.Deserialize<BossDamageArgs>(byteDamageEventArgs);
		// A missing view leaves the damage dropped. DontRequireReceiver keeps SendMessage from
		// logging an error when nothing on the boss handles OnBossBeDamaged.
		if(PhotonView.Find(tmpDamageArgs.viewID) != null){
			GameObject boss = PhotonView.Find(tmpDamageArgs.viewID).gameObject;
			if(boss != null)
				boss.SendMessage("OnBossBeDamaged",tmpDamageArgs,SendMessageOptions.DontRequireReceiver);
		}
	}

	//击杀强盗
	public void HadKillARobber(PhotonView photonview){
		// No payload; the owner of the given view is told that it made the kill.
		mScenePhotonView.RPC("OnHadKillARobber",
		                     photonview.owner);
	}
	
	[RPC] public void OnHadKillARobber(){
		// Runs on the receiving client, so it credits that client's own local character.
		JBRoomLogic.mInstance.localCharacter.playerLogic.OnHadKillARobber();
	}

	//分配战斗参数
	public void AllocatePlayerRole(NetworkPlayerAttributes cAttributesArgs,PhotonView photonview){
		// The attributes are sent only to the owner of the given view, who then applies them
		// through the "AllocatePlayerRole" notification.
		mScenePhotonView.RPC("OnAllocatePlayerRole",
		                     photonview.owner,
		                     new object[]{ProtoSerialize.Serialize<NetworkPlayerAttributes>(cAttributesArgs)});
	}
	
	[RPC] public void OnAllocatePlayerRole(byte[] byteAttributesArgs){
		NetworkPlayerAttributes tmpAttributesArgs = ProtoSerialize.Deserialize<NetworkPlayerAttributes>(byteAttributesArgs);
		NotificationCenter.GetInstance().PostNotification("AllocatePlayerRole",this,tmpAttributesArgs);
	}	

	//全局广播机器任务状态
	public void BroadcastTask(int index){
		// The plain int goes as a Photon argument without ProtoSerialize.
		mScenePhotonView.RPC("OnBroadcastTask",
		                     PhotonTargets.All,
		                     new object[]{index});
	}
	
	[RPC] public void OnBroadcastTask(int index){
		// Clients without JBNetworkGlobalInfo ignore the broadcast. taskIndex is stored before the
		// notification, so listeners read the new value.
		if(JBNetworkGlobalInfo.mInstance == null)
			return;
		JBNetworkGlobalInfo.mInstance.taskIndex = index;
		NotificationCenter.GetInstance().PostNotification("BroadcastTask",this,EventArgs.Empty);
	}

	//间谍任务成功
	public void SpyTaskFinish(){
		mScenePhotonView.RPC("OnSpyTaskFinish",
		                     PhotonTargets.All);
	}
	
	[RPC] public void OnSpyTaskFinish(){
		// Every client shows the success, but only the master resets the task round, so the shared
		// state is reset once.
		if(PhotonNetwork.isMasterClient){
			if(JBNetworkGlobalInfo.mInstance == null)
				return;
			JBNetworkGlobalInfo.mInstance.ResetForNewTaskRound();
		}
		UITaskManager.mInstance.TaskSuccess();
	}

	//间谍任务失败
	public void SpyTaskFail(){
		mScenePhotonView.RPC("OnSpyTaskFail",
		                     PhotonTargets.All);
	}

	[RPC] public void OnSpyTaskFail(){
		if(JBNetworkGlobalInfo.mInstance == null)
			return;
		// A failure marks the spy as exposed and turns off voting on every client that has the
		// global info.
		JBNetworkGlobalInfo.mInstance.spyHasExposed = true;
		JBNetworkGlobalInfo.mInstance.canVote = false;
		UITaskManager.mInstance.TaskFailed();
	}

	//发送是否可以投票给master
	public void SendCanVoteToMaster(bool canVote){
		// Only the master's copy of canVote is updated.
		mScenePhotonView.RPC("OnSendCanVoteToMaster",
		                     PhotonTargets.MasterClient,
		                     new object[]{canVote});
	}
	
	[RPC] public void OnSendCanVoteToMaster(bool canVote){
		if(JBNetworkGlobalInfo.mInstance == null)
			return;
		JBNetworkGlobalInfo.mInstance.canVote = canVote;
	}

	//请求投票
	public void RequestSeekVoteToMaster(string name){
		// Vote traffic here runs in two directions. Requests and single votes go to the master,
		// which processes the request or counts the vote. The start of a vote and its result go to
		// every client's UIVoteManager.
		mScenePhotonView.RPC("OnRequestSeekVote",
		                     PhotonTargets.MasterClient,
		                     new object[]{name});
	}
	
	[RPC] public void OnRequestSeekVote(string name){
		JBNetworkGlobalInfo.mInstance.ProcessVoteRequest(name);
	}	

	//申请投票
	public void StartVoteToAll(string name){
		mScenePhotonView.RPC("OnStartVote",
		                     PhotonTargets.All,
		                     new object[]{name});
	}
	
	[RPC] public void OnStartVote(string name){
		UIVoteManager.mInstance.ShowSeekVoteNode(name);
	}

	//玩家投票
	public void SubmitPlayerNameForVote(string name){
		// The name is sent under the RPC name OnSubmitVoteIndex, which must match the receiver
		// below.
		mScenePhotonView.RPC("OnSubmitVoteIndex",
		                     PhotonTargets.MasterClient,
		                     new object[]{name});
	}
	
	[RPC] public void OnSubmitVoteIndex(string name){
		if(JBNetworkGlobalInfo.mInstance == null)
			return;
		// Each received call adds to the named player's count on the master, so a repeated call
		// counts again.
		JBNetworkGlobalInfo.mInstance.IncreaseVotesForPlayer(name);
	}  
	
	//通知投票结果
	public void NotificationVoteResultToAll(string name){
		mScenePhotonView.RPC("OnNotificationVoteResultToAll",
		                     PhotonTargets.All,
		                     new object[]{name});
	}
	
	[RPC] public void OnNotificationVoteResultToAll(string result){
		UIVoteManager.mInstance.ShowVoteResult(result);
	}

	//准备创建掉落物品
	public void CreatDropProp(DropPropItemInfo info) {
		// A null info is dropped before anything is serialized.
		if(info == null)
			return;
		mScenePhotonView.RPC("OnCreatDropProp",
		                     PhotonTargets.MasterClient,
		                     new object[]{ProtoSerialize.Serialize<DropPropItemInfo>(info)}); 
	}
 
	[RPC] public void OnCreatDropProp(byte[] infoByte) {
		DropPropItemInfo info = ProtoSerialize.Deserialize<DropPropItemInfo>(infoByte);
		// The master creates the networked dropped item, so the object exists once for the room.
		JBNetworkKit.mInstance.CreateNetworkDroppedItem(info);
	}

	//附近玩家捡道具，从SyncPaths调过来的
	public void DestroyDropProRPC(GameObject TodestoryGameobject){
		// Only the view ID is needed; the master finds the object again from it.
		DropPropItemInfo propinfo=new DropPropItemInfo();
		propinfo.propsViewID = TodestoryGameobject.GetPhotonView().viewID;

		mScenePhotonView.RPC ("DestroyedDropProRPC", 
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<DropPropItemInfo>(propinfo)});
	}
	
	//检测道具消失，然后销毁
	[RPC]private void DestroyedDropProRPC(byte[] byteArrayPropsEventArgs) {
		DropPropItemInfo propinfo = ProtoSerialize.Deserialize<DropPropItemInfo>(byteArrayPropsEventArgs);
		PhotonView view = PhotonView.Find(propinfo.propsViewID);
		// If the view is already gone, for example after an earlier request removed the same prop,
		// the request does nothing.
		if (view != null) {
			GameObject tobedestoryProps = view.gameObject;
			if (tobedestoryProps != null) {
				PhotonNetwork.Destroy(tobedestoryProps);
			}
		}  
	}

	//销毁雇佣兵
	public void DestroyNetworkAIRPC(GameObject TodestoryGameobject){
		// Same pattern as prop removal: send only the view ID to the master, which looks the
		// object up and destroys it.
		NetworkAIItemInfo aiItemInfo=new NetworkAIItemInfo();
		aiItemInfo.NetworkAIViewID = TodestoryGameobject.GetPhotonView().viewID;

		mScenePhotonView.RPC ("DestroyedNetworkAIRPC", 
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<NetworkAIItemInfo>(aiItemInfo)});
	}
	
	//检测雇佣兵存在，然后销毁
	[RPC]private void DestroyedNetworkAIRPC(byte[] byteArrayPropsEventArgs) {
		NetworkAIItemInfo aiItemInfo = ProtoSerialize.Deserialize<NetworkAIItemInfo>(byteArrayPropsEventArgs);
		PhotonView view = PhotonView.Find(aiItemInfo.NetworkAIViewID);
		if (view != null) {
			GameObject aiObj = view.gameObject;
			if (aiObj != null) {
				PhotonNetwork.Destroy(aiObj);
			}
		}  
	}

	//------------------------开启宝箱----------------------
	public void OpenChest(int index){
		// The index is wrapped with ProtoSerialize even though it is a single int.
		mScenePhotonView.RPC ("OnOpenChest",
		                     PhotonTargets.All,
		                      new object[]{ProtoSerialize.Serialize<int>(index)});
	}

	[RPC]public void OnOpenChest(byte[] indexByte){
		int index = ProtoSerialize.Deserialize<int>(indexByte);
		// The index must lie within chestViewIdList, and that view must exist on every receiving
		// client for the chest to open.
		PhotonView.Find (JBNetworkGlobalInfo.mInstance.chestData.chestViewIdList[index]).gameObject.GetComponent <ChestPrefab>().OpenChest(index);
		if (PhotonNetwork.isMasterClient) {
			// Only the master records the open status; other clients' lists are not changed here.
			JBNetworkGlobalInfo.mInstance.chestData.chestStatusList [index] = true;
		}
	}

	//-------------------------关闭箱子------------------------
	public void CloseChest(ChestInfo chestInfo){
		mScenePhotonView.RPC ("OnCloseChest",
		                      PhotonTargets.All,
		                      new object[]{ProtoSerialize.Serialize<ChestInfo>(chestInfo)});
	}

	[RPC]public void OnCloseChest(byte[] infoByte){
		ChestInfo chestInfo = ProtoSerialize.Deserialize<ChestInfo>(infoByte);
		// Unlike opening, closing updates the status and the contents on every client, not only on
		// the master.
		PhotonView.Find (JBNetworkGlobalInfo.mInstance.chestData.chestViewIdList[chestInfo.index]).gameObject.GetComponent<ChestPrefab>().CloseChest();
		//设置变量
		JBNetworkGlobalInfo.mInstance.chestData.chestStatusList [chestInfo.index] = false;
		// Replaces the chest slot's list with the one sent by the closer.
		GameDataKit.SetChestItemInfoListByIndex(JBNetworkGlobalInfo.mInstance.chestData, chestInfo.index, chestInfo.infoList);
	}

	//---------------同步宝箱数据-------------------------
	public void SyncChestData(ChestData data){
		mScenePhotonView.RPC ("OnSyncChestData",
		                      PhotonTargets.All,
		                       new object[]{ProtoSerialize.Serialize<ChestData>(data)});
	}

	[RPC]public void OnSyncChestData(byte[] infoByte){
		ChestData chestData = ProtoSerialize.Deserialize<ChestData>(infoByte);
		// The whole ChestData is replaced, so any local changes made before this arrives are
		// discarded.
		JBNetworkGlobalInfo.mInstance.chestData = chestData;
	}

	//-------------------------调整地道门的开关--------------------------
	public void SetDoorStatus(DoorItemInfo doorItemInfo){
		mScenePhotonView.RPC ("OnSetDoorStatus",
		                      PhotonTargets.All,
		                      new object[]{ProtoSerialize.Serialize<DoorItemInfo>(doorItemInfo)});
	}
	
	[RPC]public void OnSetDoorStatus(byte[] doorItemInfo){
		DoorItemInfo itemInfo = ProtoSerialize.Deserialize<DoorItemInfo>(doorItemInfo);
		// Door changes are applied on every client through JBLocalGlobalInfo.
		JBLocalGlobalInfo.mInstance.UpdateDoorItem(itemInfo);
	}

	//-------------------------默契考验的开关--------------------------
	public void SyncHandleStatus(string status,PhotonPlayer player){
		// Sent to one player only, so only that client refreshes its doors.
		mScenePhotonView.RPC ("OnSyncHandleStatus",
		                      player,
		                      new object[]{status});
	}

	[RPC]public void OnSyncHandleStatus(string status){
		// The string is stored before the doors are refreshed so that UpdateAllDoorItem reads the
		// new value.
		JBNetworkGlobalInfo.mInstance.handleStausStr = status;
		JBLocalGlobalInfo.mInstance.UpdateAllDoorItem();
	}

	//--------------------系统的右上角信息提示--------------------
	public void AddOneSystemMessage(string msg){
		// The message is serialized to bytes and shown on every client.
		mScenePhotonView.RPC ("OnAddOneSystemMessage",
		                      PhotonTargets.All,
		                      new object[]{ProtoSerialize.Serialize<string>(msg)});
	}
	
	[RPC]public void OnAddOneSystemMessage(byte[] msgArg){
		string msg = ProtoSerialize.Deserialize<string>(msgArg);
		UIMessageManager.mInstance.OnAddOneSystemMessage(msg);
	}	

	//--------------------队伍的聊天消息--------------------
	public void AddOneChatMessage(string msg){
		mScenePhotonView.RPC ("OnAddOneChatMessage",
		                      PhotonTargets.All,
		                      new object[]{ProtoSerialize.Serialize<string>(msg)});
	}
	
	[RPC]public void OnAddOneChatMessage(byte[] msgArg){
		string msg = ProtoSerialize.Deserialize<string>(msgArg);
		// Broadcast to all clients and shown through UIMessageManager.TeamChat.
		UIMessageManager.mInstance.TeamChat(msg);
	}

	//--------------------改变NPC的状态--------------------
	public void SetNpcStatus(int arg){
		// Only the master's npcStatus is updated.
		mScenePhotonView.RPC ("OnSetNpcStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<int>(arg)});
	}
	
	[RPC]public void OnSetNpcStatus(byte[] arg){
		int status = ProtoSerialize.Deserialize<int>(arg);
		JBNetworkGlobalInfo.mInstance.npcStatus = status;
	}

	//--------------------改变NPC的状态2--------------------
	public void SetNpcStatus2(int arg){
		// Same as SetNpcStatus, but it writes npcStatus2.
		mScenePhotonView.RPC ("OnSetNpcStatus2",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<int>(arg)});
	}
	
	[RPC]public void OnSetNpcStatus2(byte[] arg){
		int status = ProtoSerialize.Deserialize<int>(arg);
		JBNetworkGlobalInfo.mInstance.npcStatus2 = status;
	}

	//--------------------玩家坐快艇离开--------------------
	public void SetPlayerLeaveByBoat(bool bLeave){
		mScenePhotonView.RPC ("OnSetPlayerLeaveByBoat",
		                      PhotonTargets.All,
		                      new object[]{ProtoSerialize.Serialize<bool>(bLeave)});
	}
	
	[RPC]public void OnSetPlayerLeaveByBoat(byte[] arg){
		bool bLeave = ProtoSerialize.Deserialize<bool>(arg);
		// Only true ends the game, with a fixed result string; false is received and ignored.
		if (bLeave) {
			JBRoomLogic.mInstance.GameOver("true^Someone Escape Success By Boat! Robbers win.");
		}
	}	

	//--------------------下水道的状态--------------------
	public void SetSewerStatus(bool isOpen){
		// This and the senders below update one flag on the master's JBNetworkGlobalInfo only.
		// Other clients do not get the value from these calls.
		mScenePhotonView.RPC ("OnSetSewerStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isOpen)});
	}
	
	[RPC]public void OnSetSewerStatus(byte[] arg){
		bool isOpen = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.sewerOpen = isOpen;
	} 

	//--------------------电源线的状态--------------------
	public void SetWireStatus(bool isBroken){
		// The master's wireBroken flag takes the sent value.
		mScenePhotonView.RPC ("OnSetWireStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isBroken)});
	}
	
	[RPC]public void OnSetWireStatus(byte[] arg){
		bool isBroken = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.wireBroken = isBroken;
	}

	//--------------------飞机门状态--------------------
	public void SetPlaneDoorStatus(bool isOpen){
		// The master's planeDoorOpen flag takes the sent value.
		mScenePhotonView.RPC ("OnSetPlaneDoorStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isOpen)});
	}
	
	[RPC]public void OnSetPlaneDoorStatus(byte[] arg){
		bool isOpen = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.planeDoorOpen = isOpen;
	}

	//--------------------警局门状态--------------------
	public void SetCopOfficeDoorStatus(bool isOpen){
		// The master's copOfficeDoorOpen flag takes the sent value.
		mScenePhotonView.RPC ("OnSetCopOfficeDoorStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isOpen)});
	}
	
	[RPC]public void OnSetCopOfficeDoorStatus(byte[] arg){
		bool isOpen = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.copOfficeDoorOpen = isOpen;
	}

	//--------------------梯子状态--------------------
	public void SetLadderStatus(bool isSetup){
		// The master's ladderisSetup flag takes the sent value.
		mScenePhotonView.RPC ("OnSetLadderStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isSetup)});
	}
	
	[RPC]public void OnSetLadderStatus(byte[] arg){
		bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.ladderisSetup = isSetup;
	}	

	//--------------------梯子状态--------------------
	public void SetLadderStatus2(bool isSetup){
		// Same as SetLadderStatus, but it writes ladderisSetup2.
		mScenePhotonView.RPC ("OnSetLadderStatus2",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isSetup)});
	}
	
	[RPC]public void OnSetLadderStatus2(byte[] arg){
		bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.ladderisSetup2 = isSetup;
	}

	//--------------------帆状态--------------------
	public void SetSailsStatus(bool isSetup){
		// The master's sailisSetup flag takes the sent value.
		mScenePhotonView.RPC ("OnSetSailsStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isSetup)});
	}
	
	[RPC]public void OnSetSailsStatus(byte[] arg){
		bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.sailisSetup = isSetup;
	}	

	//--------------------舵状态--------------------
	public void SetRudderStatus(bool isSetup){
		// The master's rudderisSetup flag takes the sent value.
		mScenePhotonView.RPC ("OnSetRudderStatus",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<bool>(isSetup)});
	}
	
	[RPC]public void OnSetRudderStatus(byte[] arg){
		bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
		JBNetworkGlobalInfo.mInstance.rudderisSetup = isSetup;
	}

	//--------------------暗道回来的位置--------------------
	public void SetSecretPassageComeBackPositionIndex(int arg){
		// The index is stored on the master as mSecretPassageComeBackRoomPositionIndex.
		mScenePhotonView.RPC ("OnSetSecretPassageComeBackPositionIndex",
		                      PhotonTargets.MasterClient,
		                      new object[]{ProtoSerialize.Serialize<int>(arg)});
	}

	[RPC]public void OnSetSecretPassageComeBackPositionIndex(byte[] arg){
		int index = ProtoSerialize.Deserialize<int>(arg);
		JBNetworkGlobalInfo.mInstance.mSecretPassageComeBackRoomPositionIndex = index;
	}
	
	void Awake(){
		// The first instance to wake keeps the static reference.
		if(mInstance == null){
			mInstance = this;
		}
	}

	void OnDestroy(){
		// Clears the reference only if this instance owns it.
		if(mInstance == this){
			mInstance = null;
		}
	}

	// Use this for initialization
	void Start () {
		// Takes the PhotonView on this GameObject; every sender and receiver above goes through
		// it.
		mScenePhotonView = GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
