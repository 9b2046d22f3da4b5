/*
 * Shows two kinds of on-screen text: sliding messages, each spawned as its own GameObject, and one
 * static message on this object's own GUIText. Sliding messages live in four parallel lists;
 * createMessage appends to all of them, and Update slides each one in from the right to x 0.5,
 * counts down its time there, then slides it off to the left and removes it. Start must run before
 * createMessage, because it creates the lists and hides the static text.
 */
using UnityEngine;
using System.Collections.Generic;

public class inGameMessageController : MonoBehaviour
{

    [System.NonSerialized]
    public float animtime = 0;
    [System.NonSerialized]
    public float ypos = 0;
    public Font font;
    
    private GUIText message;
    private bool shouldAnimate = false;

    /// <summary>
    /// Index i in all four lists describes the same message, so every add and remove must touch all
    /// four.
    /// </summary>
    private List<GameObject> activeMessages;
    private List<float> activeAnimTimes;
    private List<float> activeYposes;
    private List<string> activeMessageTexts;

    private void Start()
    {
        activeMessages = new List<GameObject>();
        activeAnimTimes = new List<float>();
        activeYposes = new List<float>();
        activeMessageTexts = new List<string>();

        message = GetComponent<GUIText>();
        message.enabled = false;
    }
	
	// Update is called once per frame
	private void Update () 
	{
        if (activeMessages.Count > 0) //time to animate
        {
            for (int i = 0; i < activeMessages.Count; i++)
            {
                GUIText message = activeMessages[i].GetComponent<GUIText>();
                if (message != null)
                {
                    if (activeAnimTimes[i] > 0) //first, go to center of screen for this long
                    {
                        // Lerp with deltaTime*5 covers a fraction of the remaining distance each
                        // frame (about 8% at 60 fps), so the text only approaches its target,
                        // hence the tolerance checks.
                        message.transform.position = Vector3.Lerp(message.transform.position, new Vector3(0.5f, activeYposes[i], 1), Time.deltaTime*5);
                        Vector3 objPos = message.transform.position;
                        // The timer counts down only once the text is within 0.01 of the center.
                        if (objPos.x - 0.5f < 0.01f)
                            activeAnimTimes[i] -= Time.deltaTime;
                        
                    }
                    else //after animtime has elapsed, animate it back off the screen
                    {
                        message.transform.position = Vector3.Lerp(message.transform.position, new Vector3(-1, activeYposes[i], 1), Time.deltaTime*5);
                        // The message is destroyed once it is within 0.01 of x = -1.
                        if (message.transform.position.x + 1 < 0.01f)
                        {
                            Destroy(activeMessages[i]);
                            activeMessages.RemoveAt(i);
                            activeAnimTimes.RemoveAt(i);
                            activeYposes.RemoveAt(i);
                            activeMessageTexts.RemoveAt(i);
                            // Step back so the entry shifted into slot i is not skipped.
                            i--;
                        }
                    }
                }
            }
        }
	}

    public void StartMessage(string msg, Color color)
    {
        createMessage(msg, color, 0.05f, 2, 0);
        
    }
    
    public void createMessage(string msg, Color col, float yposition = 0.05f, float animtime = 2, int fontsize = 0)
    {
        //test if message with this text is currently being shown
        if (activeMessageTexts.Contains(msg))
        {
            int pos = -1;
            for (int i = 0; i < activeMessageTexts.Count; i++)
            {
                if (activeMessageTexts[i] == msg)
                {
                    pos = i;
                    break;
                }
            }
            if (pos > -1)
            {
                // Only the first entry with the same text is checked; a duplicate is dropped while
                // that entry has more than deltaTime*5 seconds left.
                if (activeAnimTimes[pos] > (Time.deltaTime*5))
                    return;
            }
        }
        GameObject obj = new GameObject("tempingameMessage");
        obj.tag = "ingameMessage";
        GUIText msgTxt = obj.AddComponent<GUIText>();
        if (fontsize == 0)
            msgTxt.fontSize = Mathf.RoundToInt(0.0390625f * Screen.width);
        else
            msgTxt.fontSize = fontsize;
        msgTxt.color = col;
        msgTxt.text = msg;
        msgTxt.font = font;

        msgTxt.alignment = TextAlignment.Center;
        msgTxt.anchor = TextAnchor.MiddleCenter;
        
        // A y position below 0.051 (the default included) stacks the message below those already
        // active: with 2 active, 40 px text and an 800 px screen, 0.1 + 2 * (40 * 1.05 / 800) =
        // 0.205.
        if (activeMessages.Count > 0 && yposition - 0.05f < 0.001f)
        {
           yposition = 0.1f + (activeMessages.Count * ((1.0f/Screen.height) * (msgTxt.GetScreenRect().height*1.05f)));
        }

        activeMessages.Add(obj);
        activeAnimTimes.Add(animtime);
        activeYposes.Add(yposition);
        activeMessageTexts.Add(msg);
        // x = 1 puts the message at the right edge, so Update slides it in.
        obj.GetComponent<GUIText>().transform.position = new Vector3(1, yposition, 1);
    }

    public void showStaticMessage(string msg, Color color, int fontsize = -1)
    {
        Vector3 centerpos = new Vector3(0.5f, 0.5f, 1);
        showStaticMessage(msg, color, centerpos, fontsize);
    }

    public void showStaticMessage(string msg, Color color, Vector3 pos, int fontsize = -1)
    {
        if (message != null)
        {
            message.text = msg;
            message.color = color;
            message.transform.position = pos;
            // -1 selects the same width-based size as createMessage.
            if (fontsize == -1)
                fontsize = Mathf.RoundToInt(0.0390625f * Screen.width);
            message.fontSize = fontsize;
            message.enabled = true;
        }
    }

    public void removeStaticMessage(string msg = "")
    {
        if (message != null)
        {
            if (message.enabled)
            {
                // An empty string hides any static text; otherwise only an exact text match is
                // hidden.
                if (msg.Length == 0)
                    message.enabled = false;
                else
                {
                    if (message.text.Equals(msg))
                    {
                        message.enabled = false;
                    }
                }
            }
        }
    }

    public void removeStaticMessage(int length)
    {
        if (message != null)
        {
            // Hides the static text only if its length equals the given length.
            if (message.enabled && message.text.Length == length)
            {
                message.enabled = false;
            }
        }
    }
}
