using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

// The start's command language: one command a line, acting on the running scene as a player would.
public static class Commands
{
    const string Usage = "commands: click NAME [N] | slide NAME VALUE | axis NAME VALUE | key NAME down|up | touch X Y | release | opponent SCORE [finished] | wait SECONDS | show";

    // Runs one command and returns what it prints (empty for most). Every command but show and
    // wait runs one frame after acting, so the game sees the input.
    public static string Run(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        try
        {
            switch (words[0])
            {
                case "click":
                    string error = Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    if (error != null)
                        return error;
                    break;
                case "slide":
                    // A drag sets the slider's value, which runs its onChange.
                    UISlider slider = Reachable<UISlider>(words[1], 1);
                    if (slider == null)
                        return "no slider " + words[1] + " on the screen" + Covered();
                    slider.value = ParseFloat(words[2]);
                    break;
                case "opponent":
                    if (words.Length > 2 && words[2] != "finished")
                        return Usage;
                    Nemesis.SetOpponentScore(int.Parse(words[1]), words.Length > 2);
                    break;
                case "axis":
                    Input.SetAxis(words[1], ParseFloat(words[2]));
                    break;
                case "key":
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[2] == "down");
                    break;
                case "touch":
                    Input.SetTouch(new Vector2(ParseFloat(words[1]), ParseFloat(words[2])));
                    break;
                case "release":
                    Input.ReleaseTouch();
                    break;
                case "wait":
                    Engine.Run(ParseFloat(words[1]));
                    return "";
                case "show":
                    return Show();
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return Usage;
        }
        Engine.Frame();
        return "";
    }

