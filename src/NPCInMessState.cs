/// <summary>
/// Three dialog states of an NPC; Idle is zero and the default.
/// </summary>
public enum NPCInMessState {
	Idle,
	Talking,
	Talked
}
