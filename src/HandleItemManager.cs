using UnityEngine;

/// <summary>
/// A door handle of the tacit test doors: the handle in place or not, the door open or shut, the
/// handle pulled down or up.
/// </summary>
public class HandleItemManager : MonoBehaviour {

	public GameObject handleObj;
	public GameObject doorObj;

	private const float handleDownAngle = 90f;

	public void UpdateDoorItem (bool handleActive, bool isOpen, bool isDown, int index) {
		handleObj.SetActive(handleActive);
		doorObj.SetActive(!isOpen);
		handleObj.transform.localEulerAngles = new Vector3(isDown ? handleDownAngle : 0f, 0f, 0f);
	}

	/// <summary>
	/// A late joiner's restore from the synced status string; an open door has its handle down.
	/// </summary>
	public void UpdateDoorItemForNewPlayer (bool isOpen, bool handleActive, int index) {
		UpdateDoorItem(handleActive, isOpen, isOpen, index);
	}
}