    static float ParseFloat(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // A tap on the Nth (in the order of the hierarchy) button of that name that a tap reaches.
    static string Click(string name, int n)
    {
        UIButton button = Reachable<UIButton>(name, n);
        if (button == null)
            return "no button " + name + (n > 1 ? " " + n : "") + " on the screen" + Covered();
        button.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return null;
    }

    // The Nth active T of that name on the screen; copies made by Instantiate answer to their prefab's
    // name too. While a popup is open, its darkener covers all but the popup's own.
    static T Reachable<T>(string name, int n) where T : Component
    {
        List<T> found = new List<T>();
        List<Transform> popups = OpenPopups();
        foreach (GameObject go in ActiveObjectsInOrder())
        {
            T t = go.GetComponent<T>();
            if ((go.name == name || go.name == name + "(Clone)") && t != null && OnScreen(go.transform.position)
                && (popups.Count == 0 || popups.Exists(p => go.transform.IsChildOf(p))))
                found.Add(t);
        }
        return n >= 1 && n <= found.Count ? found[n - 1] : null;
    }

    // The popups whose darkener's collider is on (popupwindowController turns it on while open).
    static List<Transform> OpenPopups()
    {
        List<Transform> open = new List<Transform>();
        foreach (popupwindowController popup in UnityEngine.Object.FindObjectsOfType<popupwindowController>())
        {
            if (popup.popupdarkener.GetComponent<BoxCollider2D>().enabled)
                open.Add(popup.transform);
        }
        return open;
    }

    static string Covered()
    {
        return OpenPopups().Count > 0 ? " (an open popup covers the rest)" : "";
    }

    // Active scene objects, each root followed by its children in order.
    static List<GameObject> ActiveObjectsInOrder()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
                AddTree(t, list);
        }
        return list;
    }

    static void AddTree(Transform t, List<GameObject> list)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
            AddTree(t.GetChild(i), list);
    }

    // What the player sees: the labels on the 1920x1080 screen, the buttons there (locked: disabled), the stars
    // lit, the texts in the game's world in the camera's view, the in-game messages, the open popup, the music
    // and the player's state.
    static string Show()
    {
        // An open popup's text has a line of its own.
        List<UILabel> popupTexts = new List<UILabel>();
        foreach (popupwindowController popup in UnityEngine.Object.FindObjectsOfType<popupwindowController>())
        {
            if (popup.popupenabled)
                popupTexts.Add(popup.scrollViewLabel);
        }
        StringBuilder labels = new StringBuilder();
        StringBuilder buttons = new StringBuilder();
        StringBuilder stars = new StringBuilder();
        GUIController gui = UnityEngine.Object.FindObjectOfType<GUIController>();
        foreach (GameObject go in ActiveObjectsInOrder())
        {
            if (!OnScreen(go.transform.position))
                continue;
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text) && !popupTexts.Contains(label))
                labels.Append(labels.Length > 0 ? " | " : "").Append(Plain(label.text));
            UIButton button = go.GetComponent<UIButton>();
            if (button != null)
                buttons.Append(buttons.Length > 0 ? " " : "").Append(go.name.Replace("(Clone)", "")).Append(button.isEnabled ? "" : "(locked)");
            // The HUD's stars, and each checkpoint button's.
            CheckPointButtonController checkpoint = go.GetComponent<CheckPointButtonController>();
            if (checkpoint != null)
                stars.Append(Lit(checkpoint.stars));
            if (gui != null && go == gui.HUD_StarsBar.gameObject)
                stars.Append(Lit(gui.HUD_star1, gui.HUD_star2, gui.HUD_star3));
        }
        StringBuilder texts = new StringBuilder();
        Camera camera = Camera.main;
        foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            Vector3 v = camera != null ? camera.WorldToViewportPoint(mesh.transform.position) : Vector3.zero;
            if (v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && mesh.color.a > 0 && mesh.text.Trim().Length > 0)
                texts.Append(texts.Length > 0 ? " | " : "").Append(Plain(mesh.text));
        }
        StringBuilder text = new StringBuilder();
        if (labels.Length > 0)
            text.Append("labels: ").Append(labels).Append('\n');
        if (buttons.Length > 0)
            text.Append("buttons: ").Append(buttons).Append('\n');
        if (stars.Length > 0)
            text.Append("stars:").Append(stars).Append('\n');
        if (texts.Length > 0)
            text.Append("texts: ").Append(texts).Append('\n');
        foreach (inGameMessageController messages in UnityEngine.Object.FindObjectsOfType<inGameMessageController>())
        {
            GUIText fixedMessage = messages.GetComponent<GUIText>();
            if (fixedMessage != null && fixedMessage.enabled && fixedMessage.text.Trim().Length > 0)
                text.Append("message: ").Append(Plain(fixedMessage.text)).Append('\n');
        }
        foreach (GameObject message in GameObject.FindGameObjectsWithTag("ingameMessage"))
        {
            GUIText guiText = message.GetComponent<GUIText>();
            if (guiText != null && guiText.enabled)
                text.Append("message: ").Append(Plain(guiText.text)).Append('\n');
        }
        foreach (UILabel popupText in popupTexts)
            text.Append("popup: ").Append(Plain(popupText.text)).Append('\n');
        // The store's answer to the last purchase (the shop's code leaves it unhandled).
        if (OnePF.OpenIAB.LastSku != null)
            text.Append("store: purchase of ").Append(OnePF.OpenIAB.LastSku).Append(OnePF.OpenIAB.LastPaid ? " paid" : " answered unpaid").Append('\n');
        AudioSource music = MusicController.instance != null ? MusicController.instance.GetComponent<AudioSource>() : null;
        if (music != null && music.isPlaying)
            text.Append(string.Format(CultureInfo.InvariantCulture, "music: {0} volume {1:0.##}\n", music.clip.name, music.volume));
        PlayerController pc = UnityEngine.Object.FindObjectOfType<PlayerController>();
        if (pc != null)
        {
            Vector3 p = pc.transform.position;
            text.Append(string.Format(CultureInfo.InvariantCulture,
                "player: health {0:0.#} shield {1:0.#} ammo {2:0.#} speed {3:0.##} position ({4:0.##}, {5:0.##}) score {6} coins {7}\n",
                pc.health, pc.shield, pc.bulletNum, pc.Speed, p.x, p.y, GUIController.score + GUIController.scorebonus, GUIController.coin));
        }
        // The platform SDK sample's player (play sample).
        ExampleplayerController sample = UnityEngine.Object.FindObjectOfType<ExampleplayerController>();
        if (sample != null)
        {
            Vector3 p = sample.transform.position;
            text.Append(string.Format(CultureInfo.InvariantCulture, "player: position ({0:0.##}, {1:0.##}) score {2}\n", p.x, p.y, ExampleGameController.Score));
        }
        return text.ToString().TrimEnd('\n');
    }

    // The lit stars of a row, as " 2/3".
    static string Lit(params UISprite[] row)
    {
        return " " + Array.FindAll(row, star => star.gameObject.activeSelf).Length + "/" + row.Length;
    }

    // NGUI's virtual screen: 1920x1080 with the origin at its centre.
    static bool OnScreen(Vector3 p)
    {
        return Mathf.Abs(p.x) <= 960 && Mathf.Abs(p.y) <= 540;
    }

    // The text as shown: colour codes dropped, one line.
    static string Plain(string s)
    {
        s = Regex.Replace(s, @"\[([0-9a-fA-F]{6}|-)\]", "");
        s = Regex.Replace(s, @"\s*\n\s*", " / ");
        return Regex.Replace(s, @"\s+", " ").Trim();
    }
}
