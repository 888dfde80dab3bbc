/*
 * Static helpers for UI code: binding EventTrigger callbacks, copying fields into same-named
 * properties by reflection, masking a fixed word list, validating names, formatting mm:ss,
 * building rich-text colors, switching scenes through a loading scene and shortening text.
 * FilterString and CheckIllegalCharacter work as a pair: masked words become "***", which the
 * check then rejects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using Random = System.Random;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ToolClass : MonoBehaviour 
{
	/// <summary>
	/// Adds the trigger event.
	/// </summary>
	/// <param name="obj">挂接的组件.</param>
	/// <param name="eventTriggerType">事件类型.</param>
	/// <param name="actionName">调用函数.</param>
	public static void AddTriggerEvent(GameObject obj, EventTriggerType eventTriggerType, UnityAction<BaseEventData> actionName)
	{
		// Reuses an existing EventTrigger or adds one; each call appends a new entry, so binding
		// the same action twice makes it fire twice.
		EventTrigger trigger = obj.transform.gameObject.GetComponent<EventTrigger>();
		if(trigger == null)
		{
			trigger = obj.transform.gameObject.AddComponent<EventTrigger>();
		}
		if(trigger.triggers == null)
		{
			trigger.triggers = new List<EventTrigger.Entry>();
		}
		// Trigger Event EntryCreate
		EventTrigger.Entry _event = new EventTrigger.Entry();
		_event.eventID = eventTriggerType;
		_event.callback = new EventTrigger.TriggerEvent();
		_event.callback.AddListener(actionName);
		trigger.triggers.Add(_event);
	}
	
	public static void CopyValue(object origin, object target)
	{
		// Public fields of origin are matched to writable public properties of target by exact
		// name; a value whose type does not fit the property makes SetValue throw.
		PropertyInfo[] targetProperties = target.GetType().GetProperties();
		FieldInfo[] originFields = origin.GetType().GetFields();
		for(int i=0;i<originFields.Length;++i)
		{
			for(int j=0;j<targetProperties.Length;++j)
			{
				if(originFields[i].Name == targetProperties[j].Name&&targetProperties[j].CanWrite)
				{
					targetProperties[j].SetValue(target,originFields[i].GetValue(origin),null);
				}
			}
		}
	}
	
	//敏感词替换方法
	private const string dirtyWord = "fuck@dick@cock@prick@ass@pussy@bitch@suck@sex@cuss@abuse@balls@drug@porn@pee@shit@whore@tit@punk@wanker@gay@fag";
	private static string MyReplace(string strSource, string strRe, string strTo)
	{
		string strSource1=strSource.ToLower();
		string strRe1=strRe.ToLower();
		// Matching is done on lowered copies, so it ignores case, but the cut is made on the
		// original string: "BadAss" with "ass" gives "Bad***", and the remainder is searched again
		// recursively.
		int searchPos=strSource1.IndexOf(strRe1);
		if(searchPos!=-1)
		{		
			//分模块创建循环
			strSource=strSource.Substring(0,searchPos)+strTo+MyReplace(strSource.Substring(searchPos+strRe.Length),strRe,strTo);
		}
		return strSource;
	}
	
	//字符串敏感词过滤器及***，因z无效，数组用2个字母的组合
	public static string FilterString(string orStr)
	{
		// Words are applied one after another to the running result and any substring hit counts,
		// so "class" becomes "cl***".
		string[] mgzList = dirtyWord.Split('@');
		
		string strTmp = orStr;
		for(int i = 0; i < mgzList.Length; i++)
		{
			strTmp = MyReplace(strTmp, mgzList[i], "***");
		}
		return strTmp;
	}
	
	//2156 --> 35:56
	public static string ParseTimeSeconds(int t)
	{
		string s = string.Empty;
	
		// The % 3600 drops whole hours: 3725 seconds gives 125, so m = 2 and ss = 5, shown as
		// "02:05".
		int m = Convert.ToInt16(t % 3600 / 60);
		int ss = Convert.ToInt16(t % 3600 % 60);
		
		if (m < 10)
			s = s + "0" + m.ToString();
		else
			s = s + m.ToString();
		
		if (ss < 10)
			s = s + ":0" + ss.ToString();
		else
			s = s + ":" + ss.ToString();		
		return s;
	}

	public static bool CheckIllegalCharacter(string inputString)
	{
		bool isOk = true;
		// Any word masked by FilterString leaves "***" and fails here; a leading space or an empty
		// string fails too, and a null input throws on Contains.
		if(inputString.Contains ("***"))
		{
			isOk = false;
		}
		else if(inputString.StartsWith (" ")) 
		{
			isOk = false;
		}
		else if(inputString == string.Empty)
		{
			isOk = false;
		}
		return isOk;
	}
	
	#region GameTool
	//给字符串加颜色 UGUI  
	public static string ColorString(string content, string colorCode)
	{
		// ("Hi", "#ff0000") gives "<color=#ff0000>Hi</color>", which shows in color only where
		// rich text is enabled.
		return "<color=" + colorCode + ">" + content + "</color>";
	}
	
	public static Color ColorWithRgb(int r, int g,int b)
	{
		// Converts 0–255 channels to the 0–1 range with alpha 1, e.g. (255, 128, 0) gives (1,
		// about 0.502, 0).
		return new Color(r/255.0f , g/255.0f, b/255.0f);
	}
	#endregion GameTool
	
	//switch scene,afind the scene should to go.
	public static void LoadLevel(string toScene)
	{
		// The destination is stored through UserdataController first; the scene actually loaded is
		// always UILoadingScene.
		UserdataController.SetSceneNameToGo(toScene);
		Application.LoadLevel("UILoadingScene");
	}
	
	#region public Method
	//语言包专用
	public static string StringLengthLimited(string content, int maxLength)
	{
		string countString = string.Empty;
		// Null or empty content returns an empty string.
		if(content != string.Empty && content != null)
		{
			if(content.Length > maxLength)
			{
				// Keeps maxLength - 3 characters and appends "...", so the result is exactly
				// maxLength long: length 10 with maxLength 8 keeps 5 characters; a maxLength below
				// 3 makes Remove throw.
				countString = content.Remove(maxLength-3, content.Length - (maxLength -3)) + "...";
			}
			else
			{
				countString = content;
			}
		}
		
		return countString;
	}
	#endregion public Method
}
