/*
 * Builds and refreshes a scrollable grid of checkpoint buttons, five per row, for the current
 * difficulty in ProfileManager. generateCheckPointTable is a coroutine that takes buttons from the
 * ObjectPooler on this object and fills each CheckPointButtonController from the checkpoint values
 * and best scores. It also prices the locked checkpoints and springs the panel to a chosen row.
 * updateButtons repeats the same classification over the stored buttons list, so it needs
 * generateCheckPointTable to have run first. removeGridChildren hands all buttons back to the pool
 * container, and with Constants.FUNBOX set, controller navigation is wired between buttons and
 * Update keeps the selected one scrolled into view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameFlowController : MonoBehaviour {

    public UIGrid grid;
    public UIPanel scrollView;
    public GUIController guicontroller;
    public UIScrollBar scrollbar;
    public popupwindowController popupController;
    public GameObject loadingLabel;
    public Transform poolcontainer;
    
    
    private ObjectPooler buttonpooler;
    private float scrollWidth;
    /// <summary>
    /// Buttons in grid order; index i matches checkpoint i of the current difficulty, which
    /// updateButtons and the navigation wiring rely on.
    /// </summary>
    private List<GameObject> buttons;
    /// <summary>
    /// Target y for the panel spring after a build or refresh; it starts at half a cell height and
    /// is overwritten as rows are classified.
    /// </summary>
    private float scrolltoOffset;
    private bool shouldAnimate;
    private SpringPanel sp;
    /// <summary>
    /// Button that gets controller focus when the stick is first used; it is chosen during a build
    /// or refresh.
    /// </summary>
    private GameObject defaultSelectedButton;
    
	// Use this for initialization
	void Start () {
        this.buttonpooler = this.GetComponent<ObjectPooler>();
	}
	
	// Update is called once per frame
	void Update () {
        if (this.shouldAnimate) {
            this.shouldAnimate = false;
        }
        
        if (Constants.FUNBOX) {
            // init selected button
            if (this.defaultSelectedButton != null) {
                // The first stick movement with nothing focused puts NGUI into controller mode and
                // focuses the default button; axis values within 0.0001 of zero count as no input.
                if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.0001f || Mathf.Abs(Input.GetAxis("Vertical")) > 0.0001f) {
                    if (UICamera.selectedObject == null) {
                        UICamera.currentScheme = UICamera.ControlScheme.Controller;
                        UICamera.selectedObject = this.defaultSelectedButton;
                    }
                }
            }
            
            if (Input.GetAxis("Horizontal") != 0f || Input.GetAxis("Vertical") != 0f) {
                if (UICamera.selectedObject != null) {
                    // When the focused checkpoint button lies outside the panel's visible area,
                    // the scroll waits for the panel's next geometry update. It then springs the
                    // panel to y = -localPosition.y + cellHeight / 2, so the button's row is
                    // brought into view.
                    if (UICamera.selectedObject.name.Contains("GUI_ChpointButton") &&
                        !this.scrollView.IsVisible(UICamera.selectedObject.transform.localPosition)) {
                        
                        this.scrollView.onGeometryUpdated =  delegate() {
                            SpringPanel.Begin(this.scrollView.gameObject, new Vector3(0, -UICamera.selectedObject.transform.localPosition.y + grid.cellHeight/2,0), 10).onFinished = this.scrolledto;
                        };
                    }
                }
            }
        }
	}
    
    /// <summary>
    /// Runs when that spring finishes and clears the handler, so later geometry updates do not
    /// scroll the panel again.
    /// </summary>
    private void scrolledto() {
        this.scrollView.onGeometryUpdated = null;
    }
    
    public void removeGridChildren() {
        this.popupController.cancelButton.gameObject.GetComponent<UIKeyNavigation>().enabled = false;
        this.popupController.okButton.gameObject.GetComponent<UIKeyNavigation>().enabled = false;
        
        // Reparenting a child removes it from the grid, so GetChild(0) reaches every child in
        // turn. Deactivating them is what lets ObjectPooler.getPooledObject hand them out again.
        while (this.grid.gameObject.transform.childCount > 0) {
            Transform child = this.grid.gameObject.transform.GetChild(0);
            child.parent = this.poolcontainer;
            child.gameObject.SetActive(false);
            
        }
        // Scroll offset, panel position and cell sizes are reset so that the next build starts
        // from the top.
        this.scrollView.clipOffset = new Vector2(0, 0);
        this.scrollView.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        this.grid.cellWidth = 0;
        this.grid.cellHeight = 0;
        this.grid.Reposition();
        this.grid.transform.localPosition = Vector3.zero;
        this.shouldAnimate = false;
        
    }
    
    public IEnumerator generateCheckPointTable() {
        
        // Builds one button per frame, yielding at the end of each pass, and keeps the loading
        // label shown until every button is placed.
        this.loadingLabel.SetActive(true);
        
        int difflevel = ProfileManager.DifficultyLevel;
        
        
        this.buttons = new List<GameObject>();
        this.defaultSelectedButton = null;
        
        // Cells are 1742.3837 / 5 = 348.48 units, so scrolltoOffset starts at 174.24. The locked
        // checkpoint branch reads that start value as "not yet moved".
        this.scrollWidth = 1742.3837f;
        this.grid.cellWidth = this.grid.cellHeight = this.scrollWidth / 5f;
        
        this.scrolltoOffset = this.grid.cellHeight / 2f;
        
        
        List<List<int>> playercheckpoints = ProfileManager.PlayerCheckPoints;
        
        List<List<int>> playerbestscores = ProfileManager.PlayerCheckpointBestScores;
        
        int numofEmptyCheckpoints = 0;
        int numOfAvailableChkpoints = 0;
        for (int i = 0; i < playercheckpoints[difflevel].Count; i++)
        {
            GameObject chkpointButton = this.buttonpooler.getPooledObject();
            chkpointButton.transform.parent = this.grid.transform;
            // Every button gets the same uniform scale, 1742.3837 / 7 / 324, about 0.768.
            float xscale = this.scrollWidth/ 7 / 324;
            chkpointButton.transform.localScale = new Vector3(xscale, xscale, 1);
            CheckPointButtonController chpbc = chkpointButton.GetComponent<CheckPointButtonController>();
            chpbc.label = i + 1;
            chpbc.score = playerbestscores[difflevel][i];
            chpbc.guicontroller = this.guicontroller;
            chpbc.gfController = this;
            // A checkpoint value above 0 is the stars earned, 0 is open but unplayed, and below 0
            // is locked; any value of 0 or more counts as available.
            if (playercheckpoints[difflevel][i] > -1) {
                numOfAvailableChkpoints++;
            }
            if (playercheckpoints[difflevel][i] > 0) {
                chpbc.starsOn = playercheckpoints[difflevel][i];
                chkpointButton.GetComponent<UIButton>().isEnabled = true;
            } else if (playercheckpoints[difflevel][i] > -1) {
                // Each open checkpoint moves the target to its row (integer division by 5), so the
                // last open one wins and also becomes the default button.
                this.scrolltoOffset = (i / 5) * this.grid.cellHeight;
                // Rows at or past (Count - 5) / 5 target one row higher. With 20 checkpoints the
                // bound is 3.0, so index 17 on row 3 gives 2 * cellHeight.
                if ((i / 5) >= (playercheckpoints[difflevel].Count - 5) / 5f) {
                    this.scrolltoOffset -= this.grid.cellHeight;
                }
                chpbc.starsOn = 0;
                chkpointButton.GetComponent<UIButton>().isEnabled = true;
                
                if (Constants.FUNBOX) {
                    this.defaultSelectedButton = chkpointButton;
                    UICamera.currentScheme = UICamera.ControlScheme.Controller;
                    UICamera.selectedObject = this.defaultSelectedButton;
                }
                    
                numofEmptyCheckpoints++;
            } else {
                numofEmptyCheckpoints++;
                // A locked checkpoint picks the row and the default button only while nothing so
                // far is available and the target is still unmoved.
                if (numOfAvailableChkpoints == 0 && this.scrolltoOffset == this.grid.cellHeight/2f) {
                    if (Constants.FUNBOX) {
                        this.defaultSelectedButton = chkpointButton;
                        UICamera.currentScheme = UICamera.ControlScheme.Controller;
                        UICamera.selectedObject = this.defaultSelectedButton;
                    }
                    this.scrolltoOffset = (i / 5) * this.grid.cellHeight;
                }
                // numofEmptyCheckpoints counts open and locked checkpoints so far, this one
                // included, so the price rises by one continuePrice per step. With values 3, 0,
                // -1, -1 the locked ones cost 1 and 2 times continuePrice, and a locked one with
                // no open one before it costs 0.
                int price = Mathf.RoundToInt(GUIController.continuePrice *  (numofEmptyCheckpoints-1));
                
                // A locked button stays disabled while the player's coins are below its price, but
                // it is still marked buyable, and score carries the price.
                if (ProfileManager.Coins < price) {
                    chkpointButton.GetComponent<UIButton>().isEnabled = false;
                } else {
                    chkpointButton.GetComponent<UIButton>().isEnabled = true;
                }
                chpbc.isBuyable = true;
                chpbc.score = price;
                chpbc.popupController = this.popupController;
            }
            this.buttons.Add(chkpointButton);
            
            chkpointButton.SetActive(true);
            this.grid.Reposition();
            yield return null;
        }

        // Once every button is placed, the panel springs to scrolltoOffset.
        SpringPanel.Begin(this.scrollView.gameObject, new Vector3(0, this.scrolltoOffset, 0), 10);
        
        if (Constants.FUNBOX) {
            // Wires controller navigation as a wrapping grid with rows of five. It indexes i + 5
            // and Count - 5 + i, so it needs at least ten buttons.
            for (int i = 0; i < this.buttons.Count; i++) {
                UIKeyNavigation buttonkn = this.buttons[i].GetComponent<UIKeyNavigation>();
                if (buttonkn != null) {
                    if (i < 5) {
                        // Top-row buttons go up to the button at the same offset among the last
                        // five; with 32 buttons, index 2 goes up to index 29.
                        buttonkn.onUp = this.buttons[this.buttons.Count - 5 + i];
                        buttonkn.onDown = this.buttons[i + 5];
                    } else if (i > this.buttons.Count - 1 - 5) {
                        buttonkn.onUp = this.buttons[i - 5];
                        // Buttons among the last five go down to the start of the list; with 32
                        // buttons, index 29 goes down to 29 - 27 = 2.
                        buttonkn.onDown = this.buttons[( i - ( this.buttons.Count - 5) )];
                    } else {
                        buttonkn.onUp = this.buttons[i - 5];
                        buttonkn.onDown = this.buttons[i + 5];
                    }
                    
                    // Buttons in the fifth column get onRight to the next button, or to index 0
                    // for the final button.
                    if ((i+1) % 5 == 0) {
                        if (i < this.buttons.Count - 1) {
                            buttonkn.onRight = this.buttons[i+1];
                        } else {
                            buttonkn.onRight = this.buttons[0];
                        }
                    }
                    
                    // Buttons in the first column get onLeft to the previous button, and index 0
                    // goes to the last button.
                    if (i % 5 == 0) {
                        if (i > 0) {
                            buttonkn.onLeft = this.buttons[i-1];
                        } else {
                            buttonkn.onLeft = this.buttons[this.buttons.Count - 1];
                        }
                    }
                }
            }
        }
        // If no branch picked a default button, focus falls back to the first one.
        if (Constants.FUNBOX && this.defaultSelectedButton == null) {
            this.defaultSelectedButton = this.buttons[0];
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            UICamera.selectedObject = this.defaultSelectedButton;
        }
        this.shouldAnimate = true;
        this.loadingLabel.SetActive(false);
        
    }
    
    /// <summary>
    /// Refreshes the existing buttons in place, one per frame. The checkpoint lists must hold at
    /// least buttons.Count entries for the current difficulty.
    /// </summary>
    public IEnumerator updateButtons() {
        this.loadingLabel.SetActive(true);
        // Reset so the locked-checkpoint rule below sees an unmoved target. defaultSelectedButton
        // is not reset and keeps its earlier value unless a branch below replaces it.
        this.scrolltoOffset = this.grid.cellHeight / 2f;
        List<List<int>> playercheckpoints = ProfileManager.PlayerCheckPoints;
        
        List<List<int>> playerbestscores = ProfileManager.PlayerCheckpointBestScores;
        
        int difflevel = ProfileManager.DifficultyLevel;
        
        int numofEmptyCheckpoints = 0;
        int numOfAvailableChkpoints = 0;
        for (int i = 0; i < this.buttons.Count; i++)
        {
            GameObject chkpointButton = this.buttons[i];
            CheckPointButtonController chpbc = chkpointButton.GetComponent<CheckPointButtonController>();
            // Every button is first cleared to not buyable and disabled, and then each branch
            // enables it again as its value requires.
            chpbc.isBuyable = false;
            chpbc.score = playerbestscores[difflevel][i];
            chkpointButton.GetComponent<UIButton>().isEnabled = false;
            if (playercheckpoints[difflevel][i] > -1) {
                numOfAvailableChkpoints++;
            }
            if (playercheckpoints[difflevel][i] > 0) {
                chpbc.starsOn = playercheckpoints[difflevel][i];
                chkpointButton.GetComponent<UIButton>().isEnabled = true;
            } else if (playercheckpoints[difflevel][i] > -1) {
                this.scrolltoOffset = (i / 5) * this.grid.cellHeight;
                // The same bound as in generateCheckPointTable: for 32 checkpoints it is 5.4.
                if ((i / 5) >= (playercheckpoints[difflevel].Count - 5) / 5f) {
                    this.scrolltoOffset -= this.grid.cellHeight;
                }
                chpbc.starsOn = 0;
                chkpointButton.GetComponent<UIButton>().isEnabled = true;
                if (Constants.FUNBOX) {
                    this.defaultSelectedButton = chkpointButton;
                    UICamera.currentScheme = UICamera.ControlScheme.Controller;
                    UICamera.selectedObject = this.defaultSelectedButton;
                }
                numofEmptyCheckpoints++;
            } else {
                numofEmptyCheckpoints++;
                if (numOfAvailableChkpoints == 0 && this.scrolltoOffset == this.grid.cellHeight/2f) {
                    if (Constants.FUNBOX) {
                        this.defaultSelectedButton = chkpointButton;
                        UICamera.currentScheme = UICamera.ControlScheme.Controller;
                        UICamera.selectedObject = this.defaultSelectedButton;
                    }
                    this.scrolltoOffset = (i / 5) * this.grid.cellHeight;
                }
                int price = Mathf.RoundToInt(GUIController.continuePrice *  (numofEmptyCheckpoints-1));
                
                if (ProfileManager.Coins < price) {
                    chkpointButton.GetComponent<UIButton>().isEnabled = false;
                } else {
                    chkpointButton.GetComponent<UIButton>().isEnabled = true;
                }
                chpbc.isBuyable = true;
                chpbc.score = price;
                chpbc.popupController = this.popupController;
            }
            chkpointButton.SetActive(true);
            this.grid.Reposition();
            yield return null;
        }

        SpringPanel.Begin(this.scrollView.gameObject, new Vector3(0, this.scrolltoOffset, 0), 10);
        if (Constants.FUNBOX && this.defaultSelectedButton == null) {
            this.defaultSelectedButton = this.buttons[0];
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            UICamera.selectedObject = this.defaultSelectedButton;
        }
        this.shouldAnimate = true;
        this.loadingLabel.SetActive(false);
    }
    
    /// <summary>
    /// Switches key navigation on every button; outside FUNBOX it always disables. Enabling also
    /// puts NGUI into controller mode focused on defaultSelectedButton, and the buttons list must
    /// come from an earlier build.
    /// </summary>
    public void toggleUiKeyNavigation(bool val) {
        if (!Constants.FUNBOX) {
            val = false;
        }
        
        if (val) {
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            UICamera.selectedObject = this.defaultSelectedButton;
        }
        for (int i = 0; i < this.buttons.Count; i++) {
            UIKeyNavigation kn = this.buttons[i].GetComponent<UIKeyNavigation>();
            kn.enabled = val;
        }
    }
    
    
    
}
