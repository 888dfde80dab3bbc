/*
 * Shows a chest's items in a grid and lets the player take them one at a time. RefreshChestNode
 * stores a clone of the given ChestInfo, destroys the previous slot objects and builds at least
 * fifteen slots, filling the first ones from the item list. Clicking a filled slot gives that item
 * to the props bar, shows a popup, removes it from the stored list and re-reads every slot, so the
 * remaining items shift forward. Closing hides the panel and passes the stored, possibly reduced,
 * info to JBRPC.CloseChest.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIChestManager : MonoBehaviour {

	public static UIChestManager mInstance;
	public GameObject chestNode;
	public GameObject chestGrid;
	public GameObject itemPrefab;
	private int curChestIndex;
    /// <summary>
    /// Item removals edit this stored copy, not the info passed to RefreshChestNode.
    /// </summary>
    private ChestInfo curChestInfo = new ChestInfo();
    private List<GameObject> chestItemObjectList = new List<GameObject>();
    
    const int itemTotalNum = 15; //每个箱子至少显示15个格子

	#region MonoBehavior

	void Awake()
	{
		if (mInstance == null) mInstance = this;
	}
	
	void OnDestroy()
	{
		if (mInstance != null)
			mInstance = null;
	}
	
	void Start()
	{	
	}

	void Update()
	{

	}
	
	#endregion

    /// <summary>
    /// 关闭该界面按钮
    /// </summary>
	public void OnCloseChestBtnPressed()
    {
        chestNode.SetActive(false);
        // The info sent on close reflects every item taken since the last refresh.
        JBRPC.mInstance.CloseChest(curChestInfo);
        JBRoomLogic.mInstance.localCharacter.audioManager.PlayOneShot(JBRoomLogic.mInstance.localCharacter.audioManager.openChest);
    }

    /// <summary>
    /// 刷新当前界面
    /// </summary>
    /// <param name="info"></param>
    public void RefreshChestNode(ChestInfo info)
    {
        curChestInfo = info.Clone();

        chestNode.SetActive(true);
        curChestIndex = info.index;

        List<ChestItemInfo> infoList = info.infoList;

        #region 清空上一个箱子的道具
        // The objects are copied to a second list first, because removing from chestItemObjectList
        // while enumerating it would throw. DestroyImmediate removes old slots at once, not at
        // frame end, so they never share the grid with the new ones.
        List<GameObject> deleList = new List<GameObject>();
        foreach (GameObject go in chestItemObjectList)
        {
            deleList.Add(go);
        }
        foreach (GameObject d in deleList)
        {
            chestItemObjectList.Remove(d);
            DestroyImmediate(d);
        }
        #endregion

        #region 创造新箱子的道具

        int kuangNum = 0;
        // A null list or 6 items gives 15 slots, and 20 items gives 20 slots.
        if (infoList == null || itemTotalNum >= infoList.Count)
        {
            kuangNum = itemTotalNum;
        }
        else
        {
            kuangNum = infoList.Count;
        }

        for (int i = 0; i < kuangNum; i++)
        {
            GameObject itemObject = Instantiate(itemPrefab);
            itemObject.transform.SetParent(chestGrid.transform);
            // The scale is reset after reparenting, because SetParent keeps the world transform
            // and the grid's scale would otherwise distort the slot.
            itemObject.transform.localScale = Vector3.one;

            chestItemObjectList.Add(itemObject);

            //设置数据
            if (infoList != null && i < infoList.Count)
            {
                ItemData data = new ItemData();
                data.tag = infoList[i].tag;
                data.name = infoList[i].name;
                data.num = infoList[i].num;
                itemObject.GetComponent<ItemPrefab>().ReadItemData(i, data, true);

                //如果拥有数据，就添加按键事件
                itemObject.GetComponent<ItemPrefab>().btn.onClick.AddListener(() =>
                {
                    ItemBtnPressed(itemObject);
                });
                
            }
            else
            {
                itemObject.GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            }
        }
        #endregion
    }

    /// <summary>
    /// 点击道具，将其从箱子中取出
    /// </summary>
    public void ItemBtnPressed(GameObject sender)
    {
        // This guard makes a click on a slot emptied by an earlier take do nothing, provided
        // ReadItemData with null clears itemData.
        if (sender.GetComponent<ItemPrefab>().itemData != null)
        {
            ChestItemInfo info = new ChestItemInfo();
            info.tag = sender.GetComponent<ItemPrefab>().itemData.tag;
            info.name = sender.GetComponent<ItemPrefab>().itemData.name;
            info.num = sender.GetComponent<ItemPrefab>().itemData.num;

            UIPropsBarDirector.mInstance.UpdatePropBarByGetChestItem(info);
            UIMessageManager.mInstance.PopOneMessage(info.name + " + " + info.num, UIMessageManager.mInstance.popParentChest);

            // The slot index equals the list position, because each slot was given i through
            // ReadItemData.
            int index = sender.GetComponent<ItemPrefab>().index;

            //取下之后刷新界面
            List<ChestItemInfo> infoList = curChestInfo.infoList;

            // For example, with items [A,B,C], taking slot 1 leaves [A,C]: slot 1 then shows C and
            // slot 2 shows empty.
            infoList.RemoveAt(index);

            for (int i = 0; i < chestItemObjectList.Count; i++)
            {
                if (i < infoList.Count)
                {
                    ItemData data = new ItemData();
                    data.tag = infoList[i].tag;
                    data.name = infoList[i].name;
                    data.num = infoList[i].num;
                    chestItemObjectList[i].GetComponent<ItemPrefab>().ReadItemData(i, data, true);
                }
                else
                {
                    chestItemObjectList[i].GetComponent<ItemPrefab>().ReadItemData(i, null, true);
                }
            }
        }
	}
}
