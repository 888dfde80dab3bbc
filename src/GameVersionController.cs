public static class GameVersionController {

	public static string gameVersion = "1.0";

	// FirstPlay stays set: the main menu's new-player pack clears it.
	public static void InitFirstPlayUserData()
	{
		if (UserdataController.GetFirstPlayCurVersion())
		{
			// draws and saves the starting skin
			UserdataController.GetCurSkinName();
			UserdataController.SetFirstPlayCurVersion(false);
		}
	}
}
