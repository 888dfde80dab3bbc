/*
 * Runs the multiplayer lobby screen: it keeps a paged, filterable list of network rooms and
 * handles creating, joining and random-joining rooms. It also cycles the server region, shows
 * connection signal strength, and swaps between the room-list, create-room, dialog and loading
 * canvases. Update drives three polls each frame: the room list is rebuilt every three seconds,
 * the signal icon follows the ping, and a waiting label animates while disconnected. The room list
 * reuses a pool of row widgets and resizes the scroll content by one cell per row added or
 * removed. Create and join requests show the loading canvas and start a 20-second timeout that
 * disconnects if it runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UINewLobbyDirector : MonoBehaviour {

	#region Singleton
	public static UINewLobbyDirector mInstance;              //Singleton
	/// <summary>
	/// Each new instance overwrites the static reference, so the most recently awakened director is
	/// the one reachable through mInstance.
	/// </summary>
	void Awake () {
		mInstance = this;
	}

	/// <summary>
	/// Clears the static reference whenever any instance is destroyed.
	/// </summary>
	void OnDestroy () {
		if (mInstance != null) {
			mInstance = null;
		}
	}
	#endregion

	public GameObject mGoRoomGrid;
	private RectTransform mRectTransform;
	/// <summary>
	/// Height of one room row, in the same units as sizeDelta and offsets; every row added or
	/// removed shifts the scroll content and grid bottom by this amount.
	/// </summary>
	private const int mCellSize = 70;

	#region Public Window Control

	public GameObject mGoRoomListCanvas;
	public GameObject mGoCreateRoomCanvas;
	public GameObject mGoDialogCanvas;
	public GameObject mGoLoadingCanvas;

	#endregion

	#region waiting for photon connect 
	public GameObject mGoWaiting;
	private Text mText;
	/// <summary>
	/// Seconds since the waiting label last gained or reset its dots; reset to 0 after each second
	/// passes.
	/// </summary>
	private float mWaitingTime = 0;
	#endregion

	#region Network Room Info
	public GameObject mRoomScrollview;
	public GameObject mGoRoomWidget;

	public GameObject mRoomNameToCreate;
	public Text mMaxPlayersToCreate;

	/// <summary>
	/// Rooms on the current page only, a slice of mTmpRoomInfoList; row widget i shows entry i.
	/// </summary>
	private List<RoomInfo> mRoomInfoList = new List<RoomInfo>();
	public RoomInfo mCurrentSelectRoomInfo;
	/// <summary>
	/// All rooms that pass the name filter, rebuilt from PhotonNetwork.GetRoomList() on every
	/// refresh.
	/// </summary>
	private List<RoomInfo> mTmpRoomInfoList = new List<RoomInfo>();

	/// <summary>
	/// Pool of row widgets kept in display order; rows are reused between refreshes and only the
	/// surplus or shortfall is destroyed or instantiated.
	/// </summary>
	private List<GameObject> mGoRoomInfoList = new List<GameObject>();
	/// <summary>
	/// Scratch list, so rows can be removed from mGoRoomInfoList without changing it while it is
	/// being enumerated.
	/// </summary>
	private List<GameObject> mGoToDestoryRoomInfoList = new List<GameObject>();
	private int mRoomPlayerNum = 10;                     //玩家数 value 
	public string mCurrentSelectRoomName = string.Empty;
	/// <summary>
	/// Seconds accumulated toward the next timed refresh; compared with the three-second interval
	/// below.
	/// </summary>
	private float mOpTimeForUpdateRoomInfoList = 0f;
	private static float OPIntervalForUpdateRoomInfoList = 3f;
	public Text mGoFilterRoomName;
	public Text mGoServerRegion;

	public Text mGoRoomPageInfo;
	/// <summary>
	/// One-based page shown; clamped into 1..mAllPageNum on each refresh.
	/// </summary>
	private int mCurrentPage = 1;
	private int mAllPageNum = 1;
	/// <summary>
	/// Rooms per page; the page count is the ceiling of the filtered count divided by this.
	/// </summary>
	private int ROOMNUMPERPAGE = 100;

	public Image mGoSinalImg;
	public Image mGoUnSinalImg;
	#endregion

	#region Create Room
	public Text mGoPlayTime;
	private int mPlayTime = 30;                         //游戏时间 value
	private int MINPLAYTIME = 30;
	private int MAXPLAYTIME = 60;
	private int MAXPLAYERNUM = 10;
	public GameObject mGoButtonSet;
	#endregion

	#region for intializing
	void Start () {
		InitLobbyData();
		// The grid transform is only read by the list refresh, which cannot run before this Start
		// finishes, since Update comes after Start.
		mRectTransform = mGoRoomGrid.gameObject.GetComponent<RectTransform>();
	}
	#endregion

	#region callback 

	/// <summary>
	/// Stores the typed name, upper-cased, as the default room name; an empty field leaves the
	/// stored default unchanged.
	/// </summary>
	public void RoomNameChanged(){
		if (mRoomNameToCreate.GetComponent<InputField>().text != string.Empty) {
			UserdataController.SetDefaultRoomName(mRoomNameToCreate.GetComponent<InputField>().text.ToUpper());
		}
	}

	/// <summary>
	/// Puts the grid back to fixed offsets, the layout used when no rows are shown; called when the
	/// list empties and before a region switch.
	/// </summary>
	private void RoomGridRsetTopBottom () {
		mRectTransform.offsetMax = new Vector2(0,0);
		mRectTransform.offsetMin = new Vector2(1,418);
	}

	/// <summary>
	/// Raises the grid's bottom offset by one cell, undoing the lowering done when a row was added.
	/// </summary>
	private void RoomGridRsetBottom () {
		mRectTransform.offsetMin = new Vector2(mRectTransform.offsetMin.x,mRectTransform.offsetMin.y+mCellSize);
	}

	#endregion

	#region INIT BASIC INFO
	/// <summary>
	/// Loads the saved region, play time and player count into the lobby UI and switches the
	/// network to that region.
	/// </summary>
	private void InitLobbyData () {
		JBServerRegion sr = UserdataController.GetDefaultServer();
		if (JBNetworkKit.mInstance.NeedSwitchServer(sr)) {
		} 
		// A DEFAULT region is shown and used as US, so the label, color and server switch all
		// agree.
		if (sr == JBServerRegion.DEFAULT) {
			mGoServerRegion.text = JBServerRegion.US.ToString().ToUpper();
			sr = JBServerRegion.US;
		} else {
			mGoServerRegion.text = sr.ToString().ToUpper();
		}

		ChangeRegionColor(sr);
		JBNetworkKit.mInstance.SwitchServerRegion(sr);

		mRoomNameToCreate.GetComponent<InputField>().text = UserdataController.GetDefaultRoomName();
		// Stored time is in seconds and the UI shows minutes: 1800 stored becomes 30.
		mPlayTime = UserdataController.GetDefaultRoomTime() / 60;
		mGoPlayTime.text = mPlayTime.ToString();
		mRoomPlayerNum = UserdataController.GetRoomPlayerNum();
		mMaxPlayersToCreate.text = mRoomPlayerNum.ToString();
		mText = mGoWaiting.GetComponent<Text>();
	}
	#endregion

	#region UPDATE EVERY FRAME

	/// <summary>
	/// List refresh, signal and waiting label are independent; each checks its own condition every
	/// frame.
	/// </summary>
	void Update () {
		UpdateRoomInfoList();
		UpdateSignal();

		UpdateWaitingInfo();
	}
	#endregion

	#region FOR WAITING UI

	/// <summary>
	/// While disconnected, hides the room buttons and shows the waiting label; once connected,
	/// reverses both.
	/// </summary>
	private void UpdateWaitingInfo () {
		if (!PhotonNetwork.connected) {
			if (!mGoWaiting.activeSelf) {
				mGoWaiting.SetActive(true);
			}
			if (mGoButtonSet.activeSelf) {
				mGoButtonSet.SetActive(false);
			}
			mWaitingTime += Time.deltaTime;
			// Once more than a second has passed, adds one dot, up to three, then starts over; a
			// label whose text is none of the four forms is left unchanged.
			if (mWaitingTime > 1.0f) {
				mWaitingTime = 0;
				if (mText.text == "please waiting") {
					mText.text = "please waiting.";
				} else if (mText.text == "please waiting.") {
					mText.text = "please waiting..";
				} else if (mText.text == "please waiting..") {
					mText.text = "please waiting...";
				} else if (mText.text == "please waiting...") {
					mText.text = "please waiting";
				}
			}
		} else {
			if (mGoWaiting.activeSelf) {
				mGoWaiting.SetActive(false);
			}
			if (!mGoButtonSet.activeSelf) {
				mGoButtonSet.SetActive(true);
			}
		}
	}

	#endregion

	#region Update Room List

	/// <summary>
	/// Every three seconds, filters the room list, works out the page, resizes the row pool to
	/// match and fills each row from its room.
	/// </summary>
	private void UpdateRoomInfoList ()
	{
		mOpTimeForUpdateRoomInfoList += Time.deltaTime;
		if (mOpTimeForUpdateRoomInfoList > OPIntervalForUpdateRoomInfoList) {
			mOpTimeForUpdateRoomInfoList = 0;

			mTmpRoomInfoList.Clear();
			// The filter text is upper-cased before a plain Contains check, so it only matches
			// rooms whose names hold that text in upper case, as rooms created here do.
			if (mGoFilterRoomName.text == string.Empty) {
				mTmpRoomInfoList.AddRange(PhotonNetwork.GetRoomList());
			} else {
				foreach (RoomInfo roominfo in PhotonNetwork.GetRoomList()) {
					if (roominfo.name.Contains(mGoFilterRoomName.text.ToUpper())) {
						mTmpRoomInfoList.Add(roominfo);
					}
				}
			}
				
			int tmpRoomNums = mTmpRoomInfoList.Count;
			// No matching rooms: every row is destroyed and the content shrinks one cell for each,
			// then the grid gets its fixed empty layout.
			if (tmpRoomNums < 1) {
				foreach (GameObject go in mGoRoomInfoList) {
					Destroy(go);
					mRoomScrollview.GetComponent<RectTransform>().sizeDelta-=new Vector2(0, mCellSize);
				}
				mGoRoomInfoList.Clear();
				RoomGridRsetTopBottom();
				return;
			} else {
				// Page count is the ceiling division: 250 rooms gives count 2, remainder 50, so 3
				// pages.
				int count = tmpRoomNums / ROOMNUMPERPAGE;
				int tmp = tmpRoomNums % ROOMNUMPERPAGE;
				if (tmp == 0) {
					mAllPageNum = count;
				} else {
					mAllPageNum = count+1;
				}
				// Clamps the page in case the list shrank: with 3 pages and page 5 selected, page
				// 3 is shown.
				if (mCurrentPage < 1) {
					mCurrentPage = 1;
				} else if (mCurrentPage > mAllPageNum) {
					mCurrentPage = mAllPageNum;
				}
				mRoomInfoList.Clear();
				// Rooms left from the page start, capped at one page: on page 3 of 250 this is 250
				// − 200 = 50, so GetRange(200, 50).
				int validRoomNums = mTmpRoomInfoList.Count - (mCurrentPage-1)*ROOMNUMPERPAGE;
				validRoomNums = validRoomNums < ROOMNUMPERPAGE ? validRoomNums : ROOMNUMPERPAGE;
				mRoomInfoList = mTmpRoomInfoList.GetRange((mCurrentPage-1)*ROOMNUMPERPAGE, validRoomNums);

				int roomInfoNumsToShow = mRoomInfoList.Count;
				int roomInfoListSize = mGoRoomInfoList.Count;
				// More rows than rooms: the rows past the last room are collected first, then
				// removed and destroyed.
				if (roomInfoListSize > roomInfoNumsToShow) {
					mGoToDestoryRoomInfoList.Clear();
					for (int i=roomInfoNumsToShow; i<roomInfoListSize; i++) {
						mGoToDestoryRoomInfoList.Add(mGoRoomInfoList[i]);
					}
					foreach (GameObject go_in_destory_list in mGoToDestoryRoomInfoList) {
						mGoRoomInfoList.Remove(go_in_destory_list);
						Destroy(go_in_destory_list);
						// Each removed row moves the grid's bottom offset up by one cell height
						// (70) and shrinks the scroll content by as much, to match the shorter list.
						RoomGridRsetBottom();
						mRoomScrollview.GetComponent<RectTransform>().sizeDelta-=new Vector2(0, mCellSize);
					}
				} else if (roomInfoListSize < roomInfoNumsToShow) {
					// Fewer rows than rooms: new rows are made from the widget prefab, parented
					// under the scroll view with unit scale, and joined to its ToggleGroup so only
					// one room can be selected at a time.
					for (int i=roomInfoListSize; i<roomInfoNumsToShow; i++) {
						GameObject roominfoprefab = Instantiate(mGoRoomWidget) as GameObject;
						roominfoprefab.transform.SetParent(mRoomScrollview.transform);
						roominfoprefab.transform.localScale = Vector3.one;
						roominfoprefab.GetComponent<Toggle>().group = mRoomScrollview.GetComponent<ToggleGroup>();
						// Grows the scroll content and lowers the grid's bottom offset by one cell
						// per new row so the scroll view can reach it.
						mRoomScrollview.GetComponent<RectTransform>().sizeDelta+=new Vector2(0, mCellSize);
						mRectTransform.offsetMin-=new Vector2(0, mCellSize);

						mGoRoomInfoList.Add(roominfoprefab);
					}
				} 
				// Every visible row is refilled from its room each refresh, because rows are
				// reused across pages and filters.
				for (int i=0; i<roomInfoNumsToShow; i++) {
					GameObject go = mGoRoomInfoList[i];
					UIRoomInfoPrefab script = go.GetComponent<UIRoomInfoPrefab>();
					// Casting the "creator" custom property to string assumes every listed room
					// sets it.
					script.mGoCreator.text = (string)mRoomInfoList[i].customProperties["creator"];
					script.mGoRoomName.text = mRoomInfoList[i].name;
					script.mGoPlayerNumInfo.text = mRoomInfoList[i].playerCount+"/"+mRoomInfoList[i].maxPlayers;

					if (mRoomInfoList[i].open) {
						script.mGoRoomJoinable.gameObject.SetActive(true);
					} else {
						script.mGoRoomJoinable.gameObject.SetActive(false);
					}

				}
				// Shown as page/total, for example "3/3".
				mGoRoomPageInfo.text = mCurrentPage+"/"+mAllPageNum;


			}
		} 
	}

	#endregion

	#region Seach Room

	/// <summary>
	/// A new search always starts from the first page and refreshes without waiting for the timer.
	/// </summary>
	public void SeachRoomSubmit () {
		mCurrentPage = 1;
		UpdateRoomInfoListImmediately();
	}

	#endregion

	/// <summary>
	/// Same rebuild as the timed update, run at once for paging and search.
	/// </summary>
	public void UpdateRoomInfoListImmediately () {
		mTmpRoomInfoList.Clear();
		if (mGoFilterRoomName.text == string.Empty) {
			mTmpRoomInfoList.AddRange(PhotonNetwork.GetRoomList());
		} else {
			foreach (RoomInfo roominfo in PhotonNetwork.GetRoomList()) {
				if (roominfo.name.Contains(mGoFilterRoomName.text.ToUpper())) {
					mTmpRoomInfoList.Add(roominfo);
				}
			}
		}

		int tmpRoomNums = mTmpRoomInfoList.Count;
		// An empty filter result clears the pool and resets the grid, as the timed refresh does.
		if (tmpRoomNums < 1) {
			foreach (GameObject go in mGoRoomInfoList) {
				Destroy(go);
				mRoomScrollview.GetComponent<RectTransform>().sizeDelta-=new Vector2(0, mCellSize);
			}
			mGoRoomInfoList.Clear();
			RoomGridRsetTopBottom();
			return;
		} else {
			int count = tmpRoomNums / ROOMNUMPERPAGE;
			int tmp = tmpRoomNums % ROOMNUMPERPAGE;
			if (tmp == 0) {
				mAllPageNum = count;
			} else {
				mAllPageNum = count+1;
			}
			if (mCurrentPage < 1) {
				mCurrentPage = 1;
			} else if (mCurrentPage > mAllPageNum) {
				mCurrentPage = mAllPageNum;
			}
			mRoomInfoList.Clear();
			int validRoomNums = mTmpRoomInfoList.Count - (mCurrentPage-1)*ROOMNUMPERPAGE;
			validRoomNums = validRoomNums < ROOMNUMPERPAGE ? validRoomNums : ROOMNUMPERPAGE;

			mRoomInfoList = mTmpRoomInfoList.GetRange((mCurrentPage-1)*ROOMNUMPERPAGE, validRoomNums);

			int roomInfoNumsToShow = mRoomInfoList.Count;
			int roomInfoListSize = mGoRoomInfoList.Count;
			if (roomInfoListSize > roomInfoNumsToShow) {
				mGoToDestoryRoomInfoList.Clear();
				for (int i=roomInfoNumsToShow; i<roomInfoListSize; i++) {
					mGoToDestoryRoomInfoList.Add(mGoRoomInfoList[i]);
				}
				foreach (GameObject go_in_destory_list in mGoToDestoryRoomInfoList) {
					mGoRoomInfoList.Remove(go_in_destory_list);
					Destroy(go_in_destory_list);
					RoomGridRsetBottom();
					mRoomScrollview.GetComponent<RectTransform>().sizeDelta-=new Vector2(0, mCellSize);
				}
			} else if (roomInfoListSize < roomInfoNumsToShow) {
				for (int i=roomInfoListSize; i<roomInfoNumsToShow; i++) {
					GameObject roominfoprefab = Instantiate(mGoRoomWidget) as GameObject;
					roominfoprefab.transform.SetParent(mRoomScrollview.transform);
					roominfoprefab.transform.localScale = Vector3.one;
					roominfoprefab.GetComponent<Toggle>().group = mRoomScrollview.GetComponent<ToggleGroup>();
					mRoomScrollview.GetComponent<RectTransform>().sizeDelta+=new Vector2(0, mCellSize);
					mRectTransform.offsetMin-=new Vector2(0, mCellSize);

					mGoRoomInfoList.Add(roominfoprefab);
				}
			} 
			for (int i=0; i<roomInfoNumsToShow; i++) {
				GameObject go = mGoRoomInfoList[i];
				UIRoomInfoPrefab script = go.GetComponent<UIRoomInfoPrefab>();
				script.mGoCreator.text = (string)mRoomInfoList[i].customProperties["creator"];
				script.mGoRoomName.text = mRoomInfoList[i].name;
				script.mGoPlayerNumInfo.text = mRoomInfoList[i].playerCount+"/"+mRoomInfoList[i].maxPlayers;

				if (mRoomInfoList[i].open) {
					script.mGoRoomJoinable.gameObject.SetActive(true);
				} else {
					script.mGoRoomJoinable.gameObject.SetActive(false);
				}

			}
			mGoRoomPageInfo.text = mCurrentPage+"/"+mAllPageNum;


		}
	}

	#region Core Function
	/// <summary>
	/// Caps the player count at MAXPLAYERNUM; values below it pass through unchanged.
	/// </summary>
	private int CheckRoomPlayerNum(int roomPlayerNum) {
		if (roomPlayerNum > MAXPLAYERNUM) {
			return MAXPLAYERNUM;
		} else {
			return roomPlayerNum;
		}
	}

	/// <summary>
	/// Clamps minutes into MINPLAYTIME..MAXPLAYTIME: 20 becomes 30, 75 becomes 60.
	/// </summary>
	private int CheckPlayTime(int playtime) {
		if (playtime < MINPLAYTIME) {
			return MINPLAYTIME;
		} else if (playtime > MAXPLAYTIME) {
			return MAXPLAYTIME;
		} else {
			return playtime;
		}
	}

	/// <summary>
	/// Only acts while connected; it saves the chosen settings as defaults and then asks the
	/// network kit to create the room.
	/// </summary>
	public void CreateRoom() {  
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (PhotonNetwork.connected) {
			PhotonNetwork.player.name = UserdataController.GetUsername();
			ShowLoadingDialog();
			
			// The room name goes through ToolClass.FilterString before it is upper-cased.
			string roomname = ToolClass.FilterString(mRoomNameToCreate.GetComponent<InputField>().text).ToUpper();
			// The player count is read back from its label, which this class writes; int.Parse
			// throws if the text is not a number.
			mRoomPlayerNum = int.Parse(mMaxPlayersToCreate.text);

			// Time is saved in seconds: 30 minutes becomes 1800.
			UserdataController.SetDefaultRoomTime(CheckPlayTime(mPlayTime)*60);
			UserdataController.SetRoomPlayerNum(mRoomPlayerNum);
			
			JBNetworkKit.mInstance.CreateRoom(roomname, true, true, CheckRoomPlayerNum(mRoomPlayerNum));
			// Started by name so StopRoomExcuteTimeOut can cancel it with the same string.
			StartCoroutine("RoomExcuteTimeOut");
		}
	}

	/// <summary>
	/// If not cancelled within 20 seconds, disconnects and hides the loading canvas.
	/// </summary>
	public IEnumerator RoomExcuteTimeOut () {
		yield return new WaitForSeconds(20f);
		JBNetworkKit.mInstance.DisconnectPhotonNetwork();
		HideLoadingDialog();
	}

	/// <summary>
	/// Stopping by string only affects coroutines started with that same string, as the create and
	/// join calls do.
	/// </summary>
	public void StopRoomExcuteTimeOut () {
		StopCoroutine("RoomExcuteTimeOut");
	}

	/// <summary>
	/// Needs a selected room name; when room info is known it refuses closed or full rooms with a
	/// dialog, and when only the name is known it tries to join anyway.
	/// </summary>
	public void JoinRoom() {  
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (JBNetworkKit.mInstance.GetConnectionState() == ConnectionState.Connected) {
			PhotonNetwork.player.name = UserdataController.GetUsername();
			if (mCurrentSelectRoomName != string.Empty) {
				if (mCurrentSelectRoomInfo != null) {
					if (!mCurrentSelectRoomInfo.open) {
						ShowDialogOneButton("Room is not joinable!");
					} else if (mCurrentSelectRoomInfo.playerCount == mCurrentSelectRoomInfo.maxPlayers) {
						ShowDialogOneButton("Room is full!");
					} else {
						ShowLoadingDialog();
						JBNetworkKit.mInstance.JoinRoom(mCurrentSelectRoomName);
						StartCoroutine("RoomExcuteTimeOut");
					}
				} else {
					ShowLoadingDialog();
					JBNetworkKit.mInstance.JoinRoom(mCurrentSelectRoomName);
					StartCoroutine("RoomExcuteTimeOut");
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the player name, shows loading and starts the same timeout used for create and join.
	/// </summary>
	public void JoinRandomRoom() {  
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (JBNetworkKit.mInstance.GetConnectionState() == ConnectionState.Connected) {
			PhotonNetwork.player.name = UserdataController.GetUsername();
			ShowLoadingDialog();
			JBNetworkKit.mInstance.JoinRandomRoom();
			StartCoroutine("RoomExcuteTimeOut");
		}
	}
	#endregion

	#region Window Transfer
	// RoomListCanvasFunc
	public void RoomListCreateRoom() {              // Swtich from RoomListCanvas to CreateRoomCanvas
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mGoRoomListCanvas.SetActive(false);
		mGoCreateRoomCanvas.SetActive(true);
	}

	// CreateRoomCanvasFunc
	public void CreateRoomCanvasToRoomListCanvas()  {  // Switch from CreateRoomCanvas to RoomListCanvas
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mGoRoomListCanvas.SetActive(true);
		mGoCreateRoomCanvas.SetActive(false);
	}
	#endregion

	#region others
	/// <summary>
	/// Loads the home scene through ToolClass.LoadLevel.
	/// </summary>
	public void LobbyToHome() {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		ToolClass.LoadLevel("UIHome");
	}

	/// <summary>
	/// Moves to the previous region index, saves it, shows it, recolors it and switches the network
	/// to it.
	/// </summary>
	public void LastRegion() {
		RoomGridRsetTopBottom();
		
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		// The highest usable region index is the count of public static enum fields minus 2, so
		// indices run from 0 to totalRegion.
		int totalRegion = typeof(JBServerRegion).GetFields(System.Reflection.BindingFlags.Static
		                                              |System.Reflection.BindingFlags.Public).Length-2;

		// The stored value is first capped at totalRegion, then decremented: stored 0 becomes −1
		// and wraps to totalRegion.
		int region = System.Math.Min((int)UserdataController.GetDefaultServer(), totalRegion);
		region--;
		// Wraps below 0 to the highest index.
		if (region < 0 || region > totalRegion) {
			region = totalRegion;          
		}

		UserdataController.SetDefaultServer(region);

		mGoServerRegion.text = ((JBServerRegion)region).ToString();

		ChangeRegionColor((JBServerRegion)region);

		JBNetworkKit.mInstance.SwitchServerRegion((JBServerRegion)region);
	}

	/// <summary>
	/// Colors the region label; US and DEFAULT share red, and any region not listed gets new
	/// Color(), all components zero.
	/// </summary>
	private void ChangeRegionColor (JBServerRegion region) {
		Color color = new Color();
		switch (region) {
		case JBServerRegion.ASIA:
			color = ToolClass.ColorWithRgb(238, 173, 14);
			break;
		case JBServerRegion.AU:
			color = ToolClass.ColorWithRgb(0, 205, 0);
			break;
		case JBServerRegion.EU:
			color = ToolClass.ColorWithRgb(30, 144, 225);
			break;
		case JBServerRegion.JP:
			color = ToolClass.ColorWithRgb(255, 20, 147);
			break;
		case JBServerRegion.US:
			color = ToolClass.ColorWithRgb(255, 0, 0);
			break;
		case JBServerRegion.DEFAULT:
			color = ToolClass.ColorWithRgb(255, 0, 0);
			break;
		}
		mGoServerRegion.color = color;
	}

	/// <summary>
	/// Same as LastRegion but steps forward, wrapping past totalRegion back to 0.
	/// </summary>
	public void NextRegion() {
		RoomGridRsetTopBottom();

		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		int totalRegion = typeof(JBServerRegion).GetFields(System.Reflection.BindingFlags.Static
		                                                   |System.Reflection.BindingFlags.Public).Length-2;

		int region = (int)UserdataController.GetDefaultServer();
		region++;
		// Stored totalRegion becomes totalRegion + 1, which wraps to 0.
		if (region > totalRegion || region < 0) {
			region = 0;          
		}

		UserdataController.SetDefaultServer(region);
		mGoServerRegion.text = ((JBServerRegion)region).ToString();

		ChangeRegionColor((JBServerRegion)region);

		JBNetworkKit.mInstance.SwitchServerRegion((JBServerRegion)region);
	}

	/// <summary>
	/// Stays within the page count from the last refresh and refreshes at once.
	/// </summary>
	public void NextRoomListPage() {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (mCurrentPage < mAllPageNum) {
			mCurrentPage++;
			UpdateRoomInfoListImmediately();
		}
	}

	public void LastRoomListPage() {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		if (mCurrentPage > 1) {
			mCurrentPage--;
			UpdateRoomInfoListImmediately();
		}
	}

	/// <summary>
	/// Steps the play time by 5 minutes, capped at MAXPLAYTIME, so 30, 35 … 60.
	/// </summary>
	public void AddPlayTime() {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mPlayTime+=5;
		if (mPlayTime > MAXPLAYTIME) {
			mPlayTime = MAXPLAYTIME;
		}
		mGoPlayTime.text = mPlayTime.ToString();
	}

	public void SubPlayTime () {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mPlayTime-=5;
		if (mPlayTime < MINPLAYTIME) {
			mPlayTime = MINPLAYTIME;
		}
		mGoPlayTime.text = mPlayTime.ToString();
	}

	/// <summary>
	/// Increases by one, capped at MAXPLAYERNUM.
	/// </summary>
	public void AddRoomPlayerNum() {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mRoomPlayerNum++;
		if (mRoomPlayerNum > MAXPLAYERNUM) {
			mRoomPlayerNum = MAXPLAYERNUM;
		}
		mMaxPlayersToCreate.text = mRoomPlayerNum.ToString();
	}

	/// <summary>
	/// Decreases by one with a floor of 5, so the selector ranges from 5 to MAXPLAYERNUM.
	/// </summary>
	public void SubRoomPlayerNum() {
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
		mRoomPlayerNum--;
		if (mRoomPlayerNum < 5) {
			mRoomPlayerNum = 5;
		}
		mMaxPlayersToCreate.text = mRoomPlayerNum.ToString();
	}
	#endregion

	#region Show Dialog
	/// <summary>
	/// Writes the message into the text found at a fixed child path under the dialog canvas.
	/// </summary>
	public void ShowDialogOneButton(string dialogcontent) {
		mGoDialogCanvas.SetActive(true);
		mGoDialogCanvas.transform.Find("GeneralTipNode/Text(tips-general)").GetComponent<Text>().text = dialogcontent;
	}
	
	public void HideDialogOneButton() {
		mGoDialogCanvas.SetActive(false);
	}

	public void ShowLoadingDialog () {
		mGoLoadingCanvas.SetActive(true);
	}

	public void HideLoadingDialog () {
		mGoLoadingCanvas.SetActive(false);
	}
	#endregion


	/// <summary>
	/// Finds the selected room by name on the current page; if more than one room matches, the last
	/// one wins, and if none match, the previous selection is kept.
	/// </summary>
	public void UpdateChosenRoomInfo () {
		for (int i=0; i<mRoomInfoList.Count; i++) {
			if (mRoomInfoList[i].name == mCurrentSelectRoomName) {
				mCurrentSelectRoomInfo = mRoomInfoList[i];
			}
		}
	}
	
	/// <summary>
	/// While connected, shows the signal icon filled by ping band; otherwise shows the no-signal
	/// icon.
	/// </summary>
	public void UpdateSignal () {
		
		if (JBNetworkKit.mInstance.GetConnectionState() == ConnectionState.Connected) {
			int ping = JBNetworkKit.mInstance.GetPing();
			float fillAmount = 0.0f;
			// The bands do not overlap, so exactly one applies: a ping of 250 ms falls in 200–299
			// and gives 0.5; under 100 ms gives a full bar.
			if (ping >= 500) {
				fillAmount = 0.2f;
			}
			if (ping >= 300 && ping < 500) {
				fillAmount = 0.4f;
			}
			if (ping >= 200 && ping < 300) {
				fillAmount = 0.5f;
			}
			if (ping >= 100 && ping < 200) {
				fillAmount = 0.8f;
			}
			if (ping < 100) {
				fillAmount = 1.0f;
			}
			mGoSinalImg.gameObject.SetActive(true);
			mGoUnSinalImg.gameObject.SetActive(false);
			mGoSinalImg.fillAmount = fillAmount;
		} else {
			mGoSinalImg.fillAmount = 0.0f;
			mGoSinalImg.gameObject.SetActive(false);
			mGoUnSinalImg.gameObject.SetActive(true);
		}
	}
	
}
