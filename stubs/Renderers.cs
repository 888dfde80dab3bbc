// Stand-in for the voxel renderers (ObveVo.REPlayerRenderer, ObveVo.REItemRenderer), not rebuilt:
// they draw nothing and keep what they were asked to draw in public fields.
using System.Collections;
using UnityEngine;

namespace ObveVo
{
	public class REPlayerRenderer : MonoBehaviour
	{
		public string skin, armor;

		public void InitStorePlayer(string skin, string armor)
		{
			this.skin = skin;
			this.armor = armor;
		}

		public void InitSkinEditorPlayer(string skin, string armor)
		{
			InitStorePlayer(skin, armor);
		}
	}

	public class REItemRenderer : MonoBehaviour
	{
		public Transform itemObj;
		public string item;
		public bool firstPerson;
		public float rotationSpeed = 90f;

		public void RenderItemForLocalPlayer(string item, bool firstPerson)
		{
			this.item = item;
			this.firstPerson = firstPerson;
		}

		public void RenderItemForStorePlayer(string item)
		{
			RenderItemForLocalPlayer(item, false);
		}

		public void RenderDroppedItem(string item)
		{
			RenderItemForLocalPlayer(item, false);
		}

		public IEnumerator AutoRotation()
		{
			while (true)
			{
				itemObj.localEulerAngles += new Vector3(0f, rotationSpeed * Time.deltaTime, 0f);
				yield return null;
			}
		}
	}
}
