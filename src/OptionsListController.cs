using UnityEngine;

public class OptionsListController : MonoBehaviour {
    
    public UIPanel scrollView;
    public UIGrid grid;
    public UILabel[] optionbuttons;
    public UISprite[] optiontriggers;
    public GameObject backbutton;
    public UISlider[] sliders;
    
    

	void Start () {
        // Lays out the grid on the first geometry update, then reposition unsubscribes itself.
        this.scrollView.onGeometryUpdated += this.reposition;
        
	}
    
    private void reposition() {
        // Rows are 1.3 times the trigger height: height 100 gives 130.
        this.grid.cellHeight = this.optiontriggers[0].height*1.3f;
        this.grid.cellWidth = this.optiontriggers[0].width;
        this.grid.Reposition();
        
        this.scrollView.GetComponent<UIScrollView>().ResetPosition();
        this.scrollView.onGeometryUpdated -= this.reposition;
    }

    void Update () {
        if (Constants.FUNBOX) {
            
            GameObject selectedObject = UICamera.selectedObject;
            
            // In controller mode, the selection falls back to the first trigger when nothing or a
            // non-button is selected.
            if (selectedObject == null) {
                UICamera.selectedObject = optiontriggers[0].gameObject;
                selectedObject = optiontriggers[0].gameObject;
            }
            
            if (selectedObject.GetComponent<UIButton>() == null) {
                UICamera.selectedObject = optiontriggers[0].gameObject;
                selectedObject = optiontriggers[0].gameObject;
            }
            
            // rowOffset is how far the selected row lies below the panel top, after the panel's
            // current scroll.
            float rowOffset = Mathf.Abs(selectedObject.transform.parent.transform.localPosition.y) - this.scrollView.transform.localPosition.y;
            
            // Visible means the row fits fully inside the panel: above 0 and its bottom below
            // scrollView.height.
            bool isVisible = rowOffset > 0f && rowOffset + optiontriggers[0].height < scrollView.height;
            // The back button never triggers scrolling.
            if (!isVisible && selectedObject != this.backbutton) {
                float yoffset = 0;
                if (rowOffset <= 0f) {
                    yoffset = rowOffset;
                } else {
                    // Below the view, for example height 500, trigger 100 and rowOffset 550 give
                    // 550 - 500 + 100 = 150.
                    yoffset = (rowOffset - this.scrollView.height) + optiontriggers[0].height;
                }
                // yoffset is how much further to scroll, so the spring's target is the panel's
                // current position plus yoffset.
                SpringPanel.Begin(scrollView.gameObject, new Vector3(0, this.scrollView.transform.localPosition.y + yoffset, 0), 20f);
                
            }
        }
   }
}
