/*
 * Shows the player's character in the bag screen with the current skin, armor and weapon. The live
 * instance stays reachable through the static mInstance between Awake and OnDestroy, so other code
 * can call RefreshCharacter.
 */
using UnityEngine;
using ObveVo;

public class CharacterManagerInBag : MonoBehaviour {

    public static CharacterManagerInBag mInstance;

    public REPlayerRenderer pRenderer;
    public REItemRenderer iRenderer;

    void Awake()
    {
        mInstance = this;
    }
    void OnDestroy()
    {
        mInstance = null;
    }

    // Use this for initialization
    void Start () {
        RefreshCharacter(GameDataKit.GetCurEquipSkin(), 
                         GameDataKit.GetCurArmorName(), 
                         GameDataKit.GetCurWeaponName());
    }
    
    public void RefreshCharacter(string skin, string armor, string item)
    {
        // An empty skin skips the player redraw and leaves the previous model, but the item
        // renderer is still called.
        if (skin != string.Empty)
        {
            pRenderer.InitStorePlayer(skin, armor);
        }
        iRenderer.RenderItemForStorePlayer(item);
    }
}
