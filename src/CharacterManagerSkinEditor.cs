/*
 * Shows the character in the skin editor with only the current skin. The live instance stays
 * reachable through the static mInstance between Awake and OnDestroy.
 */
using UnityEngine;
using ObveVo;

public class CharacterManagerSkinEditor : MonoBehaviour {

    public static CharacterManagerSkinEditor mInstance;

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
        // Armor and item are passed empty, so only the skin is drawn at start.
        RefreshCharacter(GameDataKit.GetCurEquipSkin(), 
                         string.Empty, 
                         string.Empty);
    }
    
    public void RefreshCharacter(string skin, string armor, string item)
    {
        if (skin != string.Empty)
        {
            pRenderer.InitSkinEditorPlayer(skin, armor);
        }
        iRenderer.RenderItemForStorePlayer(item);
    }
}
