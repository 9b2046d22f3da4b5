/*
 * Slides a button between startPos and endPos with NGUI position tweens, and dims its label while
 * the button is disabled. Another script sets startAnim, and optionally onfinished, and Update
 * starts one tween on the next frame. The tween goes towards endPos, or back to startPos when
 * reverse is set. onAnimEnded then flips reverse so the next trigger goes the other way, drops
 * onfinished so it runs only once, and hides the button if the tween left it past the left edge.
 */
using UnityEngine;

public class GUI_buttonAnimController : MonoBehaviour {
    
    public Vector3 startPos;
    public Vector3 endPos;
    public bool startAnim = false;
    public float animduration = 0.2f;
    public bool reverse = false;
    public EventDelegate onfinished;
    public UILabel label;
    
    
    private Color labelColor;
    private UIButton button;
    private bool isInEnabledState;
    private bool isVisible;
    
    void Start() {
        this.button = this.GetComponent<UIButton>();
        // The label starts in its enabled colour, so a button disabled at start is dimmed too.
        this.isInEnabledState = true;
        this.transform.localPosition = startPos;
        this.labelColor = label.color;
    }
    
	void OnEnable () {
        
    }
	
	// Update is called once per frame
	void Update () {
        // update label color
        if (!button.isEnabled) {
            
            // isInEnabledState makes each colour tween start only when the enabled state changes,
            // not on every frame.
            if (isInEnabledState) {
                isInEnabledState = false;
                // Multiplying by an opaque grey scales red, green and blue to 40% and keeps alpha,
                // so white becomes (0.4, 0.4, 0.4, 1).
                TweenColor.Begin(label.gameObject, 0.1f, labelColor * new Color(0.4f, 0.4f, 0.4f));
            }
            
        } else {
            if (!isInEnabledState) {
                isInEnabledState = true;
                TweenColor.Begin(label.gameObject, 0.1f, labelColor);
            }
        }
        
        if (startAnim) {
            // Cleared at once so that one request starts exactly one tween.
            startAnim = false;
            TweenPosition tw = null;
            
            if (reverse) {
                tw = TweenPosition.Begin(this.gameObject, this.animduration, startPos);
            } else {
                tw = TweenPosition.Begin(this.gameObject, this.animduration, endPos);
            }
            
            if (onfinished != null) {
                tw.AddOnFinished(onfinished);
            }
            tw.AddOnFinished(new EventDelegate.Callback(onAnimEnded));
        }
	}
    
    public void onAnimEnded() {
        this.reverse = !this.reverse;
        if (onfinished != null) {
            this.GetComponent<TweenPosition>().RemoveOnFinished(onfinished);
            onfinished = null;
        }
        this.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(onAnimEnded)));
        // The button counts as gone once its right edge is left of x = 0: x = -200 with sprite
        // width 300 gives -200 + 150 = -50, so its key binding is switched off and the object is
        // deactivated.
        if (this.transform.localPosition.x + this.GetComponent<UISprite>().width/2f < 0) {
            if (this.GetComponent<UIKeyBinding>() != null) {
                this.GetComponent<UIKeyBinding>().enabled = false;
            }
            this.gameObject.SetActive(false);
        } else {
            if (this.GetComponent<UIKeyBinding>() != null) {
                this.GetComponent<UIKeyBinding>().enabled = true;
            }
        }
    }
}
