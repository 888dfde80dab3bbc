/*
 * Drives the chat panel: opening it shows audience toggles that depend on the local player's team,
 * and the chosen toggle sets an audience string that is appended to every outgoing message. The
 * send button and the quick-phrase buttons both build "name^filtered text^audience" and pass it to
 * UIMessageManager. A shared flag locks sending after any send, and Update releases it two seconds
 * later. Four quick phrases are loaded from UserdataController in Start. Each phrase is edited by
 * a toggle that swaps its label for an input field and saves the text back when the toggle turns
 * off. The phrase panel slides with a DOTween move and is hidden only after the slide-out
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 聊天管理界面
/// </summary>
public class UIChatManager : MonoBehaviour
{
    /// <summary>
    /// 实例
    /// </summary>
    public static UIChatManager mInstance;

    /// <summary>
    /// 聊天界面
    /// </summary>
    public GameObject chatNode;
    
    /// <summary>
    /// 组队聊天界面
    /// </summary>
    public GameObject chatTeamNode;

    /// <summary>
    /// 聊天对象标签
    /// </summary>
    public GameObject spyToggle;
    public GameObject copToggle;
    public GameObject allToggle;

	/// <summary>
	/// 发送按钮
	/// </summary>
	public Button sendBtn;

	/// <summary>
	/// 用于让发送按钮冷却 
	/// </summary>
	private float delataTime;
	
	/// <summary>
	/// 发送按钮是否可用
	/// </summary>
	private bool isSendBtnEnabled = true;

	/// <summary>
	/// 按钮的冷却时间
	/// </summary>
	private float delataTimeCycle = 2f;
    
    /// <summary>
    /// 快捷短语
    /// </summary>
    public GameObject phraseNode;

    /// <summary>
    /// 短语按钮
    /// </summary>
    public GameObject[] phraseBtnObj;
    /// <summary>
    /// These parallel arrays share one index per phrase slot, and every loop here runs from 0 to 3,
    /// so each array needs at least four entries.
    /// </summary>
    public GameObject[] phraseInputObj;
    public Text[] phraseText;
    public Toggle[] editToggle;

    /// <summary>
    /// 当前聊天对象字符串
    /// </summary>
    private string curChatObjectsStr = "All";

    #region MonoBehavior

	void Awake () 
    {
        // Only the first instance registers, so a second manager leaves mInstance pointing at the
        // first.
        if (mInstance == null) mInstance = this;
	}
	
    void OnDestroy()
    {
        // This clears the static reference even when the destroyed object is not the registered
        // instance.
        if (mInstance != null)
            mInstance = null;
    }

    void Start()
    {
        InitPhraseText();
    }

	void Update () 
    {
		// The timer advances only while sending is locked and is zeroed on unlock, so each lock
		// waits a full cycle: with the 2f cycle, sending unlocks on the first frame where the
		// accumulated time passes 2 seconds.
		if (isSendBtnEnabled == false)
        {
            delataTime += Time.deltaTime;
            if (delataTime > delataTimeCycle)
			{
				delataTime = 0;
				isSendBtnEnabled = true;
				sendBtn.interactable = true;
            }
        }
	}

    #endregion
    #region sendChatBtn
    
    /// <summary>
    /// 发送按钮点击
    /// </summary>
    /// <param name="input"></param>
	public void SendBtnPressed (InputField input) 
    {
		string strValue = input.text;
		// Empty text sends nothing and starts no cooldown. This path does not check
		// isSendBtnEnabled and relies on sendBtn being non-interactable during the cooldown.
		if (strValue != string.Empty)
		{
            sendBtn.interactable = false;
			isSendBtnEnabled = false;
			
            string name = JBRoomLogic.mInstance.localCharacter.playerAttributes.name;
			// For example, player "Tom" typing "hi" with audience "All" yields "Tom^hi^All", if
			// FilterString leaves "hi" unchanged.
			string msg = name + "^" + ToolClass.FilterString(strValue) + "^" + curChatObjectsStr;

			UIMessageManager.mInstance.AddOneChatMessage(msg);
		}
	}

    /// <summary>
    /// 聊天对象按钮点击
    /// </summary>
    /// <param name="toggle"></param>
    public void TeamToggleValueChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            // A toggle named "Toggle_Spy" gives "Spy". The name needs an underscore, or the index
            // 1 lookup throws. Only the toggle turning on updates the audience.
            curChatObjectsStr = toggle.name.Split('_')[1];
        }
    }

    public void OpenChatNode()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

        chatNode.SetActive(true);
     
        // A cop sees the All and Spy toggles, a spy sees All and Cop, and any other team sees
        // none. curChatObjectsStr is not reset here, so the earlier choice stays in effect.
        if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
        {
            chatNode.SetActive(true);

            allToggle.SetActive(true);
            copToggle.SetActive(false);
            spyToggle.SetActive(true);
        }
        else if (JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy)
        {
            chatNode.SetActive(true);

            allToggle.SetActive(true);
            copToggle.SetActive(true);
            spyToggle.SetActive(false);
        }
        else
        {
            chatNode.SetActive(true);

            copToggle.SetActive(false);
            spyToggle.SetActive(false);
            allToggle.SetActive(false);
        }
    }
    public void CloseChatNode()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);

        chatNode.SetActive(false);
    }
    #endregion

    #region 快捷短语
    void InitPhraseText()
    {
        for (int i = 0; i < 4; ++i)
        {
            phraseText[i].text = UserdataController.GetQuickPhrase(i);
        }
    }

    /// <summary>
    /// 编辑按钮点击
    /// </summary>
    /// <param name="toggle"></param>
    public void EditToggleValueChanged(Toggle toggle)
    {
        // The slot index comes from the toggle name: "Edit_2" gives 2.
        int index = int.Parse(toggle.name.Split('_')[1]);

        //切换到输入框
        if (toggle.isOn)
        {
            phraseBtnObj[index].SetActive(false);
            phraseInputObj[index].SetActive(true);

            //缓存当前文字
            phraseInputObj[index].GetComponent<InputField>().text = phraseText[index].text;

            //关闭其它的
            for (int i = 0; i < 4; ++i)
            {
                if (i != index)
                {
                    if (phraseInputObj[i].activeSelf)
                    {
                        phraseInputObj[i].SetActive(false);
                    }
                    if (!phraseBtnObj[i].activeSelf)
                    {
                        phraseBtnObj[i].SetActive(true);
                    }

                    // If that toggle was on, Unity raises its onValueChanged. When this method is
                    // its listener, that runs the else branch for that index and saves its phrase.
                    editToggle[i].isOn = false;
                }
            }
        }
        //切换到文本框
        else
        {
            phraseBtnObj[index].SetActive(true);
            phraseInputObj[index].SetActive(false);

            //替换文字并且缓存到本地
            phraseText[index].text = phraseInputObj[index].GetComponent<InputField>().text;
            // Each phrase is saved under its slot index, the same index InitPhraseText reads back.
            UserdataController.SetQuickPhrase(phraseText[index].text, index);
        }
    }

    /// <summary>
    /// 发送短语按钮点击
    /// </summary>
    /// <param name="btn"></param>
    public void PhraseBtnPressed(Button btn)
    {
        int index = int.Parse(btn.name.Split('_')[1]);

        string strValue = phraseText[index].text;

        // Phrase buttons stay clickable during the cooldown, so this path checks the flag itself.
        if (strValue != string.Empty && isSendBtnEnabled)
        {
            isSendBtnEnabled = false;

            sendBtn.interactable = false;

            string name = JBRoomLogic.mInstance.localCharacter.playerAttributes.name;
            string msg = name + "^" + ToolClass.FilterString(strValue) + "^" + curChatObjectsStr;

            UIMessageManager.mInstance.AddOneChatMessage(msg);
        }
     
        //切换到其它文本，编辑按钮就自动关闭
        for (int i = 0; i < 4; ++i)
        {
            if (i != index)
            {
                if (phraseInputObj[i].activeSelf)
                {
                    phraseInputObj[i].SetActive(false);
                }
                if (!phraseBtnObj[i].activeSelf)
                {
                    phraseBtnObj[i].SetActive(true);
                }

                editToggle[i].isOn = false;
            }
        }
    }

    /// <summary>
    /// 开启/关闭短语界面按钮点击
    /// </summary>
    /// <param name="toggle"></param>
    public void OpenPhraseNodeToggleValueChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            phraseNode.SetActive(true);
            // The team panel slides to local y 0 over 0.2 seconds. Closing slides it to y 270.
            chatTeamNode.transform.DOLocalMoveY(0, 0.2f);
        }
        else
        {
            // Hiding is deferred to OnComplete so the phrase panel stays visible while the
            // slide-out plays.
            chatTeamNode.transform.DOLocalMoveY(270, 0.2f).OnComplete(() =>
            {
                HidePhraseNode();
            });
        }  
    }

    void HidePhraseNode()
    {
        phraseNode.SetActive(false);
    }
    #endregion
}
