using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// Loading screen that shows a random tip and background on start.
/// </summary>
public class UINewLobbyLoadingDirector : MonoBehaviour {
	public Image bgImage;
	public Text tipText;
	private float loadTime = 0;
	private List<string> tipList = new List<string>();
	
	private bool isUpdate = true;
	
	void Awake () {
		tipList = GameDataKit.GetTipList();
	}
	
	// Use this for initialization
	void Start () {
		tipText.text = tipList[Random.Range(0, tipList.Count)];
		// Random.Range with ints excludes the maximum, so this picks background 1 to 4. The tip
		// pick above fails if the tip list is empty.
		bgImage.sprite = Resources.Load("Images/BackgroundImages/LoadingSceneBg_"+Random.Range(1,5), typeof(Sprite)) as Sprite;
	} 
	
	// Update is called once per frame
	void Update () {
		
	}
}
