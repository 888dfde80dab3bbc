/*
 * Static accessors over ObscuredPrefs that persist the player's progress and settings: first-run
 * and rating flags, coins, skins, equipped gear, item, handbook and warehouse counts, lobby
 * defaults, audio and view options, and quick phrases. Each accessor builds a string key and
 * supplies a default that is returned when nothing is stored. Most booleans are stored as 1 or 0
 * ints. Several keys append GameVersionController.gameVersion, so those values start fresh for
 * each game version. Bag and shop counts share one "_ItemNum" key.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class UserdataController : MonoBehaviour {

    #region ----- game first play

    public static bool GetFirstPlay()
    {
        // With nothing stored, the default 1 makes this report true until SetFirstPlay(false)
        // writes 0.
        return (ObscuredPrefs.GetInt("FirstPlayAllVersion", 1) == 1) ? true : false;
    }
    public static void SetFirstPlay(bool isFirst)
    {
        ObscuredPrefs.SetInt("FirstPlayAllVersion", (isFirst) ? 1 : 0);
    }
    public static bool GetFirstPlayCurVersion()
    {
        // The key carries the current version string, so every new version starts out as a first
        // play.
        return (ObscuredPrefs.GetInt("FirstPlay_" + GameVersionController.gameVersion, 1) == 1) ? true : false;
    }
    public static void SetFirstPlayCurVersion(bool isFirst)
    {
        ObscuredPrefs.SetInt("FirstPlay_" + GameVersionController.gameVersion, (isFirst) ? 1 : 0);
    }
    
    
    #endregion
    #region ----- tips
    
    public static bool GetNeedRateCurVersionTip()
    {
        // Defaults to needing the tip for each version until it is set to false.
        return (ObscuredPrefs.GetInt("NeedRateCurVersionTip_" + GameVersionController.gameVersion, 1) == 1) ? true : false;
    }
    public static void SetNeedRateCurVersionTip(bool isNeed)
    {
        ObscuredPrefs.SetInt("NeedRateCurVersionTip_" + 
            GameVersionController.gameVersion, (isNeed) ? 1 : 0);
    }
    public static void SetEnterHomeTimesCurVersion(int num)
    {
        ObscuredPrefs.SetInt("EnterHomeTimesCurVersion_" + GameVersionController.gameVersion, (num));
    }
    public static int GetEnterHomeTimesCurVersion()
    {
        // No increment method exists here; counting means reading, adding and writing back with
        // SetEnterHomeTimesCurVersion.
        return ObscuredPrefs.GetInt("EnterHomeTimesCurVersion_" + GameVersionController.gameVersion, 0);
    }
    public static bool GetLatestVersionTag()
    {
        // Defaults to false. SetLatestVersionTag only writes 1, so once set for a version this
        // class never clears it.
        return (ObscuredPrefs.GetInt("LatestVersionTag_" + GameVersionController.gameVersion, 0) == 1) ? true : false;
    }
    public static void SetLatestVersionTag()
    {
        ObscuredPrefs.SetInt("LatestVersionTag_" + GameVersionController.gameVersion, 1);
    }

    #endregion
    #region ----- username

    public static void SetUsername(string name)
    {
        ObscuredPrefs.SetString("Username", name);
    }
    public static string GetUsername()
    {
        // Returns the literal "empty" when no name was saved.
        return ObscuredPrefs.GetString("Username", "empty");
    }
    
    #endregion
    
    #region ----- coin
    
    public static void SetCoin(int num)
    {
        // Negative amounts are ignored, so SetCoin never stores a value below zero.
        if (num >= 0)
        {
            ObscuredPrefs.SetInt("Coin", num);
        }
    }
    public static int GetCoin()
    {
        return ObscuredPrefs.GetInt("Coin", 0);
    }
    public static void AddCoin(int num)
    {
        // Negative additions are ignored; lowering the balance goes through SubCoin or SetCoin.
        if (num >= 0)
        {
            ObscuredPrefs.SetInt("Coin", GetCoin() + num);
        }
    }
    public static void SubCoin(int num)
    {
        if (num >= 0)
        {
            // Spending more than the balance clamps to zero: 30 coins minus 50 stores 0. A
            // negative num is ignored entirely.
            if (num <= GetCoin())
            {
                ObscuredPrefs.SetInt("Coin", GetCoin() - num);
            }
            else
            {
                ObscuredPrefs.SetInt("Coin", 0);
            }
        }
    }

    #endregion
    #region ----- skin
    
    public static void SetCurSkinName(string name)
    {
        ObscuredPrefs.SetString("CurUsingSkinName", name);
    }
    public static string GetCurSkinName()
    {
        string tempstr = ObscuredPrefs.GetString("CurUsingSkinName", string.Empty);
        // An unset skin is picked at random and saved. Range(1, 1000) yields 1 to 999, so 500 of
        // the 999 values pick Skin_2. Every later call returns the stored pick.
        if (tempstr == string.Empty)
        {
            tempstr = (UnityEngine.Random.Range(1, 1000) <= 500) ? "Skin_2" : "Skin_1";
            SetCurSkinName(tempstr);
        }
        return tempstr;
    }
    
    // skin lib
    public static void SetHandbookEnabled(string key, bool isEnabled)
    {
        ObscuredPrefs.SetInt(key + "_HandbookIsEnabled", (isEnabled) ? 1 : 0);
    }
    public static bool GetHandbookEnabled(string key)
    {
        // Only a stored 1 counts as enabled; a missing key reads as disabled.
        return ObscuredPrefs.GetInt(key + "_HandbookIsEnabled", 0).Equals(1);
    }
    public static void SetHandbookNum(string key, int num)
    {
        ObscuredPrefs.SetInt(key + "_HandbookNum" , (num));
    }
    public static int GetHandbookNum(string key)
    {
        return ObscuredPrefs.GetInt(key + "_HandbookNum", 0);
    }
    public static void AddHandbookNum(string key, int num)
    {
        // Unlike the item counters, handbook add and subtract accept any sign and apply no floor,
        // so the stored count follows the arithmetic exactly.
        ObscuredPrefs.SetInt(key + "_HandbookNum", (num + GetHandbookNum(key)));
    }
    public static void SubHandbookNum(string key, int num)
    {
        ObscuredPrefs.SetInt(key + "_HandbookNum", (GetHandbookNum(key) - num));
    }

    #endregion
    #region ----- weapons and armors

    // weapons
    public static void SetCurWeaponTag(string tag)
    {
        ObscuredPrefs.SetString("CurUsingWeaponTag", tag);
    }
    public static string GetCurWeaponTag()
    {
        // An empty string means no weapon tag is stored.
        return ObscuredPrefs.GetString("CurUsingWeaponTag", string.Empty);
    }
    // gloves
    public static bool GetHasEquipGloves()
    {
        // Defaults to no gloves equipped.
        return (ObscuredPrefs.GetInt("HasEquipGloves", 0) == 1) ? true : false;
    }
    public static void SetHasEquipGloves(bool hasEquip)
    {
        ObscuredPrefs.SetInt("HasEquipGloves", (hasEquip) ? 1 : 0);
    }
    // armors
    public static void SetCurArmorTag(string tag)
    {
        ObscuredPrefs.SetString("CurEquipArmorTag", tag);
    }
    public static string GetCurArmorTag()
    {
        // Empty when no armor tag has been saved.
        return ObscuredPrefs.GetString("CurEquipArmorTag", string.Empty);
    }

    #endregion
    #region ----- items and goods

    /// <summary>
    /// The key prefix is spelled "ItemEnableStaus_", and readers and writers must use the same
    /// spelling to find stored flags.
    /// </summary>
    public static void SetItemEnableStaus(string tag, bool isEnable)
    {
        ObscuredPrefs.SetInt("ItemEnableStaus_" + tag, (isEnable) ? 1 : 0);
    }
    public static bool GetItemEnableStaus(string tag)
    {
        return (ObscuredPrefs.GetInt("ItemEnableStaus_" + tag, 0) == 1) ? true : false;
    }
    
    public static void SetItemNum(string tag, int num)
    {
        // Shared storage for bag and shop counts: the wrappers below all resolve to tag +
        // "_ItemNum".
        ObscuredPrefs.SetInt(tag + "_ItemNum", num);
    }
    public static int GetItemNum(string tag)
    {
        return ObscuredPrefs.GetInt(tag + "_ItemNum", 0);
    }
    public static void AddItemNum(string itemTag, int num)
    {
        // A negative num is ignored, so AddItemNum never lowers a count.
        if (num >= 0)
        {
            SetItemNum(itemTag, GetItemNum(itemTag) + num);
        }
    }
    public static void SubItemNum(string itemTag, int num)
    {
        if (num >= 0)
        {
            // Removing more than is held clamps to zero: 2 held minus 5 stores 0. A negative num
            // is ignored.
            if (num <= GetItemNum(itemTag))
            {
                SetItemNum(itemTag, GetItemNum(itemTag) - num);
            }
            else
            {
                SetItemNum(itemTag, 0);
            }
        }
    }
    // bag items
    public static void SetBagItemNum(string tag, int num)
    {
        // Same key as SetItemNum, so a bag count is also the shop count for that tag.
        SetItemNum(tag, num);
    }
    public static int GetBagItemNum(string tag)
    {
        return GetItemNum(tag);
    }
    public static void AddBagItemNum(string tag, int num)
    {
        AddItemNum(tag, num);
    }
    public static void SubBagItemNum(string tag, int num)
    {
        SubItemNum(tag, num);
    }

    // warehouse items
    public static void SetWarehouseItemNum(string key, int num)
    {
        // Warehouse counts live under their own "_WarehouseNum" key, separate from bag counts.
        ObscuredPrefs.SetInt(key + "_WarehouseNum" , (num));
    }
    public static void AddWarehouseItemNum(string key, int num)
    {
        ObscuredPrefs.SetInt(key + "_WarehouseNum", (GetWarehouseItemNum(key) + num));
    }
    public static void SubWarehouseItemNum(string key, int num)
    {
        // No floor is applied here, unlike SubItemNum.
        ObscuredPrefs.SetInt(key + "_WarehouseNum", (GetWarehouseItemNum(key) - num));
    }
    public static int GetWarehouseItemNum(string key)
    {
        return ObscuredPrefs.GetInt(key + "_WarehouseNum", 0);
    }

    // shop items
    public static int GetShopItemNum(string tag)
    {
        // Returns the same stored value as GetBagItemNum.
        return UserdataController.GetItemNum(tag);
    }
    public static void SetShopItemNum(string tag, int num)
    {
        UserdataController.SetItemNum(tag, num);
    }
    public static void AddShopItemNum(string tag, int num)
    {
        UserdataController.AddItemNum(tag, num);
    }
    public static void SubShopItemNum(string tag, int num)
    {
        UserdataController.SubItemNum(tag, num);
    }
    public static void EnableShopItem(string key)
    {
        // Enabling is one-way; no method in this class writes 0 to this key.
        ObscuredPrefs.SetInt(key + "_ShopItemEnabled" , 1);
    }
    public static bool GetShopItemEnableStaus(string key)
    {
        return ObscuredPrefs.GetInt(key + "_ShopItemEnabled", 0).Equals(1);
    }
    
    #endregion
    #region ----- user good got from battle
    
    public static void SetUserALLSkin(string key)
    {
        // Appends the key plus a ';' separator to the current list. Starting from the default
        // "Skin_1;Skin_2;", adding Skin_3 stores "Skin_1;Skin_2;Skin_3;". Repeated keys are not
        // filtered.
        string tempstr = GetUserAllSkin() + key + ";";
        ObscuredPrefs.SetString("AllSkin", tempstr);
    }
    public static string GetUserAllSkin()
    {
        return ObscuredPrefs.GetString("AllSkin", "Skin_1;Skin_2;");
    }
    
    public static bool GetRuneWeaponMasterEnabled()
    {
        return ObscuredPrefs.GetInt("RuneWeaponMasterEnabled", 0).Equals(1);
    }
    public static void SetRuneWeaponMasterEnabled()
    {
        // These rune flags are only ever written as 1 here, never cleared.
        ObscuredPrefs.SetInt("RuneWeaponMasterEnabled" , 1);
    }
    public static bool GetRuneArmorMasterEnabled()
    {
        return ObscuredPrefs.GetInt("RuneArmorMasterEnabled", 0).Equals(1);
    }
    public static void SetRuneArmorMasterEnabled()
    {
        ObscuredPrefs.SetInt("RuneArmorMasterEnabled" , 1);
    }
    
    
    #endregion
    #region ----- room setting
    
    public static void SetDefaultServer(int sever)
    {
        ObscuredPrefs.SetInt("Lobby_DefaultSever", sever);
    }
    public static JBServerRegion GetDefaultServer()
    {
        // The stored int is cast straight to JBServerRegion. With nothing stored, the default 255
        // is cast whether or not it matches a declared member.
        return ((JBServerRegion)(ObscuredPrefs.GetInt("Lobby_DefaultSever", 255)));
    }
    public static void SetRoomPlayerNum(int playerNum)
    {
        ObscuredPrefs.SetInt("Lobby_RoomPlayerNum", playerNum);
    }
    public static int GetRoomPlayerNum()
    {
        return ObscuredPrefs.GetInt("Lobby_RoomPlayerNum", 10);
    }
    public static void SetDefaultRoomTime(int time)
    {
        ObscuredPrefs.SetInt("Lobby_DefaultRoomTime", time);
    }
    public static int GetDefaultRoomTime()
    {
        return ObscuredPrefs.GetInt("Lobby_DefaultRoomTime", 1800);
    }
    public static void SetDefaultRoomName(string roomname)
    {
        ObscuredPrefs.SetString("Lobby_DefaultRoomName", roomname);
    }
    public static string GetDefaultRoomName()
    {
        // When no name is saved, each call builds a fresh random default between Room1000 and
        // Room99999, so repeated reads differ until a name is stored.
        return ObscuredPrefs.GetString("Lobby_DefaultRoomName", "Room" + UnityEngine.Random.Range(1000, 100000));
    }
    
    #endregion
    #region ----- setting

    // music
    public static void SetMusic(bool isOn)
    {
        ObscuredPrefs.SetInt("Setting_Music", (isOn) ? 1 : 0);
    }
    public static bool GetMusic()
    {
        // Music, sound effects and first view all default to on when unset.
        return (ObscuredPrefs.GetInt("Setting_Music", 1) == 1) ? true : false;
    }
    // sound fx
    public static void SetSoundFx(bool isOn)
    {
        ObscuredPrefs.SetInt("Setting_SoundFx", (isOn) ? 1 : 0);
    }
    public static bool GetSoundFx()
    {
        return (ObscuredPrefs.GetInt("Setting_SoundFx", 1) == 1) ? true : false;
    }
    // look in room at frist
    public static void SetFirstView(bool isFirst)
    {
        ObscuredPrefs.SetInt("Setting_FirstView", (isFirst) ? 1 : 0);
    }
    public static bool GetFirstView()
    {
        return (ObscuredPrefs.GetInt("Setting_FirstView", 1) == 1) ? true : false;
    }

    #endregion
    #region ----- other game data

    public static void SetIsFreeCoins(bool isfreecoins)
    {
        // Stored with SetBool rather than the 1/0 int pattern used elsewhere, so it must be read
        // back with GetBool.
        ObscuredPrefs.SetBool("Home_IsFreeCoins", isfreecoins);
    }
    public static bool GetIsFreeCoins()
    {
        return ObscuredPrefs.GetBool("Home_IsFreeCoins", false);
    }
    public static void SetMysteryRefreshIndex(int index)
    {
        ObscuredPrefs.SetInt("Mystery_Refresh_Index" , (index));
    }
    public static int GetMysteryRefreshIndex()
    {
        return ObscuredPrefs.GetInt("Mystery_Refresh_Index", 0);
    }
    public static void SetMysteryRefreshLastResult(string resultStr)
    {
        ObscuredPrefs.SetString("MysteryRefreshLastResult" , resultStr);
    }
    public static string GetMysteryRefreshLastResult()
    {
        return ObscuredPrefs.GetString("MysteryRefreshLastResult", string.Empty);
    }

    #endregion
    
    #region ----- archive scene name to go
    
    public static void SetSceneNameToGo(string sceneName)
    {
        ObscuredPrefs.SetString("SceneNameToGo", sceneName);
    }
    public static string GetSceneNameToGo()
    {
        // Falls back to the scene name "UIHome" when nothing is stored.
        return ObscuredPrefs.GetString("SceneNameToGo", "UIHome");
    }
    
    #endregion
    
    // phrase
    public static void SetQuickPhrase(string content, int index)
    {
        ObscuredPrefs.SetString("QuickPhrase_" + index.ToString(), content);
    }
    public static string GetQuickPhrase(int index)
    {
        // The default GameDataKit.phraseStr[index] is evaluated on every call, even when a phrase
        // is saved, so index must lie within that array's bounds.
        return ObscuredPrefs.GetString("QuickPhrase_" + index.ToString(), GameDataKit.phraseStr[index]);
    }
}
