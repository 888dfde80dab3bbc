/// <summary>
/// Rooms a cop-control trigger stands for; the room scene builds one trigger per value.
/// </summary>
public enum CopControllerRoom {
	CopToPassage,
	CopToOffice,
	CopToPlayGround,
	CopToJailHall,
	CopToShip
}
