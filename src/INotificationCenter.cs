/*
 * Maps event names to multicast EventHandler delegates. AddEventHandler chains handlers under a
 * name, RemoveEventHandler unchains them, and PostNotification invokes whatever chain is stored,
 * passing a null sender and EventArgs.Empty when the caller gives none.
 */
using System.Collections.Generic;
using UnityEngine;
/*
 * received event, call method
*/
public abstract class INotificationCenter {
    protected Dictionary<string, System.EventHandler> eventTable;
    
    protected INotificationCenter() {
        this.eventTable = new Dictionary<string, System.EventHandler>();
    }
	//提交空参数事件，发送事件执行拥有关键字name事件处理方法
    public void PostNotification(string name) {
        this.PostNotification (name, null, System.EventArgs.Empty);
    }
	
	//提交事件，发送事件执行拥有关键字name事件处理方法
    public void PostNotification(string name, object sender) {
        this.PostNotification (name, sender, System.EventArgs.Empty);
    }
	
	//提交事件，发送事件执行拥有关键字name事件处理方法
    public void PostNotification(string name, object sender, System.EventArgs e) {
        System.EventHandler handler;
        // Posting an unknown name does nothing, and the null check skips names whose handlers have
        // all been removed.
        if(this.eventTable.TryGetValue(name, out handler) && handler != null){
            handler(sender,e);
		}
    }
	
	//绑定
    public void AddEventHandler(string name, System.EventHandler handler) {
       System.EventHandler current;
       this.eventTable.TryGetValue(name, out current);
       // When the name is absent, current stays null and null + handler is just handler; adding
       // the same handler twice makes it run twice per post.
       this.eventTable[name] = current + handler;       
    }
	
	//移除事件
    public void RemoveEventHandler(string name, System.EventHandler handler) {
        // Removes the most recently added matching occurrence; a name never added throws
        // KeyNotFoundException, and removing the last handler stores null rather than deleting the
        // key.
        this.eventTable[name] = this.eventTable[name] - handler;
    }
}
