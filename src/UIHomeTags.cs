/*
 * Holds string constants grouped in nested structs by home-screen area: settings, shop,
 * sub-canvases and warehouse. Every value follows a "Kind(Name)" pattern. Being const, each value
 * is copied into every use at compile time.
 */
using UnityEngine;

/// <summary>
/// The class has no instance members, so values are reached through type names only, e.g.
/// UIHomeTags.ShopCanvasTags.skinNode.
/// </summary>
public class UIHomeTags : MonoBehaviour {
	public struct SettingCanvasTags
	{
		public const string toggleOn = "Toggle(On)";
		public const string toggleOff = "Toggle(Off)";
	}

	/// <summary>
	/// Three shop nodes, each with a toggle of the same Name part.
	/// </summary>
	public struct ShopCanvasTags
	{
		public const string skinNode = "Node(Skin)";
		public const string gearNode = "Node(Gear)";
		public const string bagNode  = "Node(Bag)";

		public const string skinToggle = "Toggle(Skin)";
		public const string gearToggle = "Toggle(Gear)";
		public const string bagToggle  = "Toggle(Bag)";
	}

	public struct SubCanvasTags
	{
		public const string firstCanvas    = "Canvas(First)";
		public const string mainMenuCanvas = "Canvas(MainMenu)";
		public const string shopCanvas     = "Canvas(Shop)";
		public const string mysteryCanvas  = "Canvas(Mystery)";
		public const string wareHouseCanvas= "Canvas(WareHouse)";
		public const string settingCanvas  = "Canvas(Setting)";
        public const string eulaCanvas     = "Canvas(Eula)";
        public const string moreGameCanvas = "Canvas(MoreGame)";
	    public const string homeBGCanvas    = "Canvas(HomeBG)";
    }

	/// <summary>
	/// Three groups: four panel names, three mode toggles, and four category toggles that pair
	/// one-to-one with the panels by Name part.
	/// </summary>
	public struct WareHouseCanvasTags
	{
		public const string weaponPlane = "Panel(Weapon)";
		public const string armorPlane=   "Panel(Armor)";
		public const string capePlane =   "Panel(Cape)";
		public const string petPlane  =   "Panel(Pet)"   ;

		public const string equipToggle  =  "Toggle(Equip)";
		public const string goodsToggle  =  "Toggle(Goods)";
        public const string synthesizeToggle = "Toggle(Synthesize)";

		public const string weaponToggle=    "Toggle(Weapon)";
		public const string armorToggle =    "Toggle(Armor)";
		public const string capeToggle  =    "Toggle(Cape)" ;
		public const string petToggle   =    "Toggle(Pet)"  ;
	}
}
