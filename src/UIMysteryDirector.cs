/*
 * Remembers the mystery cell last passed to GearUpdate and the item data of its GearPrefab.
 * mInstance is taken by the first instance to wake.
 */
using UnityEngine;

namespace QuavivoUI {
	/// <summary>
	/// Home Mystery canvas: the chosen mystery item cell.
	/// </summary>
	public class UIMysteryDirector : MonoBehaviour {

		public static UIMysteryDirector mInstance;

		public GameObject curMysteryGearObj;
		public MysteryItemData curMysteryItemData;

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

		#endregion

		/// <summary>
		/// obj must carry a GearPrefab, since its mysteryItemData is read directly.
		/// </summary>
		public void GearUpdate (GameObject obj) {
			curMysteryGearObj = obj;
			curMysteryItemData = obj.GetComponent<GearPrefab>().mysteryItemData;
		}
	}
}
