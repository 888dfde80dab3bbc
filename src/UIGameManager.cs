using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Room UI: the tip pop-ups and leaving the room.
/// </summary>
public class UIGameManager : MonoBehaviour {

	public static UIGameManager mInstance;

	public GameObject tipNode;
	public Text tipText;

	public GameObject generalTipNode;
	public Text generalTipText;
	public Text generalTipBtnText;
	public Button generalTipBtn;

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
	#region ----- custom method

	public void PopTipNode (string text) {
		tipText.text = text;
		tipNode.SetActive(true);
	}

	/// <summary>
	/// The caller adds what generalTipBtn does; listeners added before stay.
	/// </summary>
	public void PopGeneralTipNode (string text, string buttonText) {
		generalTipText.text = text;
		generalTipBtnText.text = buttonText;
		generalTipNode.SetActive(true);
	}

	public void QuitBtnPressed () {
		PhotonNetwork.LeaveRoom();
		ToolClass.LoadLevel("UINewLobby");
	}

	#endregion
}
