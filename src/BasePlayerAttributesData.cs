/// <summary>
/// A player's base values for one team: damage, defense, hp, hunger, speed, distance.
/// </summary>
public class BasePlayerAttributesData {
	public PunTeams.Team team;
	public int damage;
	public int defense;
	public int hp;
	public int hunger;
	public int speed;
	public float distance;
}
