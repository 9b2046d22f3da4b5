using UnityEngine;

/// <summary>
/// A pooled button of the checkpoint grid. GameFlowController fills it in; its UIButton's onClick
/// calls OnButtonPressed, which starts the race there or, for a buyable one, offers to buy it.
/// </summary>
public class CheckPointButtonController : MonoBehaviour {

	[System.NonSerialized]
	public int score;
	[System.NonSerialized]
	public int starsOn;
	[System.NonSerialized]
	public bool isBuyable;
	[System.NonSerialized]
	public GUIController guicontroller;
	[System.NonSerialized]
	public GameFlowController gfController;
	[System.NonSerialized]
	public popupwindowController popupController;

	public UILabel numberLabel;
	public UILabel scoreLabel;
	public UISprite[] stars;

	private int number;

	/// <summary>
	/// The 1-based checkpoint number. It is the first value GameFlowController sets on a pooled
	/// button, so the state of its last use is cleared here.
	/// </summary>
	public int label {
		get { return number; }
		set {
			number = value;
			score = 0;
			starsOn = 0;
			isBuyable = false;
		}
	}

	// Update is called once per frame
	void Update () {
		numberLabel.text = number.ToString();
		scoreLabel.text = isBuyable ? "Price: " + score : "Best: " + score;
		for (int i = 0; i < stars.Length; i++) {
			stars[i].gameObject.SetActive(!isBuyable && i < starsOn);
		}
	}

	public void OnButtonPressed() {
		if (!isBuyable) {
			guicontroller.OnCheckPointButtonPressed(number);
			return;
		}
		if (popupController.popupenabled) {
			return;
		}
		popupController.setScrollViewText("Unlock checkpoint " + number + " for " + score + " coins?");
		popupController.okButton.gameObject.SetActive(true);
		popupController.cancelButton.gameObject.SetActive(true);
		popupController.setOkButtonLabel("Buy");
		popupController.setCancelButtonLabel("Cancel");
		popupController.okButton.onClick.Clear();
		popupController.okButton.onClick.Add(new EventDelegate(onBuyConfirmed));
		popupController.popupenabled = true;
	}

	void onBuyConfirmed() {
		// A second OK tap while the popup slides out buys nothing more.
		if (!popupController.popupenabled) {
			return;
		}
		ProfileManager.Coins -= score;
		ProfileManager.PlayerCheckPoints[ProfileManager.DifficultyLevel][number - 1] = 0;
		ProfileManager.saveCheckpoints();
		popupController.popupenabled = false;
		StartCoroutine(gfController.updateButtons());
	}
}
