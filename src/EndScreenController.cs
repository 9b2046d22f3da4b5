using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The single-player end screen: the run's figures, a record mark, and the continue, restart and
/// (online) shop buttons whose handlers GUIController hands over.
/// </summary>
public class EndScreenController : MonoBehaviour {

	public UILabel distanceLabel;
	public UILabel scoreLabel;
	public UILabel coinsLabel;
	public GameObject newRecord;
	public UIButton continueButton;
	public UIButton restartButton;
	public UIButton shopButton;

	private bool recordShown;

	void Awake () {
		newRecord.SetActive(recordShown);
		// GUIController shows the shop button only while online.
		shopButton.gameObject.SetActive(false);
	}

	// Hidden for a new run, the screen forgets the last run's record and shop button.
	void OnDisable () {
		wasNewRecord = false;
		shopButton.gameObject.SetActive(false);
	}

	public bool wasNewRecord {
		get { return recordShown; }
		set {
			recordShown = value;
			newRecord.SetActive(value);
		}
	}

	public void setLabels(string distance, string score, string coins) {
		distanceLabel.text = distance;
		scoreLabel.text = score;
		coinsLabel.text = coins;
	}

	/// <summary>
	/// Binds the handlers by position: continue, restart and, when given, shop.
	/// </summary>
	public void setEvents(List<EventDelegate> events) {
		continueButton.onClick.Clear();
		continueButton.onClick.Add(events[0]);
		restartButton.onClick.Clear();
		restartButton.onClick.Add(events[1]);
		shopButton.onClick.Clear();
		if (events.Count > 2) {
			shopButton.onClick.Add(events[2]);
		}
	}

	/// <summary>
	/// true slides the screen in from above, false slides it out and hides it.
	/// </summary>
	public bool isEnabled {
		set {
			GUIController.isEndScreenVisible = value;
			if (value) {
				gameObject.SetActive(true);
				transform.localPosition = new Vector3(0, 1080, 0);
				TweenPosition.Begin(gameObject, Constants.GUIAnimTime, Vector3.zero).ClearOnFinished();
			} else {
				TweenPosition.Begin(gameObject, Constants.GUIAnimTime, new Vector3(0, 1080, 0)).SetOnFinished(() => {
					gameObject.SetActive(false);
				});
			}
		}
	}
}
