/*
 * Shows a loading screen with a random tip and a random background. After more than two seconds of
 * accumulated frame time it loads the scene named by UserdataController.GetSceneNameToGo.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UILoadingDirector : MonoBehaviour 
{
	public Image bgImage;
	public Text  tipText;
	private float loadTime;
	private List<string> tipList = new List<string>();
	private bool isUpdate = true;


	void Awake()
	{

		tipList = GameDataKit.GetTipList();


	}
	
	// Use this for initialization
	void Start ()
    {
        tipText.text =  tipList[UnityEngine.Random.Range(0,tipList.Count)];
		// Integer Random.Range excludes its upper bound, so the suffix is 1 to 4.
		bgImage.sprite =  Resources.Load("Images/BackgroundImages/LoadingSceneBg_"+UnityEngine.Random.Range(1,5),typeof(Sprite)) as Sprite;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if(isUpdate)
		{
			loadTime+=Time.deltaTime;
			if(loadTime>2)
            {
                // Cleared before loading so the load is requested once, even if Update runs again
                // before the scene changes.
                isUpdate = false;
                Application.LoadLevel(UserdataController.GetSceneNameToGo());
            }
 		}	
	}

}
