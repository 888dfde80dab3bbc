// Stands in for the engine's UnityEngine.EventSystems (not rebuilt): EventTrigger only holds its entries.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems;

public class UIBehaviour : MonoBehaviour { }

public class BaseEventData { }

public enum EventTriggerType { }

public class EventTrigger : MonoBehaviour
{
	public class TriggerEvent : UnityEvent<BaseEventData> { }
	public class Entry
	{
		public EventTriggerType eventID;
		public TriggerEvent callback;
	}

	public List<Entry> triggers;
}
