/*
 * Drives the vote to find the spy, for robbers and the spy only. Update runs three steps for them:
 * the vote button cooldown, the 15 s join prompt timer and the 15 s name picker timer.
 * VoteBtnPressed asks the master client to start a vote. ShowSeekVoteNode offers to join, Yes
 * opens a picker of robber names without the local player, and Submit sends the chosen name.
 * ShowVoteResult parses the outcome and either marks the spy exposed or locks or cools down the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIVoteManager : MonoBehaviour
{
	public static UIVoteManager mInstance;

	/// <summary>
	/// Number of toggle and name slots in the picker; names past this count get no slot.
	/// </summary>
	const int 		maxNum			= 8;

	/// <summary>
	/// Cooldown in seconds before the master is asked whether voting may resume.
	/// </summary>
	const float 	voteCdTimeCycle 	= 300f; //5min
	const float 	seekTimeCycle 		= 15f;
	const float 	voteProcessTimeCycle  = 15f;
	public const float 	arbitrateVoteTimeCycle 	= 30f;

	public Button 	voteBtn;
	public Image 	voteFrontImage;

	public float 	voteDeltaTime;
	public bool 		hasVoteBtnShow;
	/// <summary>
	/// Set once the cooldown runs out and the master has been asked; it stops the cooldown counting
	/// again until a ShowVoteBtn call clears it.
	/// </summary>
	bool 			waitForMasterClientCanVoteResponse;

	public GameObject	seekVoteNode;
	public Text 	seekVoteText;
	public Image	progressImage;
	/// <summary>
	/// progressEnable and deltaTime time the join prompt; progressEnable2 and deltaTime2 time the
	/// name picker.
	/// </summary>
	bool			progressEnable;
	float			deltaTime;

	public GameObject	voteSelectNode;
	public Toggle[] 	voteToggle = new Toggle[maxNum];
	public Text[]		nameText = new Text[maxNum];
	/// <summary>
	/// Index into nameList of the selected toggle, set by VoteToggleValueChanged.
	/// </summary>
	int 			curIndex;
	List<string> 	nameList = new List<string>();

	bool			progressEnable2;
	float			deltaTime2;
	public Image	progressImage2;

	
	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
		}
	}
	
	void OnDestroy()
	{
		if (mInstance != null)
		{
			mInstance = null;
		}
	}

	
	// Use this for initialization
	void Start () {
		voteBtn.interactable = false;

		voteBtn.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		// Cops never run the timers or the vote button logic.
		if(JBRoomLogic.mInstance.localCharacter != null)
		{
			if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.robber || 
				JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy)
			{
				UpdateProgressBar();
				UpdateSelectNodeProgressBar();
				RefreshVoteBtn();
			}
		}
	}


	public void RefreshVoteBtn()
	{
		if(JBNetworkGlobalInfo.mInstance == null)
			return;

		if(!JBNetworkGlobalInfo.mInstance.spyHasExposed)
		{
			if(JBNetworkGlobalInfo.mInstance.canVote)
			{
				// Shows the enabled button when canVote is true and the button is hidden or
				// disabled.
				if(!hasVoteBtnShow || !voteBtn.interactable)
				{
					ShowVoteBtnCanVote();
				}
			}
			else
			{
				// The cooldown counts only while the button is shown and no request is pending;
				// the fill runs from 1 toward 0, so at 150 s it is 0.5.
				if(hasVoteBtnShow && !waitForMasterClientCanVoteResponse)
				{
					voteDeltaTime += Time.deltaTime;

					if(voteDeltaTime > voteCdTimeCycle)
					{
						voteDeltaTime = 0f;

						waitForMasterClientCanVoteResponse = true;
						//request master
						JBRPC.mInstance.SendCanVoteToMaster(true);
					}
					else
					{
						voteFrontImage.fillAmount = 1f - voteDeltaTime*1f/voteCdTimeCycle;
					}
				}
			}
		}
		else
		{
			// Once the spy is exposed, the button is hidden for good.
			if(hasVoteBtnShow)
			{
				HideVoteBtn();
			}
		}
	}

	public void VoteBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		JBRPC.mInstance.RequestSeekVoteToMaster(JBRoomLogic.mInstance.localCharacter.playerAttributes.name);
	}
	
	public void ShowVoteBtnCanVote()
	{
		if(!JBNetworkGlobalInfo.mInstance.spyHasExposed)
		{
			voteBtn.gameObject.SetActive(true);
			voteBtn.interactable = true;
			voteFrontImage.fillAmount = 0f;
			
			hasVoteBtnShow = true;

			voteDeltaTime = 0f;

			waitForMasterClientCanVoteResponse = false;
		}
	}
	
	/// <summary>
	/// Same as ShowVoteBtnCanVote, but the button is disabled with a full fill, which starts the
	/// cooldown in RefreshVoteBtn.
	/// </summary>
	public void ShowVoteBtnCannotVote()
	{
		if(!JBNetworkGlobalInfo.mInstance.spyHasExposed)
		{
			voteBtn.gameObject.SetActive(true);
			voteBtn.interactable = false;
			voteFrontImage.fillAmount = 1f;
			
			hasVoteBtnShow = true;

			voteDeltaTime = 0f;

			waitForMasterClientCanVoteResponse = false;
		}
	}

	public void HideVoteBtn()
	{
		voteBtn.gameObject.SetActive(false);
		voteBtn.interactable = false;

		hasVoteBtnShow = false;

		voteDeltaTime = 0f;
	}
	
	

	//attention:voteSeekPlayerName
	public void ShowSeekVoteNode(string name)
	{
		// Showing the prompt hides the vote button; cops never see it.
		if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team != PunTeams.Team.cop)
		{
			HideVoteBtn();

			seekVoteNode.SetActive(true);
			progressImage.fillAmount = 1f;
			progressEnable = true;
			seekVoteText.text = name + " initiate a vote to find out the spy. Do you want to Participate? Twice chances only!";
		}
	}

	public void YesBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		progressEnable = false;
		deltaTime = 0f;

		seekVoteNode.SetActive(false);

		ShowVoteSelectNode();
	}

	public void NoBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		progressEnable = false;
		deltaTime = 0f;
		seekVoteNode.SetActive(false);
	}

	void UpdateProgressBar()
	{
		if(progressEnable)
		{
			deltaTime += Time.deltaTime;

			// A prompt left unanswered for over 15 s counts as No.
			if(deltaTime > seekTimeCycle)
			{
				NoBtnPressed();
			}
			else
			{
				// The fill drains from 1 to 0 over the 15 s timeout.
				progressImage.fillAmount = 1f - deltaTime/seekTimeCycle;
			}
		}
	}

	void UpdateSelectNodeProgressBar()
	{
		if(progressEnable2)
		{
			deltaTime2 += Time.deltaTime;
			
			// A picker left open for over 15 s submits the current selection.
			if(deltaTime2 > voteProcessTimeCycle)
			{
				SubmitBtnPressed();
			}
			else
			{
				// The fill drains from 1 to 0 over the 15 s timeout.
				progressImage2.fillAmount = 1f - deltaTime2/voteProcessTimeCycle;
			}
		}
	}
	

	//All robbers and the spy
	void ShowVoteSelectNode()
	{
		//progress bar
		progressEnable2 = true;
		

		// A copy taken now, without the voter's own name; SubmitBtnPressed indexes it with curIndex.
		nameList = new List<string>(JBLocalGlobalInfo.mInstance.robberNamelist);
		nameList.Remove(JBRoomLogic.mInstance.localCharacter.playerAttributes.name);

		voteSelectNode.SetActive(true);
		// The first slot is preselected.
		voteToggle[0].isOn = true;

		// Slots past the name count are hidden and emptied.
		for(int i=0; i<maxNum; i++)
		{
			if(i < nameList.Count)
			{
				voteToggle[i].gameObject.SetActive(true);
				nameText[i].text = nameList[i];
			}
			else
			{
				voteToggle[i].gameObject.SetActive(false);
				nameText[i].text = string.Empty;
			}
		}
	}
	
	public void VoteToggleValueChanged(Toggle toggle)
	{
		if(toggle.isOn)
		{
			// Toggle names are read as prefix_N with N counted from 1, so "Toggle_3" gives
			// curIndex 2.
			curIndex = int.Parse (toggle.name.Split (new char[]{ '_' }) [1]) - 1;
		}
		//vote select
	}
	
	public void SubmitBtnPressed()
	{
		UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

		progressEnable2 = false;
		deltaTime2 = 0f;

		voteSelectNode.SetActive(false);
		
		//request master
		JBRPC.mInstance.SubmitPlayerNameForVote(nameList[curIndex]);
	}

	public void ShowVoteResult(string resultArg)
	{
		// resultArg has the form "name^flag": an empty name means the vote failed and flag 1 sets
		// vote_inTime2, so "PlayerA^1" gives str "PlayerA" and true.
		string str = resultArg.Split(new char[]{'^'})[0];
		bool vote_inTime2 = int.Parse(resultArg.Split(new char[]{'^'})[1]) == 1 ? true : false;

		if(str == string.Empty)
		{
			if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team != PunTeams.Team.cop)
			{
				UIGameManager.mInstance.PopTipNode("Vote failed!");
				ShowVoteBtnCannotVote();
			}
		}
		else
		{
			if(str == JBLocalGlobalInfo.mInstance.spyNameForVote)
			{
				//MasterClient handing
				if(PhotonNetwork.isMasterClient)
				{
					JBNetworkGlobalInfo.mInstance.spyHasExposed = true;
					JBNetworkGlobalInfo.mInstance.canVote = false;
				}
				
				if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy)
				{
					//skin expose
					JBRoomLogic.mInstance.localCharacter.playerAttributes.skin = "Skin_Spy";
					
					UIGameManager.mInstance.PopTipNode("You got the most votes, so you are exposed now. Robbers will find and kill you!");
				}
				else if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.robber)
				{
					UIGameManager.mInstance.PopTipNode(str + " got the most votes. He is the spy! Find and kill him now!");
				}
				else if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
				{
					UIGameManager.mInstance.PopTipNode(str + " got the most votes. He has been exposed! You need protect him!");
				}
				
				//hide vote btn
				HideVoteBtn();
				// Exposure also stops any running spy task countdown and hides its text.
				UITaskManager.mInstance.ResetTask();
				UITaskManager.mInstance.HideTaskContentText();
			}
			else
			{
				UIGameManager.mInstance.PopTipNode(str + " got the most votes, but he is not the spy!");

				if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team != PunTeams.Team.cop)
				{
					//all round locked
					if(vote_inTime2)
					{
						HideVoteBtn();
					}
					else
					{
						ShowVoteBtnCannotVote();
					}
				}
			}
		}
	}
}
