/*
 * Records each handler a component registers through it with the shared notification center, and
 * removes every recorded handler from that center when destroyed, so listeners do not outlive the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 只管理自己挂接的component，但删除该component和gameobject自己时，需要删除对应中心的监听者
/// 在界面最后依托的gameobject销毁时，一定要销毁这个脚本
/// </summary>
public class NotificationObserver : MonoBehaviour {
	public static NotificationObserver mInstance;
	
	INotificationCenter center;
	/// <summary>
	/// Per event name, the combined delegate of everything this observer added to center.
	/// </summary>
	Dictionary<string, EventHandler> handlers;
	
	void Awake()
	{
		if(mInstance == null)
		{
			// Only the first instance is stored, and only its OnDestroy clears the field.
			mInstance = this;
		}
		handlers = new Dictionary<string, EventHandler>();
		// Fetched in Awake, so AddEventHandler relies on this component having woken first.
		center = NotificationCenter.GetInstance ();
	}
	
	/// <summary>
	/// Each entry's invocation list is removed one delegate at a time, so a handler added twice is
	/// also removed twice.
	/// </summary>
	void OnDestroy()
	{
		//注销当脚本监听的事件，更新时删除，为了自动注销需要记录已经重复注册处理事件
		
		foreach(KeyValuePair<string, EventHandler> kvp in handlers)
		{	
			//要求响应时刻，如果销毁onDestroy里注销所有处理事件
			foreach(Delegate handler in kvp.Value.GetInvocationList())
				center.RemoveEventHandler(kvp.Key, (EventHandler)handler);
		}
		
		if(mInstance == this)
		{
			mInstance = null;
		}
	}
	
//#####################   事件绑定  #############################
	public void AddEventHandler(string name, EventHandler handler)
	{	
		//注册当脚本监听的事件
		center.AddEventHandler (name, handler);
		
		//记录脚本对象刚监听的事件
		if(!handlers.ContainsKey(name))
		{
			handlers.Add(name, handler);
		}
		else
		{
			handlers[name] += handler;
		}
	}
}
