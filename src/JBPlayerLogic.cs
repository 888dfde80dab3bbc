using UnityEngine;

/// <summary>
/// On the NetworkPlayer prefab: the local character's hunger, healing and launches.
/// </summary>
public class JBPlayerLogic : MonoBehaviour {

	private RENetworkCharacter character;

	#region ----- Unity

	void Awake () {
		character = GetComponent<RENetworkCharacter>();
	}

	#endregion
	#region ----- custom method

	// 0..1, full at hunger 100.
	public float hungerFactor {
		get { return character.playerAttributes.hunger / 100f; }
	}

	public void HungerValueReduce (int delta) {
		character.playerAttributes.hunger = System.Math.Max(0, character.playerAttributes.hunger - delta);
	}

	/// <summary>
	/// Heals up to the base hp of the character's team.
	/// </summary>
	public void HpValueRecover (int delta) {
		int maxHp = JBRoomLogic.mInstance.GetBaseData(character.playerAttributes.team).hp;
		if (character.playerAttributes.hp < maxHp) {
			character.playerAttributes.hp = System.Math.Min(maxHp, character.playerAttributes.hp + delta);
		}
	}

	// A spring's launch: the motor carries the character along v.
	public void AutoMove (Vector3 v) {
		GetComponent<CharacterMotorCS>().SetVelocity(v);
	}

	public void OnHadKillARobber () {
		UIMessageManager.mInstance.AddOneLocalSystemMessage("You killed a robber!");
	}

	#endregion
}
