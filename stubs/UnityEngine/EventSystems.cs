// Stands in for the engine's UnityEngine.EventSystems (not rebuilt): EventTrigger entries that the host
// fires with Execute.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems;

public class UIBehaviour : MonoBehaviour { }

public class BaseEventData { }

public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

public class EventTrigger : MonoBehaviour
{
	public class TriggerEvent : UnityEvent<BaseEventData> { }
	public class Entry
	{
		public EventTriggerType eventID = EventTriggerType.PointerClick;
		public TriggerEvent callback = new TriggerEvent();
	}

	public List<Entry> triggers = new List<Entry>();

	public void Execute(EventTriggerType id, BaseEventData eventData = null)
	{
		foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(eventData ?? new BaseEventData());
	}
}
