/*
 * Runs two on-screen message feeds, system and chat, each made of a pending queue, a visible list
 * and a parallel list of ages. Outgoing messages go out through JBRPC. Incoming and local messages
 * enter a pending queue and trigger an immediate refresh, which moves at most one pending message
 * into view. Update ages every visible message each frame, and every 0.4 s it refreshes both
 * feeds: expired messages are dropped, one more pending message is admitted and the Text is
 * rebuilt. The static mInstance gives other code access to the first instance that wakes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMessageManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance in Awake; OnDestroy clears it when any instance is destroyed.
	/// </summary>
	public static UIMessageManager mInstance;
	private const float allMsgUIRefreshCycle = 0.4f;
	private const int  systemMsgMaxNum = 4;
	private const int  chatMsgMaxNum = 6;
	private const float chatMsgLiveTimeCycle = 5f;
	private const float sysMsgLiveTimeCycle = 7f;
	public Text systemMsgText;
	public Text chatMsgText;
	private float deltaTime = 0;
	public GameObject popMsgPrefab;
	public GameObject popParentPlay;
	public GameObject popParentChest;
	public GameObject popParentUseCardNode;
	public GameObject popParentBag;

	private List <string> systemMsgList     = new List<string>();
	private List <string> chatMsgList       = new List<string>();
	/// <summary>
	/// Pending queues are first in, first out; each refresh takes at most one entry, so a burst of
	/// messages appears one per refresh.
	/// </summary>
	private List <string> systemMsgReadyList = new List<string>();
	private List <string> chatMsgReadyList  = new List<string>();	
	/// <summary>
	/// Index i in an age list always belongs to index i in its message list, so every add or remove
	/// touches both lists.
	/// </summary>
	private List <float> systemMsgLiveTimeList= new List<float>();
	private List <float> chatMsgLiveTimeList = new List<float>();

	// Use this for initialization
	void Awake()
	{
		if(mInstance==null)
		{
			mInstance = this;
		}
		
	}
	
	void OnDestroy()
	{
		if(mInstance!=null)
		{
			mInstance = null;
		}
		
	}
	void Start () 
	{
		systemMsgText.text = string.Empty;
		chatMsgText.text   = string.Empty;
	}
	
	// Update is called once per frame
	void Update () 
	{
		RefreshAllMessage();
	}

	private void RefreshAllMessage()
	{
		// With frames of 0.1 s, the feeds refresh on the fifth frame (0.5 > 0.4), and the excess
		// time is discarded when the counter resets.
		deltaTime+=Time.deltaTime;
		for(int i=0;i<systemMsgLiveTimeList.Count;i++)
		{
			float temp = systemMsgLiveTimeList[i];
			systemMsgLiveTimeList[i] = temp + Time.deltaTime;
		}
		for(int i=0;i<chatMsgLiveTimeList.Count;i++)
		{
			float temp = chatMsgLiveTimeList[i];
			chatMsgLiveTimeList[i] = temp + Time.deltaTime;
		}
		if(deltaTime>allMsgUIRefreshCycle)
		{
			deltaTime = 0;
			RefreshSystemMessage();
			RefreshChatMessage();
		}
	}

	private void RefreshSystemMessage()
	{
		for(int i=0;i<systemMsgList.Count;i++)
		{
			// Ages are in seconds; a system message leaves after more than 7 s, a chat message
			// after more than 5 s.
			if(systemMsgLiveTimeList[i]>sysMsgLiveTimeCycle)
			{
				systemMsgList.RemoveAt(i);
				systemMsgLiveTimeList.RemoveAt(i);
				// Restarts the scan after a removal because later items shift down by one; after
				// the loop's i++ the scan resumes at index 0.
				i=-1;
			}
		}


		// An empty string means nothing is pending; the entry points reject empty messages, so
		// none reaches the queue.
		string readyMsg = string.Empty;
		if(systemMsgReadyList.Count>0)
		{
			readyMsg = systemMsgReadyList[0];
			systemMsgReadyList.RemoveAt(0);
		}
		if(readyMsg!=string.Empty)
		{
			systemMsgList.Add(readyMsg);
			systemMsgLiveTimeList.Add(0f);
			// Adding the fifth message removes the oldest one, at index 0, from both lists.
			if(systemMsgList.Count>systemMsgMaxNum)
			{
				systemMsgList.RemoveAt(0);
				systemMsgLiveTimeList.RemoveAt(0);
			}
		}
		// Visible messages are joined oldest first, one per line.
		string result = string.Empty;
		if(systemMsgList.Count>0)
		{
			for(int i=0;i<systemMsgList.Count;i++)
			{
				if(result!=string.Empty)
				{
					result+="\n";
				}
				result+= systemMsgList[i];
			}
			systemMsgText.text = result;

		}
		else
		{
			systemMsgText.text = string.Empty;
		}
	}

	private void RefreshChatMessage()
	{
		for(int i=0;i<chatMsgList.Count;i++)
		{
			if(chatMsgLiveTimeList[i]>chatMsgLiveTimeCycle)
			{
				chatMsgList.RemoveAt(i);
				chatMsgLiveTimeList.RemoveAt(i);
				i=-1;
			}
		}

		string readyMsg = string.Empty;
		if(chatMsgReadyList.Count>0)
		{
			readyMsg = chatMsgReadyList[0];
			chatMsgReadyList.RemoveAt(0);
		}
		if(readyMsg!=string.Empty)//in this message meaning: From^Msg^To
		{
			// With three parts, "Bob^hi^All" becomes "Bob :hi", and "You^hi^All" becomes "You
			// :hi". Any other recipient gives "X to Y :text", coloured #EE00EE through
			// ToolClass.ColorString.
			if(readyMsg.Split("^"[0]).Length == 3)
			{
				string player = readyMsg.Split("^"[0])[0];
				string context= readyMsg.Split("^"[0])[1];
				string to 	  = readyMsg.Split("^"[0])[2];
				
				if(player =="You")
				{
					if(to =="All")
					{
						readyMsg = "You :"+context;
					}
					else
					{
						readyMsg = player + " to "+to+" :"+context;
						readyMsg = ToolClass.ColorString(readyMsg,"#EE00EE");
					}
				}
				else
				{
					if(to =="All")
					{
						readyMsg = player + " :"+context;
					}
					else
					{
						readyMsg = player + " to "+to+" :"+context;
						readyMsg = ToolClass.ColorString(readyMsg,"#EE00EE");
					}
				}
			}
			else if(readyMsg.Split("^"[0]).Length == 2)//in this message meaning: QQ^ReSpawn
			{
				// Messages that split into any other number of parts are shown unchanged.
				readyMsg = readyMsg.Replace("^",":");
			}
			chatMsgList.Add(readyMsg);
			chatMsgLiveTimeList.Add(0f);
			if(chatMsgList.Count>chatMsgMaxNum)
			{
				chatMsgList.RemoveAt(0);
				chatMsgLiveTimeList.RemoveAt(0);
			}
			
		}
		string result = string.Empty;
		if(chatMsgList.Count>0)
		{
			for(int i=0;i<chatMsgList.Count;i++)
			{
				if(result!=string.Empty)
				{
					result+="\n";
				}
				result+= chatMsgList[i];
			}
			chatMsgText.text = result;
		}
		else
		{
			chatMsgText.text = string.Empty;
		}
	}

	
	/// <summary>
	/// Nothing is queued here; the feed only changes if OnAddOneSystemMessage is invoked later.
	/// </summary>
	public void AddOneSystemMessage(string message)
	{
		if(message!=string.Empty)
		{
			JBRPC.mInstance.AddOneSystemMessage(message);
		}
	}
	public void AddOneChatMessage(string message)
	{
		if(message!=string.Empty)
		{
			JBRPC.mInstance.AddOneChatMessage(message);
		}
	}
	/// <summary>
	/// All the remote players will recive AddOneSystemMessage message.
	/// </summary>
	/// <param name="message">Message.</param>
	public void OnAddOneSystemMessage(string message)
	{
		// Refreshes at once, so the message can appear without waiting for the 0.4 s cycle; this
		// refresh also expires old entries.
		if(message!=string.Empty)
		{
			systemMsgReadyList.Add(message);
			RefreshSystemMessage();
		}
	}
	/// <summary>
	/// All the remote players will recive OnAddOneChatMessage message.
	/// </summary>
	/// <param name="message">Message.</param>
	public void OnAddOneChatMessage(string message)
	{
		if(message!=string.Empty)
		{
			chatMsgReadyList.Add(message);
			RefreshChatMessage();
		}
	}

	/// <summary>
	/// Needs at least three ^-separated parts, or the index [2] throws. The local player's own
	/// messages are relabelled as from "You". For a local cop, "Ann^go^Cop" becomes "Spy^go^You"
	/// and is shown coloured as "Spy to You :go". Messages from others with any other recipient are
	/// dropped.
	/// </summary>
	public void TeamChat(string msg)
	{
		//From^Msg^To
		string playerFrom = msg.Split("^"[0])[0];
		string playerMsg  = msg.Split("^"[0])[1];
		string playerTo   = msg.Split("^"[0])[2];

		string processedStr = msg;
		if(playerFrom == JBRoomLogic.mInstance.localCharacter.playerAttributes.name)
		{
			processedStr = "You^"+playerMsg+"^"+playerTo;
			OnAddOneChatMessage(processedStr);
		}
		else
		{
			if(playerTo == "All")
			{
				OnAddOneChatMessage(processedStr);
			}
			else if(playerTo == "Cop")
			{
				if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
				{
					processedStr = "Spy^"+playerMsg+"^You";
					OnAddOneChatMessage(processedStr);
				}
			}
			else if(playerTo == "Spy")
			{
				if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy)
				{
					processedStr = "Cop^"+playerMsg+"^You";
					OnAddOneChatMessage(processedStr);
				}
			}
		}

	}
	
    /// <summary>
    /// Works like OnAddOneSystemMessage but sends nothing over the network.
    /// </summary>
    public void AddOneLocalSystemMessage(string message)
    {
		if(message!=string.Empty)
		{
			systemMsgReadyList.Add(message);
			RefreshSystemMessage();
		}
    }


	public void AddOneLocalChatMessage(string message)
	{
		if(message!=string.Empty)
		{
			chatMsgReadyList.Add(message);
			RefreshChatMessage();
		}
	}

	/// <summary>
	/// The popup is parented to popParent, placed 50 units above its local origin at unit scale,
	/// and its UIPopMsgPrefab component is given the text.
	/// </summary>
	public void PopOneMessage(string content,GameObject popParent)
	{
		GameObject go;
		go = Instantiate(popMsgPrefab,Vector3.zero,Quaternion.identity)as GameObject;
		go.transform.SetParent(popParent.transform);
		go.transform.localPosition = new Vector3(0,50,0);
		go.transform.localScale = Vector3.one;
		go.GetComponent<UIPopMsgPrefab>().PopMsg(content);

	}

}
