/*
 * Runs the spy-task countdown and the task text on the HUD. When the "BroadcastTask" notification
 * arrives, ShowTaskWithIndex reads the shared task index from JBNetworkGlobalInfo. A spy gets a
 * tip, the task text and a countdown started by StartTask, while other teams only see the
 * robber-side text. Update ticks the countdown every frame, and reaching zero resets the timer and
 * sends SpyTaskFail. TaskFinishCheck, TaskSuccess and TaskFailed close the task and hide its text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITaskManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake by the first instance to wake and cleared in OnDestroy.
	/// </summary>
	public static UITaskManager mInstance;

	JBNetworkGlobalInfo networkGlobalInfo;

	/// <summary>
	/// The three lists are loaded in Start and all indexed by networkGlobalInfo.taskIndex, so entry
	/// i of each describes the same task.
	/// </summary>
	List<string> spyTaskList = new List<string>();
	List<string> robberTaskList = new List<string>();
	List<int> taskTimeList = new List<int>();

	public Text taskTimeText;

	int remainTime;
	/// <summary>
	/// Seconds gathered since the last whole-second tick of the countdown.
	/// </summary>
	float taskDeltaTime;

	public Text taskContentText;

	bool startTask;
	int taskTotalTime;
	/// <summary>
	/// True from ShowTaskWithIndex for a spy until a matching TaskFinishCheck or TaskFailed;
	/// TaskFinishCheck does nothing while it is false.
	/// </summary>
	public bool beingPerform;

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

	void Start () {
	
		NotificationObserver.mInstance.AddEventHandler("BroadcastTask", ShowTaskWithIndex);
		//Global task list
		spyTaskList = GameDataKit.GetSpyTaskList();
		robberTaskList = GameDataKit.GetRobberTaskList();
		taskTimeList = GameDataKit.GetTaskTimeList();
		networkGlobalInfo = JBNetworkGlobalInfo.mInstance;

		taskTimeText.text = string.Empty;
		taskTimeText.gameObject.SetActive(false);
	}
	
	void Update () {

		// Fetched again each frame while null, so the reference is filled once the network info
		// instance exists.
		if (networkGlobalInfo == null)
		{
			networkGlobalInfo = JBNetworkGlobalInfo.mInstance;
		}
        
        TaskTimeCountdown();
	}
    
    /// <summary>
    /// Zeroing the accumulator makes the first decrement come a full second after the call.
    /// </summary>
    public void StartTask(int time)
    {
        taskDeltaTime = 0f;
        taskTotalTime = time;
        
        taskTimeText.gameObject.SetActive(true);
        taskTimeText.text = time.ToString();
        taskTimeText.color = Color.white;
        
        startTask = true;
    }

	void TaskTimeCountdown(){
		
		if(startTask)
		{
			taskDeltaTime += Time.deltaTime;
			
			// Only a tick of more than one second counts, and the overshoot is dropped when the
			// accumulator goes back to zero.
			if(taskDeltaTime > 1f)
			{
				taskDeltaTime = 0f;
				taskTotalTime--;
				
				// ResetTask clears startTask before SpyTaskFail is sent, so one countdown sends it
				// only once.
				if(taskTotalTime <= 0)
				{
					//Fail! Expose!
					
					ResetTask();
					JBRPC.mInstance.SpyTaskFail();
				}
				else
				{
					// Warning beeps sound at 30, 20 and 10, then below 10 at every even second (8,
					// 6, 4, 2), when the text also turns red.
					if(taskTotalTime < 31)
					{
						if(taskTotalTime < 10)
						{
							if(taskTotalTime%2 == 0)
								UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.spyWillExposed);
							
							if(taskTimeText.color != Color.red)
								taskTimeText.color = Color.red;
						}
						else
						{
							if(taskTotalTime%10 == 0)
								UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.spyWillExposed);
						}
					}
					
					taskTimeText.text = taskTotalTime.ToString();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Hides and clears the timer, restores white and stops the countdown; beingPerform is left
	/// unchanged.
	/// </summary>
	public void ResetTask()
	{
		taskTimeText.text = string.Empty;

		if(taskTimeText.color != Color.white)
			taskTimeText.color = Color.white;

		taskTimeText.gameObject.SetActive(false);
		
		startTask = false;
	}
	
	
	

	//show stage task
	public void ShowTaskWithIndex(object sender, System.EventArgs e)
	{
		if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy)
		{
			beingPerform = true;

			UIGameManager.mInstance.PopTipNode("Spy Task : \n" + spyTaskList[networkGlobalInfo.taskIndex] + " in " + taskTimeList[networkGlobalInfo.taskIndex].ToString() + " seconds.");

			StartTask( taskTimeList[networkGlobalInfo.taskIndex] );
			
			// The text is only written while hidden, so a repeat broadcast keeps the text already
			// shown.
			if(!taskContentText.gameObject.activeSelf)
			{
				taskContentText.gameObject.SetActive(true);
				taskContentText.text = ToolClass.ColorString("Spy Task : ", "#FF0000") + spyTaskList[networkGlobalInfo.taskIndex] + " in " + taskTimeList[networkGlobalInfo.taskIndex].ToString() + " seconds.";
			}
		}
		else
		{
			// Other teams get the robber-list entry at the same index, with no time limit and no
			// countdown.
			if(!taskContentText.gameObject.activeSelf)
			{
				taskContentText.gameObject.SetActive(true);
				taskContentText.text = ToolClass.ColorString("Spy Task : ", "#FF0000") + robberTaskList[networkGlobalInfo.taskIndex] + ".";
			}
		}
	}

	/// <summary>
	/// Acts only while a task is running and id equals the broadcast index. Defense rises by a
	/// truncated 10%: 25 becomes 25 + (int)2.5 = 27.
	/// </summary>
	public void TaskFinishCheck(int id)
	{
			if(beingPerform)
			{
				if(id == networkGlobalInfo.taskIndex)
				{
					beingPerform = false;
					UIGameManager.mInstance.PopTipNode("Task finished!\n\ndefense + 10%");
					ResetTask();

					//increase defense
					JBRoomLogic.mInstance.localCharacter.playerAttributes.defense += (int)(JBRoomLogic.mInstance.localCharacter.playerAttributes.defense*0.1f);

					JBRPC.mInstance.SpyTaskFinish();
					HideTaskContentText();
				}
			}
	}

	public void TaskSuccess()
	{
		if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team != PunTeams.Team.spy)
		{
			UIMessageManager.mInstance.AddOneLocalSystemMessage("Spy task had been finished!");
		}

		HideTaskContentText();
	}
	
	/// <summary>
	/// Clears beingPerform for every team; only the spy's skin changes, and each team gets its own
	/// tip.
	/// </summary>
	public void TaskFailed()
	{
		beingPerform = false;
		if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy)
		{
			//skin expose
			JBRoomLogic.mInstance.localCharacter.playerAttributes.skin = "Skin_Spy";
			
			UIGameManager.mInstance.PopTipNode("Sorry! The task failed! You are exposed. Robbers will find and kill you!");
		}
		else if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.robber)
		{
			UIGameManager.mInstance.PopTipNode("The spy has been exposed! Find and kill him now!");
		}
		else if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
		{
			UIGameManager.mInstance.PopTipNode("The spy has been exposed! You need protect him!");
		}
                
		HideTaskContentText();

		//hide vote btn
		UIVoteManager.mInstance.HideVoteBtn();
	}

	public void HideTaskContentText()
	{
		if(taskContentText.gameObject.activeSelf)
		{
			taskContentText.gameObject.SetActive(false);
			taskContentText.text = string.Empty;
		}
	}
}
