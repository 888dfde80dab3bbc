/*
 * Shows a dropped item over the network: Photon serializes its DropPropItemInfo on each sync, and
 * each copy's Update builds the visual once an item name is present.
 */
using UnityEngine;
using ObveVo;

public class DropPropPrefab : Photon.MonoBehaviour {

    private REItemRenderer itemRender;
    public DropPropItemInfo itemInfo = new DropPropItemInfo();

    #region ----- Unity
	
	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {
        // Runs once, because the renderer is cached after the first pass. On receiving copies
        // itemInfo.name stays null until the first deserialize, and the first child must carry an
        // REItemRenderer by then.
        if (itemRender == null && itemInfo.name != null)
        {
            Transform transArg = this.transform.GetChild(0);
            itemRender = transArg.GetComponent<REItemRenderer>();
            itemRender.itemObj = transArg;
            itemRender.itemObj.transform.localScale = new Vector3(0.0189f, 0.0189f, 0.0189f);
            itemRender.RenderDroppedItem(itemInfo.name);
            itemRender.StartCoroutine("AutoRotation");
        }
	}

    #endregion
    #region ----- custom method

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The writing side sends the ProtoSerialize bytes. The reading side replaces the whole
        // itemInfo with the decoded copy.
        if(stream.isWriting)
        {
            stream.SendNext(ProtoSerialize.Serialize<DropPropItemInfo>(itemInfo));
        }
        else
        {
            this.itemInfo = ProtoSerialize.Deserialize<DropPropItemInfo>((byte[])stream.ReceiveNext());
        }
    }
    #endregion
}
