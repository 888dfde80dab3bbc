/*
 * Exposes six game events and registers each under its own name in an event table, giving out one
 * shared instance through a lazily created static accessor.
 */
using System;

public class NotificationCenter : INotificationCenter {
    /// <summary>
    /// The singleton.
    /// </summary>
    static INotificationCenter singleton;
    public event EventHandler AttackStartEvent;
    public event EventHandler BeDamaged;
    public event EventHandler Respawn;
    public event EventHandler AllocatePlayerRole;
    public event EventHandler BroadcastTask;
    public event EventHandler BossBeDamaged;

    private NotificationCenter () {
		// Each key repeats its event's name, so lookups by string find the matching entry.
		eventTable ["AttackStartEvent"] = AttackStartEvent;
		eventTable ["BeDamaged"] = BeDamaged;
		eventTable ["Respawn"] = Respawn;
        eventTable["AllocatePlayerRole"] = AllocatePlayerRole;
        eventTable["BroadcastTask"] = BroadcastTask;
        eventTable["BossBeDamaged"] = BossBeDamaged;
    }

    /// <summary>
    /// The first call builds the instance and later calls return that same object; the private
    /// constructor leaves this as the only way to get one.
    /// </summary>
    public static INotificationCenter GetInstance() {
        if (singleton == null)
        {
            singleton = new NotificationCenter ();
        }
        return singleton;
    }
}
