/*
 * A simpler popup that slides a window in from above the screen. Start sizes the window to about
 * 53 percent of the screen width and the darkener to the full screen, then places the window one
 * screen height above its shown position. Each frame Update starts a 0.2 s position tween toward
 * the shown or hidden spot, chosen by popupenabled, and fades the darkener's alpha toward opaque
 * or clear.
 */
using UnityEngine;

public class popupwindowController2 : MonoBehaviour {

    public UIScrollView scrollView;
    public UIGrid scrollViewContent;
    public UIButton okButton;
    public UIButton cancelButton;
    public UISprite popupWindow;
    public UISprite popupdarkener;

    public bool popupenabled = false;

    // Use this for initialization
    void Start () {
        // Example: a 1920 px wide screen gives 1920 / 1.87 ≈ 1026.7, which rounds to 1027.
        popupWindow.width = Mathf.RoundToInt(Screen.width / 1.87f);
        // The hidden y is the shown y, height / 2, plus Screen.height.
        popupWindow.transform.localPosition = new Vector3(-popupWindow.width / 2, popupWindow.height / 2 + Screen.height, 0);
        popupdarkener.width = Screen.width;
        popupdarkener.height = Screen.height;

        popupdarkener.GetComponent<BoxCollider2D>().enabled = false;
        popupdarkener.color = new Color32(255, 255, 255, 0);

	}
	
	// Update is called once per frame
	void Update () {
        if (popupenabled == true)
        {
            popupdarkener.GetComponent<BoxCollider2D>().enabled = true;
            popupdarkener.color = Color32.Lerp(popupdarkener.color, new Color32(255, 255, 255, 255), Time.deltaTime * 5f);
            // Begin is called every frame, so the window keeps tweening from where it currently is
            // toward the shown spot.
            TweenPosition.Begin(popupWindow.gameObject, 0.2f, new Vector3(popupWindow.transform.localPosition.x, popupWindow.height / 2, 0)).AddOnFinished(new EventDelegate.Callback(onInAnimFinished));
        }
        else
        {
            // The darkener's collider is turned off here, so the closed popup does not catch
            // input.
            popupdarkener.GetComponent<BoxCollider2D>().enabled = false;
            popupdarkener.color = Color32.Lerp(popupdarkener.color, new Color32(255, 255, 255, 0), Time.deltaTime * 5f);
            TweenPosition.Begin(popupWindow.gameObject, 0.2f, new Vector3(popupWindow.transform.localPosition.x, popupWindow.height / 2 + Screen.height, 0));
        }

	}

    private void onInAnimFinished()
    {
        popupWindow.GetComponent<TweenPosition>();
    }

    public void addContent(GameObject item)
    {

    }

    /// <summary>
    /// Expects each button to have a child named Label.
    /// </summary>
    public void setCancelButtonLabel(string s)
    {
        cancelButton.transform.FindChild("Label").GetComponent<UILabel>().text = s;
    }

    public void setOkButtonLabel(string s)
    {
        okButton.transform.FindChild("Label").GetComponent<UILabel>().text = s;
    }
}
