using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UIHomeDirector : MonoBehaviour
{
	static string ip { get { return Environment.GetEnvironmentVariable("VERSION_SERVER_IP") ?? "203.0.113.10"; } }
	static int port { get { return int.Parse(Environment.GetEnvironmentVariable("VERSION_SERVER_PORT") ?? "81"); } }
	public static UIHomeDirector mInstance;

	[Header("ALL CANVAS")]
	public GameObject[] allCanvas;

	[Header("TIPS NODES")]
	public GameObject tips_generalTipNodeObj;
	public GameObject tips_generalButtonTipNodeObj;
	public GameObject tips_purchaseTipNodeObj;
	public GameObject tips_loadingObj;
	public GameObject tips_generalInputFieldObj;
	public GameObject tips_newPlayerPackObj;


	public GameObject RestoreObj;

	private string curCanvas;
	private int curCoins;

	//tips utils
	public Text tips_generalIntroT;
	public Text tips_generalButtonIntroT;
	public GameObject moregame_grid;

	public Text tips_purchaseIIntroT;
	public Text tips_generalInputfieldIntroT;
	public Text tips_generalButtonT;
	public Text tips_purchasePriceT;
	public Text tips_purchaseNameT;
	public Image tips_purchaseLogoImg;
	public Button tips_generalButtonBtn;
	public Button tips_purchaseBtn;
	public Button tips_generalInputFieldBtn;
	public Button tips_newPlayerPackBtn;
	public InputField Tips_generalIF;
	public Text Tips_generalInputFieldErrorT;

	[Header("error")]
	public Text firstCanvasErrorT;

	[Header("firstCanvasStuff")]
	public InputField firstnameIF;
	public Text nickNameT;
	public Button kamcordShowBtn;
	public Image videoTipsImg;

	string tipText;

	//me utils
	bool first_waring = false;

	public void SendMail()
	{
		string mailto = "mailto:feedback@examplestudio.example?subject=FromCNRJailbreak2Android&body=";
		Application.OpenURL(mailto);
	}

	#region toView_Series
	public void ToFirstView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.firstCanvas);
	}

	public void ToMainMenuView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.mainMenuCanvas);
	}

	public void ToShopView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.shopCanvas);
	}

	public void ToMysteryView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.mysteryCanvas);
	}

	public void ToWareHouseView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.wareHouseCanvas);
	}

	public void ToSettingView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.settingCanvas);
	}

	public void ToEulaView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.eulaCanvas);
	}

	public void ToMoreGameView()
	{
		ToSubCanvas(UIHomeTags.SubCanvasTags.moreGameCanvas);
	}

	void ToSubCanvas(string to)
	{
		for (int i = 0; i < allCanvas.Length; i++) {
			if (allCanvas [i] != null) {
				allCanvas [i].SetActive (false);
			}

			if (allCanvas [i] != null && allCanvas [i].name == UIHomeTags.SubCanvasTags.homeBGCanvas) {
				allCanvas [i].SetActive (true);
			}
		}

		for (int i = 0; i < allCanvas.Length; i++) {
			if (allCanvas [i] != null && allCanvas[i].name == to) {
				allCanvas [i].SetActive (true);
			}
		}
		curCanvas = to;

		switch (curCanvas) {
		case UIHomeTags.SubCanvasTags.shopCanvas:
			for (int i = 0; i < allCanvas.Length; i++) {
				if (allCanvas [i] != null && allCanvas [i].name == UIHomeTags.SubCanvasTags.homeBGCanvas) {
					allCanvas [i].SetActive (false);
				}
			}
			UIShopDirector.mInstance.RefreshShopBagItemObjectList ();

			break;

		case UIHomeTags.SubCanvasTags.mysteryCanvas:
			
			break;

		case UIHomeTags.SubCanvasTags.mainMenuCanvas:
			if (UserdataController.GetFirstPlay ()) {
				tips_newPlayerPackObj.SetActive (true);
				tips_newPlayerPackBtn.onClick.RemoveAllListeners ();
				tips_newPlayerPackBtn.onClick.AddListener(() => {
					UIAudios.mInstance.UIAudioButton();
					OnTipsNewPlayerPackBtnClicked();
				});
			}


			break;

		default:
			break;
		}
	}
	#endregion
		
	#region first_canvas
	public void OnFirstCreateBtbPressed()
	{
		string usr_name = UserdataController.GetUsername();
		firstCanvasErrorT.gameObject.SetActive (false);

		if (firstnameIF.text != string.Empty) {
			usr_name = firstnameIF.text;
		} else {
			first_waring = true;
			
		}

		if (first_waring) {
			return;
		}


		UserdataController.SetUsername(usr_name);
		GameVersionController.InitFirstPlayUserData();
		nickNameT.text = UserdataController.GetUsername();
		ToMainMenuView();
	}

	public void OnFirstInputFieldValueChanged()
	{
		string sf = ToolClass.FilterString (firstnameIF.text);
		firstnameIF.text = sf;
		first_waring = ToolClass.CheckIllegalCharacter (firstnameIF.text) ? false : true;

	}
	#endregion

	#region mainmenu_canvas
	public void OnMultiPlayerBtnPressed()
	{
		ToolClass.LoadLevel ("UINewLobby");
	}
	#endregion

	#region more_game
	public void OpenURLTiwtter()
	{
		Application.OpenURL("https://twitter.com/examplestudio");
	}

	public void OpenURLFacebook()
	{
		Application.OpenURL ("https://www.facebook.com/pages/ExampleStudio/000000000000000");
	}

	public void OnSetttingBGMToggleValueChanged(Toggle toggle)
	{
		if (toggle.isOn) {
			UIAudios.mInstance.audioSource_bgm.volume = 1;
		}

		if (!toggle.isOn) {
			UIAudios.mInstance.audioSource_bgm.volume = 0;
		}

		UserdataController.SetMusic (toggle.isOn);
	}

	public void OnSetttingUIToggleValueChanged(Toggle toggle)
	{
		if (toggle.isOn) {
			UIAudios.mInstance.audioSource_UI.volume = 1;
		}

		if (!toggle.isOn) {
			UIAudios.mInstance.audioSource_UI.volume = 0;
		}

		UserdataController.SetSoundFx (toggle.isOn);
	}

	public void OnSetttingFirstViewToggleValueChanged(Toggle toggle)
	{
		UserdataController.SetFirstView (toggle.isOn);
	}

	public void OnMoreGameGame1GetBtnPressed()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.minestrikenew");
	}

	public void OnMoreGameGame2GetBtnPressed()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.survivalgamesnew");
	}

	public void OnMoreGameGame3GetBtnPressed()
	{
		Application.OpenURL ("");
	}

	public void OnMoreGameGame4GetBtnPressed()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.gog");
	}

	public void OnMoreGameGame5GetBtnPressed()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.copsnrobbersJB");
	}
	#endregion

	#region Tips
	public void InitTips()
	{
		tips_generalTipNodeObj.SetActive (false);
		tips_generalButtonTipNodeObj.SetActive (false);
		tips_generalInputFieldObj.SetActive (false);
		tips_purchaseTipNodeObj.SetActive (false);
		tips_loadingObj.SetActive (false);
		tips_newPlayerPackObj.SetActive (false);
	}

	public void TipsGeneral(string s)
	{
		tips_generalTipNodeObj.SetActive (true);
		tips_generalButtonTipNodeObj.SetActive (false);
		tips_purchaseTipNodeObj.SetActive (false);

		tips_generalIntroT.text = s;
	}

	public void TipsGeneralButton(string s ,string name_button)
	{
		tips_generalTipNodeObj.SetActive (false);
		tips_generalButtonTipNodeObj.SetActive (true);
		tips_purchaseTipNodeObj.SetActive (false);


		tips_generalButtonIntroT.text = s;
		tips_generalButtonT.text = name_button;
	}

	public void TipsPurchase(string s ,ShopGearData data)
	{
		tips_generalTipNodeObj.SetActive (false);
		tips_generalButtonTipNodeObj.SetActive (false);
		tips_purchaseTipNodeObj.SetActive (true);


		tips_purchaseIIntroT.text = s;
		tips_purchaseNameT.text = data.name;
		tips_purchasePriceT.text = data.cost;

		string path = "Images/ShopGear/" + data.name;
		tips_purchaseLogoImg.sprite = Resources.Load(path, typeof(Sprite))as Sprite;
	}

	public void TipsExit()
	{
		InitTips ();
	}

	public void TipsShowLoading()
	{
		tips_loadingObj.SetActive (true);
		StopCoroutine("TiploadingUnknowError");
		StartCoroutine("TiploadingUnknowError");
	}

	IEnumerator TiploadingUnknowError()
	{
		yield return new WaitForSeconds(60);
		TipsNoShowLoading ();
	}

	public void TipsNoShowLoading()
	{
		tips_loadingObj.SetActive (false);
	}

	public void TipsGeneralInputField(string s)
	{
		tips_generalInputFieldObj.SetActive (true);

		tips_generalInputfieldIntroT.text = s;
		Tips_generalIF.text = string.Empty;
		Tips_generalInputFieldErrorT.gameObject.SetActive (false);
	}


   //确定购买昵称卡的信息，判断有没有昵称卡
   //如果有，直接跳到昵称更改面板
   //如果没有，跳转确认购买的情节面板，确认购买后购买昵称更改卡，关闭昵称卡情节面板，跳转到昵称购买面板
   //在昵称更改面板确认后执行更改，在执行更改之前消耗掉卡片
	public void OnHomeNickNameBtnClick()
	{
		//1、check overstock
		tipText = "consume one name modify card to change your nickname?";
			TipsGeneralButton (tipText, "use card");

		int num = UserdataController.GetWarehouseItemNum ("Name Modify Card");
		if (num > 0) {
			tips_generalButtonBtn.onClick.RemoveAllListeners ();
			tips_generalButtonBtn.onClick.AddListener (() => {	TipsNickNamePage ();});
			tips_generalButtonBtn.onClick.AddListener (() => {	UIAudios.mInstance.UIAudioButton ();});

		} else {
			tips_generalButtonBtn.onClick.RemoveAllListeners ();
			tips_generalButtonBtn.onClick.AddListener (() => {	TipsNickNamePurchasePage ();});
			tips_generalButtonBtn.onClick.AddListener (() => {	UIAudios.mInstance.UIAudioButton ();});
		}
	}

	void TipsNickNamePurchasePage()
	{
		tipText = "you currently dont have name modify card ,make a quick purchase now?";

		ShopGearData data = new ShopGearData();
		List<ShopGearData > list = GameDataKit.GetShopGearList();
		foreach (var item in list) {
			if (item.warehouseTag == "Name Modify Card") {
				data = item;
				break;
			}
		}
		TipsPurchase (tipText, data);

		tips_purchaseBtn.onClick.RemoveAllListeners ();
		tips_purchaseBtn.onClick.AddListener (() => {
			TipsNickNamePurchase (data);
			UIAudios.mInstance.UIAudioButton ();
		});
	}

	void TipsNickNamePurchase(ShopGearData data)
	{
		InitTips ();
		UIShopDirector.mInstance.OtherPurChase (data);
	}

	void TipsNickNamePage()
	{
		tipText = "enter your new nickname";

		InitTips ();
		TipsGeneralInputField (tipText);



		tips_generalInputFieldBtn.onClick.RemoveAllListeners ();
		tips_generalInputFieldBtn.onClick.AddListener (() => {
			OnTipsNickNameChangeBtnClicked (Tips_generalIF.text);
		});
		tips_generalInputFieldBtn.onClick.AddListener (() => {
			UIAudios.mInstance.UIAudioButton ();
		});
	}

	void OnTipsNickNameChangeBtnClicked(string newName)
	{
		if (Tips_generalIF.text == string.Empty) {
			Tips_generalInputFieldErrorT.gameObject.SetActive (true);
			return;
		}

		string name = UserdataController.GetUsername ();
		if (name == newName) {
			return;
		}

		tips_generalInputFieldObj.SetActive (false);

		int oldNum = UserdataController.GetWarehouseItemNum ("Name Modify Card");
		UserdataController.SetWarehouseItemNum ("Name Modify Card", oldNum - 1);

		UserdataController.SetUsername (newName);
		tipText = "nickname changed successfully! one name modify card has been consumed!";
		TipsGeneral (tipText);

		nickNameT.text = UserdataController.GetUsername();
	}

	public void OnTipsInputFieldIFVauleChanged()
	{
		string sf = ToolClass.FilterString (Tips_generalIF.text);
		Tips_generalIF.text = sf;
		if (!ToolClass.CheckIllegalCharacter (sf) || sf == string.Empty) {
			Tips_generalInputFieldErrorT.gameObject.SetActive (true);
			tips_generalInputFieldBtn.enabled = false;
		} else {
			Tips_generalInputFieldErrorT.gameObject.SetActive (false);
			tips_generalInputFieldBtn.enabled = true;
		}
	}
	#endregion


	#region new Player Pack
	void OnTipsNewPlayerPackBtnClicked()
	{
		UserdataController.SetWarehouseItemNum("Cop Card", 1);
		UserdataController.SetWarehouseItemNum("Spy Card", 1);
		UserdataController.SetWarehouseItemNum(UIShopDirector.ShopwarehouseTags.SprintPotion, 1);
		UserdataController.SetWarehouseItemNum(UIShopDirector.ShopwarehouseTags.RagePotion, 1);
		UserdataController.SetWarehouseItemNum(UIShopDirector.ShopwarehouseTags.RecoveryPotion, 1);
		UserdataController.SetWarehouseItemNum(UIShopDirector.ShopwarehouseTags.Gem_Lv1, 2);
		UserdataController.SetWarehouseItemNum(UIShopDirector.ShopwarehouseTags.Gem_Lv2, 2);

		UserdataController.SetFirstPlay (false);

		tips_newPlayerPackObj.SetActive (false);
	}
	#endregion

	#region UnityFunctions
	void Awake()
	{
		mInstance = this;


		firstCanvasErrorT.gameObject.SetActive(false);

		UserdataController.SetEnterHomeTimesCurVersion (UserdataController.GetEnterHomeTimesCurVersion () + 1);



		if (!UserdataController.GetLatestVersionTag ()) {
			StartCoroutine (GetVersionFromServer ("jb2"));
		} else {
			if (UserdataController.GetNeedRateCurVersionTip ()) {
				int curTimes = UserdataController.GetEnterHomeTimesCurVersion ();
				if (curTimes % 4 == 0) {
					JBRateUsPopUp.mInstance.ShowRateUsPopUp ();
				}
			}
		}
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	// Use this for initialization
	void Start ()
	{
		if (!UserdataController.GetFirstPlay()) {
			ToMainMenuView ();

		} else {
			ToFirstView ();
		}

		InitTips ();
		if (RecordingNew.mInstance.KamcordIsEnabled()) {
			kamcordShowBtn.gameObject.SetActive (true);
		} else {
			kamcordShowBtn.gameObject.SetActive (false);
		}
		if (RecordingNew.firstVideoRecorded) {
			videoTipsImg.gameObject.SetActive (true);
		} else {
			videoTipsImg.gameObject.SetActive(false);
		}

		nickNameT.text = UserdataController.GetUsername ();


		#if UNITY_ANDROID
		moregame_grid.transform.GetChild (2).gameObject.SetActive (false);	//disable twitter
		#endif
		RestoreObj.SetActive (false);

	}

	void Update ()
	{
		if (first_waring) {
			firstCanvasErrorT.gameObject.SetActive (true);
		} else {
			firstCanvasErrorT.gameObject.SetActive (false);
		}
	}
	#endregion

	#region Utils
	IEnumerator GetVersionFromServer(string name)
	{
		WWW w = new WWW ("http://"+ip+":"+port+"/"+name);
		yield return w;
		if (!string.IsNullOrEmpty (w.error)) {
			Debug.Log (w.error);
		} else {
			string[] words = w.text.Split ('"');
			if (words.Length > 7) {
				string versonStr = words [3];
				int updateTipRate = int.Parse (words [7]);

				if (versonStr != GameVersionController.gameVersion) {
					//random show
					if (UnityEngine.Random.Range (1, 100) < updateTipRate) {
						TipsGeneralButton ("New version of Cops N Robbers Jail Break 2 is available!", "Update Now!");
						tips_generalButtonBtn.onClick.RemoveAllListeners ();
						tips_generalButtonBtn.onClick.AddListener (() => {
							OpenAppToUpdate ();
						});
						tips_generalButtonBtn.onClick.AddListener (()=>{
							UIAudios.mInstance.UIAudioButton();
						});
					}
				} else {
					UserdataController.SetLatestVersionTag ();
				}
			}
		}
	}

	void OpenAppToUpdate()
	{
		tips_generalButtonTipNodeObj.SetActive (false);
		#if UNITY_ANDROID
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.cnrjb2");
		#endif
	}
	#endregion
}
