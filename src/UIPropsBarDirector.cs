using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Room: the match bag. Items are kept by tag, a second pick-up of the same tag adds to its
/// count, and the cells show them in the order they were first taken.
/// </summary>
public class UIPropsBarDirector : MonoBehaviour {

	public static UIPropsBarDirector mInstance;

	public List<UIPropBarItem> propBarItemList = new List<UIPropBarItem>();
	public List<ItemData> propItemDataList = new List<ItemData>();

	#region ----- Unity

	void Awake () {
		if (mInstance == null) {
			mInstance = this;
		}
	}

	void OnDestroy () {
		if (mInstance != null) {
			mInstance = null;
		}
	}

	void Start () {
		RefreshPropBar();
	}

	#endregion
	#region ----- custom method

	public void UpdatePropBarByGetDropPropItem (DropPropItemInfo info) {
		AddItem(info.tag, info.name, info.num);
	}

	public void UpdatePropBarByGetChestItem (ChestItemInfo info) {
		AddItem(info.tag, info.name, info.num);
	}

	/// <summary>
	/// An item whose count reaches 0 leaves the bag; an absent tag changes nothing.
	/// </summary>
	public void SubItemByInfo (string tag, int num) {
		ItemData data = propItemDataList.Find(d => d.tag == tag);
		if (data == null) {
			return;
		}
		data.num -= num;
		if (data.num <= 0) {
			propItemDataList.Remove(data);
		}
		RefreshPropBar();
	}

	private void AddItem (string tag, string name, int num) {
		ItemData data = propItemDataList.Find(d => d.tag == tag);
		if (data == null) {
			data = new ItemData();
			data.tag = tag;
			data.name = name;
			propItemDataList.Add(data);
		}
		data.num += num;
		RefreshPropBar();
	}

	private void RefreshPropBar () {
		for (int i = 0; i < propBarItemList.Count; i++) {
			propBarItemList[i].RefreshInfo(i, i < propItemDataList.Count ? propItemDataList[i] : null);
		}
	}

	#endregion
}
