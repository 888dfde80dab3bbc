/*
 * Drives the shop preview: a static instance, set in Awake and cleared in OnDestroy, lets other
 * code refresh the previewed character's skin or held item, skipping empty names.
 */
using UnityEngine;
using ObveVo;
using UnityEngine.UI;

public class UIShopCharacter : MonoBehaviour
{
	public REPlayerRenderer pRenderer;
	public REItemRenderer iRenderer;

    public static UIShopCharacter mInstance;

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public void ReflashCharacterSkin(string name)
	{
		if(name!=string.Empty)
			pRenderer.InitStorePlayer(name, string.Empty);
	}

	public void ReflashCharacterItem(string item, bool firstPerson)
	{
		if(item!=string.Empty)
			iRenderer.RenderItemForLocalPlayer(item, firstPerson);
	}
}
