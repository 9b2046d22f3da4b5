/*
 * Animates a modal popup driven by the popupenabled flag. When the flag turns true, Update enables
 * the darkener's collider, tweens the window to the origin and fades the darkener in; the text
 * given to setScrollViewText appears only after that tween finishes. When the flag turns false,
 * the tween plays in reverse. Once it ends, onOutAnimFinished clears the text, resets the scroll
 * view, restores the default buttons with only cancel wired to close, and removes the tween so the
 * next opening builds a new one.
 */
using UnityEngine;

public class popupwindowController : MonoBehaviour {

    public UIScrollView scrollView;
    public UILabel scrollViewLabel;

    public UIButton okButton;
    public UIButton cancelButton;
    public UIButton additionalButton;
    public UILabel okButtonLabel;
    public UILabel cancelButtonLabel;
    public UILabel additionalButtonLabel;
    public UISprite popupWindow;
    public UISprite popupdarkener;

    
    /// <summary>
    /// Callers open and close the popup by setting this flag; Update reacts on the next frame.
    /// </summary>
    public bool popupenabled = false;
    /// <summary>
    /// Records which change of popupenabled has already been handled, so each tween starts only
    /// once per open or close.
    /// </summary>
    bool isWindowInAnimStarted = false;

    /// <summary>
    /// Base for setDepth's draw order; it is shared by all instances and goes back to 30 on every
    /// close.
    /// </summary>
    public static int lastDepth = 30;
    // Use this for initialization
    void Start () {
        scrollViewLabel.fontSize = Mathf.RoundToInt(76.8f);
        // Starting fully transparent gives the first fade-in a clear start.
        popupdarkener.color = new Color32(255, 255, 255, 0);
   
    }
	
	// Update is called once per frame
	void Update () {
        if (popupenabled == true)
        {
            if (isWindowInAnimStarted == false)
            {
                isWindowInAnimStarted = true;

                popupdarkener.GetComponent<BoxCollider2D>().enabled = true;
                // The TweenPosition left on the window here is the one the close path reverses and
                // later destroys.
                TweenPosition.Begin(popupWindow.gameObject, 0.2f, new Vector3(0, 0, 0)).SetOnFinished(new EventDelegate.Callback(onInAnimFinished));
            }
            else
            {
                if (popupdarkener.color.a < 0.99f)
                {
                    // Each frame covers a share of the remaining gap, and the 0.99 cutoff ends the
                    // fade once the darkener is nearly opaque.
                    popupdarkener.color = Color32.Lerp(popupdarkener.color, new Color32(255, 255, 255, 255), Time.deltaTime * 5f);
                }
            }
        }
        else
        {
            
            if(isWindowInAnimStarted)
            {
                isWindowInAnimStarted = false;
                lastDepth = 30;
                popupdarkener.GetComponent<BoxCollider2D>().enabled = false;
               
                // Clearing first drops the onInAnimFinished callback, so playing in reverse does
                // not load the text again.
                popupWindow.GetComponent<TweenPosition>().ClearOnFinished();
                popupWindow.GetComponent<TweenPosition>().AddOnFinished(new EventDelegate.Callback(onOutAnimFinished));
                popupWindow.GetComponent<TweenPosition>().PlayReverse();
            }
            else
            {

                if (popupdarkener.color.a > 0.001f)
                {
                    popupdarkener.color = Color32.Lerp(popupdarkener.color, new Color32(255, 255, 255, 0), Time.deltaTime * 5f);
                }
            }

           
        }

       
        

	}

    /// <summary>
    /// Held until the opening tween ends, then copied into the label by onInAnimFinished.
    /// </summary>
    string mText;
    public void setScrollViewText(string text)
    {
        mText = text;
    }

    public void onCancelClicked()
    {
        popupenabled = false;
    }

    private void onInAnimFinished()
    {
       scrollViewLabel.text = mText;
       // Resetting after the new text is set makes the scroll view work from the new content.
       scrollView.ResetPosition();
        scrollView.panel.clipOffset = new Vector2(0, 0);
    }

    private void onOutAnimFinished()
    {
        // The end state is ok and cancel shown, additional hidden, and no click handlers except
        // cancel's close.
        additionalButton.gameObject.SetActive(true);
        okButton.gameObject.SetActive(true);
        cancelButton.gameObject.SetActive(true);

        scrollViewLabel.text = string.Empty;
        scrollView.gameObject.transform.localPosition = new Vector3(0.0f, 70.0f, 0.0f);
        scrollView.panel.clipOffset = new Vector2(0, 0);
        scrollView.ResetPosition();

        additionalButton.onClick.Clear();
        okButton.onClick.Clear();
        cancelButton.onClick.Clear();
        // Cancel is bound by method name to onCancelClicked, which only clears popupenabled, so
        // the default popup can be closed.
        cancelButton.onClick.Add(new EventDelegate(this, "onCancelClicked"));


        // Removing the tween lets the next opening start a new one with no leftover callbacks.
        Destroy(popupWindow.GetComponent<TweenPosition>());
        additionalButton.gameObject.SetActive(false);
    }

    public void setCancelButtonLabel(string s)
    {
        cancelButtonLabel.text = s;
    }

    public void setOkButtonLabel(string s)
    {
        okButtonLabel.text = s;
    }

    public void setAdditionalButtonLabel(string s)
    {
        additionalButtonLabel.text = s;
    }

    public void enableAdditionalButton()
    {
        additionalButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stacks the popup parts above lastDepth in a fixed order, from the darkener at the bottom to
    /// the ok label at the top; with the default of 30 that is 31 through 37. Each button needs a
    /// child named Label.
    /// </summary>
    public void setDepth()
    {
        popupdarkener.depth = lastDepth+ 1;
        popupWindow.depth = lastDepth + 2;

        scrollViewLabel.depth = lastDepth + 3;

        okButton.transform.GetComponent<UISprite>().depth = lastDepth + 4;
        cancelButton.transform.GetComponent<UISprite>().depth = lastDepth + 5;

        cancelButton.transform.FindChild("Label").GetComponent<UILabel>().depth = lastDepth + 6;
        okButton.transform.FindChild("Label").GetComponent<UILabel>().depth = lastDepth + 7;
    }
}
