/*
 * Builds the scene-0 interface in code and returns the GUIController whose public fields point at
 * the objects made for it. Build first copies the race's prefabs and scene objects into the
 * controller, then hands that same controller to each section builder, which fills its own fields.
 * Every object comes from the Node, Sprite, Label and Button helpers at the bottom. Windows that
 * are not showing start either one screen above (Off) or one screen right (Right), or are
 * deactivated. One order matters: the checkpoint selector is built early, but its popup can only
 * be wired after the general popup exists.
 */
using System.Collections.Generic;
using UnityEngine;

// The menus, HUD, popups, end screens and checkpoint selector of scene 0, built as the editor scene
// holds them: objects named after the GUIController fields they fill, laid out on NGUI's 1920x1080
// virtual screen (origin at its centre), public fields wired and buttons bound before Awake.
public static class GuiScene
{
    /// <summary>
    /// With the screen's top edge at 540, a window here is fully above it: a 500-tall window
    /// centred at 1080 spans 830 to 1330.
    /// </summary>
    const float Off = 1080;      // y of a window waiting above the screen
    /// <summary>
    /// A 600-wide button centred at 1920 spans 1620 to 2220, past the right edge at 960.
    /// Commands.OnScreen rejects its centre, so it cannot be clicked there.
    /// </summary>
    const float Right = 1920;    // x of a menu waiting right of the screen

    /// <summary>
    /// race must have a level generator: it is dereferenced below to hand it this controller.
    /// </summary>
    public static GUIController Build(RaceScene race)
    {
        // Created at the origin, so the local positions given to its children are also their
        // screen positions.
        GameObject root = new GameObject("GUI_ngui_root");
        GUIController gui = root.AddComponent<GUIController>();
        gui.GUI_ngui_root = root;
        gui.buttonSFX = new AudioClip("buttonSFX", 0.2f);
        gui.HUD_height = 150;
        // The two disabled colours are the same grey. Only the enabled colours differ between
        // normal (amber) and hard (red).
        gui.normalEnabledColor = new Color32(255, 200, 0, 255);
        gui.normalDisabledColor = new Color32(110, 110, 110, 255);
        gui.hardEnabledColor = new Color32(255, 60, 40, 255);
        gui.hardDisabledColor = new Color32(110, 110, 110, 255);

        gui.playerPrefab = race.playerPrefabs;
        gui.player2Prefab = race.dronePrefab;
        gui.opponentVehicle = race.opponentVehicle;
        gui.mainLight = race.mainLight;
        gui.ambient1 = race.ambient1;
        gui.ambient2 = race.ambient2;
        gui.levelgenerator = race.levelGenerator;
        // The back-reference means the controller and the level generator each hold the other.
        race.levelGenerator.guicontroller = gui;

        BuildMenus(gui, root.transform);
        BuildSettings(gui, root.transform);
        // Kept so its popupController can be set once generalPopupWindow has been built below.
        GameFlowController checkpoints = BuildCheckpointSelector(gui, root.transform);
        BuildHud(gui, root.transform);
        BuildEndScreens(gui, root.transform);
        // The exit window waits above the screen (no code opens it); its button closes it.
        GameObject exitWindow = Sprite("GUI_ExitConfirmWindow", root.transform, 0, Off, 900, 500).gameObject;
        // The question sits 100 above the window's centre and the cancel button 120 below it.
        Label("Label", exitWindow.transform, "Are you sure you want to quit?", 0, 100);
        Button("GUI_ExitConfirmWindow_cancelButton", exitWindow.transform, 0, -120, "Cancel", On(gui, "buttonClick"), On(gui, "OnExitWindowCancelPress"));
        gui.GUI_ExitConfirmWindow = exitWindow;
        // The popups lie over everything else.
        gui.statisticsPopupWindow = Popup("statisticsPopupWindow", root.transform, gui);
        gui.generalPopupWindow = Popup("generalPopupWindow", root.transform, gui);
        // Until this line the selector has no popup to open.
        checkpoints.popupController = gui.generalPopupWindow;

        // The in-game messages: the fixed one is this object's GUIText, placed in viewport space.
        GameObject messages = new GameObject("inGameMessage");
        // In viewport space, x and y of 0.5 are the screen's centre. Commands.Show prints this
        // object's GUIText as a "message:" line whenever it is enabled and not blank.
        messages.transform.position = new Vector3(0.5f, 0.5f, 1);
        // Must exist before inGameMessageController is added, because Show reads it through
        // GetComponent<GUIText>.
        messages.AddComponent<GUIText>();
        gui.ingameMessage = messages.AddComponent<inGameMessageController>();
        gui.ingameMessage.font = new Font("messageFont");

        // The legacy touch fire button at the bottom-left corner; shown when a race starts.
        GameObject fire = new GameObject("fireButton");
        gui.fireButton = fire.AddComponent<GUITexture>();
        // Inactive, so Commands.Show and Reachable skip it until it is switched on.
        fire.SetActive(false);

        gui.fullScreenRedTexture = Sprite("fullScreenRedTexture", root.transform, 0, 0, 1920, 1080);
        // Alpha 0 keeps the full-screen overlay invisible until its alpha is raised.
        gui.fullScreenRedTexture.color = new Color(1, 0, 0, 0);
        // Black at first: GUIController fades it out when the scene is up.
        gui.loadingscreen = Sprite("loadingscreen", root.transform, 0, 0, 1920, 1080);
        // It covers the whole 1920x1080 screen and is opaque until faded.
        gui.loadingscreen.color = Color.black;
        return gui;
    }

    // Main, difficulty and options menus, the best score and the coins (GUI_ngui).
    static void BuildMenus(GUIController gui, Transform root)
    {
        // At the origin, so each menu's position below is also its screen position.
        GameObject menus = Node("GUI_ngui", root, 0, 0);
        gui.GUI_ngui = menus;

        // Top-left corner. The labels at -120 and 60 land at x -880 and -700, inside the left edge
        // at -960.
        GameObject highscore = Node("GUI_ngui_highscore", menus.transform, -760, 470);
        Label("highscoreTitle", highscore.transform, "Best", -120, 0);
        Label("highscoreText", highscore.transform, "0", 60, 0);
        gui.GUI_ngui_highscore = highscore;
        // The mirror of the best-score block, in the top-right corner.
        GameObject coins = Node("GUI_ngui_coins", menus.transform, 760, 470);
        Label("coinTitle", coins.transform, "Coins", -120, 0);
        Label("coinText", coins.transform, "0", 60, 0);
        gui.GUI_ngui_coins = coins;

        // GUIController.Start places options, quit and (when shown) continue one 211-unit slot apart.
        GameObject main = Node("GUI_ngui_main_menu", menus.transform, 0, 0);
        gui.GUI_ngui_main_menu = main;
        // Its slide, idle until a button starts it: GUIController.Start clears its callbacks when
        // it reopens the options menu (menuLevel 2) before anything has slid.
        main.AddComponent<TweenPosition>().enabled = false;
        // Play sits two slots up at 422. Continue and options both start at 211 and overlap until
        // GUIController.Start spreads them.
        gui.GUI_ngui_playButton = MenuButton(gui, "GUI_ngui_playButton", main, 422, "Play", "OnPlayButtonPress");
        gui.GUI_ngui_continueButton = MenuButton(gui, "GUI_ngui_continueButton", main, 211, "Continue", "onContinueButtonPressed");
        // A child of the continue button, 60 below its centre. Its empty text keeps it out of
        // Show's labels until it is filled.
        gui.GUI_ngui_continueButtonPriceLabel = Label("GUI_ngui_continueButtonPriceLabel", gui.GUI_ngui_continueButton.transform, "", 0, -60);
        gui.GUI_ngui_optionsButton = MenuButton(gui, "GUI_ngui_optionsButton", main, 211, "Options", "OnOptionsButtonPress");
        gui.GUI_ngui_quitButton = MenuButton(gui, "GUI_ngui_quitButton", main, 0, "Quit", "OnQuitButtonPress");

        // Its buttons run 200 apart, from 300 down to -300.
        GameObject difficulty = Node("GUI_ngui_difficulty_menu", menus.transform, Right, 0);
        gui.GUI_ngui_difficulty_menu = difficulty;
        gui.GUI_ngui_easyButton = MenuButton(gui, "GUI_ngui_easyButton", difficulty, 300, "Easy", "OnEasyButtonPressed");
        gui.GUI_ngui_normalButton = MenuButton(gui, "GUI_ngui_normalButton", difficulty, 100, "Normal", "OnNormalButtonPressed");
        gui.GUI_ngui_hardButton = MenuButton(gui, "GUI_ngui_hardButton", difficulty, -100, "Hard", "OnHardButtonPressed");
        gui.GUI_ngui_backButton = MenuButton(gui, "GUI_ngui_backButton", difficulty, -300, "Back", "OnBackPressed");

        GameObject options = Node("GUI_ngui_options_menu", menus.transform, Right, 0);
        gui.GUI_ngui_options_menu = options;
        gui.GUI_ngui_settingsButton = MenuButton(gui, "GUI_ngui_settingsButton", options, 300, "Settings", "onSettingsButtonPressed");
        gui.GUI_ngui_garageButton = MenuButton(gui, "GUI_ngui_garageButton", options, 100, "Garage", "onGarageButtonPressed");
        gui.GUI_ngui_shopButton = MenuButton(gui, "GUI_ngui_shopButton", options, -100, "Shop", "onShopButtonPressed");
        gui.GUI_ngui_optionsBackButton = MenuButton(gui, "GUI_ngui_optionsBackButton", options, -300, "Back", "OnOptionsBackPressed");
    }

    /// <summary>
    /// Each menu button plays the click sound first and then runs its handler, in the order the
    /// delegates are added.
    /// </summary>
    static GameObject MenuButton(GUIController gui, string name, GameObject menu, float y, string text, string handler)
    {
        return Button(name, menu.transform, 0, y, text, On(gui, "buttonClick"), On(gui, handler));
    }

    // The settings window: a scrolling list of option rows (OptionsListController) whose toggles
    // show their state with a check (optionsController, settingsController), two volume sliders,
    // and the statistics and credits popups.
    static void BuildSettings(GUIController gui, Transform root)
    {
        // Raised by Off, so the whole window, 1080 tall, sits above the screen.
        GameObject settings = Node("GUI_ngui_settings", root, 0, Off);
        gui.GUI_ngui_settings = settings;
        Label("title", settings.transform, "Settings", 0, 470);
        // Top-left, matching the checkpoint selector's back button.
        gui.GUI_ngui_settingsBackButton = Button("GUI_ngui_settingsBackButton", settings.transform, -760, 470, "Back", On(gui, "buttonClick"), On(gui, "OnSettingsBackPressed"));

        // Its clip shows five rows from the grid's top at y 390 down.
        GameObject list = Node("settingsList", settings.transform, 0, 0);
        UIPanel clip = list.AddComponent<UIPanel>();
        // Five rows of 130 make the 650 height.
        clip.height = 650;
        // The offset's y is 390 - 325 = 65. It centres the 650-tall clip so it spans from 390 down
        // to -260 in the list's space.
        clip.clipOffset = new Vector2(0, 390 - 650 / 2);
        list.AddComponent<UIScrollView>();
        UIGrid grid = Node("grid", list.transform, 0, 390).AddComponent<UIGrid>();
        // One column, so rows stack downward 130 apart. The eight rows built below need 1040
        // units, more than the clip's 650, hence the scroll view.
        grid.maxPerLine = 1;
        grid.cellWidth = 300;
        grid.cellHeight = 130;

        // Collected in row order. rowLabels gets all eight row titles, triggers only the six
        // button rows, and sliders the two volume rows.
        List<UILabel> rowLabels = new List<UILabel>();
        List<UISprite> triggers = new List<UISprite>();
        List<UISlider> sliders = new List<UISlider>();
        optionsController music = Toggle(gui, grid, "Music", "GUI_ngui_settingsMusicButton", optionsController.TriggerType.music, "onMusicButtonPressed", rowLabels, triggers);
        optionsController sfx = Toggle(gui, grid, "Sound FX", "GUI_ngui_settingsSfxButton", optionsController.TriggerType.sfx, "onSoundFXButtonPressed", rowLabels, triggers);
        optionsController shadow = Toggle(gui, grid, "Shadows", "GUI_ngui_settingsShadowButton", optionsController.TriggerType.shadow, "onShadowButtonPressed", rowLabels, triggers);
        gui.GUI_ngui_settingsMusicButton = music.gameObject;
        gui.GUI_ngui_settingsSfxButton = sfx.gameObject;
        gui.GUI_ngui_settingsShadowButton = shadow.gameObject;

        // Given "" rather than null so the button gets a "Label" child, which the next line looks
        // up to show the level.
        gui.GUI_ngui_settingsGfxlevelButton = Row(grid, "GFX level", "GUI_ngui_settingsGfxlevelButton", "", rowLabels, triggers, On(gui, "buttonClick"), On(gui, "OnGFXLevelPressed"));
        gui.GUI_ngui_gfxLevelLabel = gui.GUI_ngui_settingsGfxlevelButton.transform.FindChild("Label").GetComponent<UILabel>();
        sliders.Add(Slider(grid, "Music volume", "GUI_ngui_settingsMusicVolumeSlider", optionsSliderController.ModeType.music, rowLabels));
        sliders.Add(Slider(grid, "Sound volume", "GUI_ngui_settingsSfxVolumeSlider", optionsSliderController.ModeType.sfx, rowLabels));
        gui.GUI_ngui_settingsStatisticsButton = Row(grid, "Statistics", "GUI_ngui_settingsStatisticsButton", "Show", rowLabels, triggers, On(gui, "buttonClick"), On(gui, "onStatisticsButtonPressed"));
        Row(grid, "Credits", "GUI_ngui_settingsCreditsButton", "Show", rowLabels, triggers, On(gui, "buttonClick"), On(gui, "OnCreditsButtonPressed"));
        // Lays the rows out only after all eight exist; until then each row sits at the grid's
        // origin.
        grid.Reposition();

        // settingsController receives the three check labels so it can show each toggle's state.
        settingsController checks = settings.AddComponent<settingsController>();
        checks.musicCheck = music.check;
        checks.sfxCheck = sfx.check;
        checks.shadowCheck = shadow.check;
        OptionsListController optionsList = settings.AddComponent<OptionsListController>();
        // The list's clipping panel is handed over, not its UIScrollView.
        optionsList.scrollView = list.GetComponent<UIPanel>();
        optionsList.grid = grid;
        optionsList.optionbuttons = rowLabels.ToArray();
        optionsList.optiontriggers = triggers.ToArray();
        optionsList.backbutton = gui.GUI_ngui_settingsBackButton;
        optionsList.sliders = sliders.ToArray();
    }

    // One row of the settings list: its name and the button that sets it.
    static GameObject Row(UIGrid grid, string title, string name, string text, List<UILabel> rowLabels, List<UISprite> triggers, params EventDelegate[] onClick)
    {
        // Placed at 0,0; grid.Reposition later moves it into its cell.
        GameObject row = Node("row_" + title, grid.transform, 0, 0);
        rowLabels.Add(Label("Label", row.transform, title, -300, 0));
        // A Button made with no delegates gets an empty params array, not null, so its onClick
        // stays empty for Toggle to fill.
        GameObject button = Button(name, row.transform, 300, 0, text, onClick);
        UISprite sprite = button.GetComponent<UISprite>();
        // Shrunk from Button's 600x180 so it fits a 130-tall row.
        sprite.width = 300;
        sprite.height = 100;
        triggers.Add(sprite);
        return button;
    }

    // A check box: the toggle flips the saved setting (optionsController.ToggleCheck) and the
    // GUIController handler applies it. The sound toggle's own handler flips the setting, so its
    // check is only refreshed.
    static optionsController Toggle(GUIController gui, UIGrid grid, string title, string name, optionsController.TriggerType type, string handler, List<UILabel> rowLabels, List<UISprite> triggers)
    {
        // Passes null text, so this button has no "Label" child; its "check" label takes that
        // place.
        GameObject button = Row(grid, title, name, null, rowLabels, triggers);
        optionsController toggle = button.AddComponent<optionsController>();
        toggle.triggerType = type;
        // Centred on the button. Its text reads "ON" as built.
        toggle.check = Label("check", button.transform, "ON", 0, 0).gameObject;
        List<EventDelegate> onClick = button.GetComponent<UIButton>().onClick;
        onClick.Add(On(gui, "buttonClick"));
        // ToggleCheck is queued ahead of the handler, so the handler reads the setting already
        // flipped. For sfx the handler flips it, so the check is refreshed after it.
        if (type == optionsController.TriggerType.sfx) {
            onClick.Add(On(gui, handler));
            onClick.Add(new EventDelegate(toggle, "updateChecks"));
        } else {
            onClick.Add(new EventDelegate(toggle, "ToggleCheck"));
            onClick.Add(On(gui, handler));
        }
        return toggle;
    }

    static UISlider Slider(UIGrid grid, string title, string name, optionsSliderController.ModeType type, List<UILabel> rowLabels)
    {
        GameObject row = Node("row_" + title, grid.transform, 0, 0);
        rowLabels.Add(Label("Label", row.transform, title, -300, 0));
        // A 400x30 bar centred at x 300 in the row. The collider lets it take drags.
        GameObject go = Sprite(name, row.transform, 300, 0, 400, 30).gameObject;
        go.AddComponent<BoxCollider>();
        UISlider slider = go.AddComponent<UISlider>();
        optionsSliderController volume = go.AddComponent<optionsSliderController>();
        volume.Type = type;
        // x 200 is half the bar's width, so the thumb starts at its right end.
        volume.thumb = Sprite("thumb", go.transform, 200, 0, 40, 60).gameObject;
        // 260 puts the value label just right of the thumb.
        volume.label = Label("Label", go.transform, "", 260, 0);
        // Commands' slide command sets slider.value, which reaches sliderChanged through this
        // delegate.
        slider.onChange.Add(new EventDelegate(volume, "sliderChanged"));
        return slider;
    }

    // The checkpoint grid (GameFlowController): a scroll view of pooled checkpoint buttons, five
    // to a row. The window waits above the screen and is hidden until a difficulty is chosen.
    static GameFlowController BuildCheckpointSelector(GUIController gui, Transform root)
    {
        // Raised by Off, like the settings window.
        GameObject window = Node("GUI_ngui_checkpointSelectorWindow", root, 0, Off);
        gui.GUI_ngui_checkpointSelectorWindow = window;
        Label("title", window.transform, "Select a checkpoint", 0, 470);
        Button("GUI_ngui_checkpointSelectorBackButton", window.transform, -760, 470, "Back", On(gui, "buttonClick"), On(gui, "OnCheckPointSelectorBackPressed"));
        // Hidden at start; the flow controller is handed it below.
        GameObject loading = Label("loadingLabel", window.transform, "Loading...", 0, -450).gameObject;
        loading.SetActive(false);

        // The grid starts at its first cell's centre, so the five columns span the 1742 units.
        GameObject area = Node("checkpointArea", window.transform, -697, 250);
        GameObject scroll = Node("checkpointScrollView", area.transform, 0, 0);
        UIPanel panel = scroll.AddComponent<UIPanel>();
        scroll.AddComponent<UIScrollView>();
        UIGrid grid = Node("checkpointGrid", scroll.transform, 0, 0).AddComponent<UIGrid>();
        grid.maxPerLine = 5;
        // Its world y is 1080 - 2000 = -920, below the screen's bottom at -540. Pooled buttons
        // parked here fail Commands.OnScreen and cannot be clicked.
        GameObject pool = Node("checkpointButtonPool", window.transform, 0, -2000);

        GameFlowController flow = window.AddComponent<GameFlowController>();
        flow.grid = grid;
        flow.scrollView = panel;
        flow.guicontroller = gui;
        flow.loadingLabel = loading;
        flow.poolcontainer = pool.transform;
        // Ten copies of the prefab, parented under the pool node.
        ObjectPooler pooler = window.AddComponent<ObjectPooler>();
        pooler.poolAmount = 10;
        pooler.pooledObject = CheckpointButtonPrefab();
        pooler.parent = pool.transform;
        // Deactivated last, after every field has been wired.
        window.SetActive(false);
        return flow;
    }

    // The pooled checkpoint button: its number, best score (or price) and three stars.
    static GameObject CheckpointButtonPrefab()
    {
        // Pooled copies carry the "(Clone)" suffix, which Commands.Reachable accepts. "click
        // GUI_ChpointButton 3" therefore picks the third one on screen in hierarchy order.
        GameObject prefab = Engine.NewPrefab("GUI_ChpointButton");
        UISprite sprite = prefab.AddComponent<UISprite>();
        sprite.width = 324;
        sprite.height = 324;
        prefab.AddComponent<BoxCollider>();
        UIButton button = prefab.AddComponent<UIButton>();
        prefab.AddComponent<UIKeyNavigation>();
        CheckPointButtonController chpbc = prefab.AddComponent<CheckPointButtonController>();
        // Its only delegate is OnButtonPressed; no click sound is bound here.
        button.onClick.Add(new EventDelegate(chpbc, "OnButtonPressed"));
        chpbc.numberLabel = Label("numberLabel", prefab.transform, "", 0, 60);
        chpbc.scoreLabel = Label("scoreLabel", prefab.transform, "", 0, -40);
        chpbc.stars = new UISprite[3];
        // Stars at x -80, 0 and 80, each 60 wide, 120 below the centre. Show's Lit counts the
        // active ones, for example " 2/3".
        for (int i = 0; i < 3; i++) {
            chpbc.stars[i] = Sprite("star" + (i + 1), prefab.transform, (i - 1) * 80, -120, 60, 60);
        }
        return prefab;
    }

    // A popup window (popupwindowController): a darkener over the screen and a window that slides
    // down with its text and ok/cancel buttons.
    static popupwindowController Popup(string name, Transform root, GUIController gui)
    {
        // At the origin, so the darkener centred on it covers the whole screen.
        GameObject go = Node(name, root, 0, 0);
        popupwindowController popup = go.AddComponent<popupwindowController>();
        popup.popupdarkener = Sprite("popupdarkener", go.transform, 0, 0, 1920, 1080);
        // Disabled at build time. Commands.OpenPopups counts a popup as open only while this
        // collider is enabled, so at first no popup hides other buttons.
        popup.popupdarkener.gameObject.AddComponent<BoxCollider2D>().enabled = false;
        // Its top edge at 1480 keeps the 800-tall window above the screen.
        popup.popupWindow = Sprite("popupWindow", go.transform, 0, Off, 1200, 800);
        Transform window = popup.popupWindow.transform;
        // 70 above the window's centre, leaving room for the buttons at -300.
        GameObject scroll = Node("scrollView", window, 0, 70);
        scroll.AddComponent<UIPanel>();
        popup.scrollView = scroll.AddComponent<UIScrollView>();
        // When popupenabled is set, Show prints this text as its own "popup:" line and leaves it
        // out of the labels line.
        popup.scrollViewLabel = Label("scrollViewLabel", scroll.transform, "", 0, 0);
        // The popup's name prefixes each button name, so the two popups' buttons can be told
        // apart. An example is generalPopupWindow_okButton.
        popup.okButton = PopupButton(name + "_okButton", window, -250, "Ok");
        popup.cancelButton = PopupButton(name + "_cancelButton", window, 250, "Cancel");
        popup.additionalButton = PopupButton(name + "_additionalButton", window, 0, "");
        // Built like the other two but hidden until used.
        popup.additionalButton.gameObject.SetActive(false);
        // These lookups rely on PopupButton always passing text, even "", so each button has a
        // "Label" child.
        popup.okButtonLabel = popup.okButton.transform.FindChild("Label").GetComponent<UILabel>();
        popup.cancelButtonLabel = popup.cancelButton.transform.FindChild("Label").GetComponent<UILabel>();
        popup.additionalButtonLabel = popup.additionalButton.transform.FindChild("Label").GetComponent<UILabel>();
        // The ok button gets only the click sound here. The cancel button gets only
        // onCancelClicked.
        popup.okButton.onClick.Add(On(gui, "buttonClick"));
        popup.cancelButton.onClick.Add(new EventDelegate(popup, "onCancelClicked"));
        return popup;
    }

    static UIButton PopupButton(string name, Transform window, float x, string text)
    {
        GameObject button = Button(name, window, x, -300, text);
        // Key navigation is present but starts disabled.
        button.AddComponent<UIKeyNavigation>().enabled = false;
        return button.GetComponent<UIButton>();
    }

    // The race's HUD (HUD_ngui), laid out in screen pixels from the bottom-left corner: bars,
    // score, coins, timer, stars, the pause button and menu, the start hint and the joystick.
    static void BuildHud(GUIController gui, Transform root)
    {
        // The HUD's origin is the screen's bottom-left corner, so a child at (x, y) lands at (x -
        // 960, y - 540). For example, the pause button at (1830, 1000) ends up at (870, 460).
        GameObject hud = Node("HUD_ngui", root, -960, -540);
        gui.HUD_ngui = hud;
        Transform h = hud.transform;
        // Health, shield and ammo bars are stacked 35 apart at x 260, which is -700 on screen.
        gui.HUD_healthBar = Sprite("HUD_healthBar", h, 260, 1030, 400, 26);
        gui.HUD_shieldBar = Sprite("HUD_shieldBar", h, 260, 995, 400, 26);
        gui.HUD_ammoBar = Sprite("HUD_ammoBar", h, 260, 960, 400, 26);
        gui.HUD_ScoreText = Label("HUD_ScoreText", h, "0", 960, 1020);
        gui.HUD_CoinText = Label("HUD_CoinText", h, "0", 1300, 1020);
        gui.HUD_RemainingTimeBg = Sprite("HUD_RemainingTimeBg", h, 960, 960, 300, 60);
        gui.HUD_RemainingTimeText = Label("HUD_RemainingTimeText", gui.HUD_RemainingTimeBg.transform, "", 0, 0);
        gui.HUD_OpponentScoreBg = Sprite("HUD_OpponentScoreBg", h, 1300, 960, 300, 60);
        gui.HUD_OpponentScoreText = Label("HUD_OpponentScoreText", gui.HUD_OpponentScoreBg.transform, "0", 0, 0);
        // Hidden at start, unlike the other HUD texts.
        gui.HUD_OpponentScoreBg.gameObject.SetActive(false);
        // Show reports these three stars, as a count like " 1/3", when it reaches this bar.
        gui.HUD_StarsBar = Sprite("HUD_StarsBar", h, 620, 960, 240, 60);
        gui.HUD_star1 = Sprite("HUD_star1", gui.HUD_StarsBar.transform, -80, 0, 60, 60);
        gui.HUD_star2 = Sprite("HUD_star2", gui.HUD_StarsBar.transform, 0, 0, 60, 60);
        gui.HUD_star3 = Sprite("HUD_star3", gui.HUD_StarsBar.transform, 80, 0, 60, 60);

        // A tap starts the race only left of the pause button (GUIController.Update).
        gui.HUD_pauseButton = Button("HUD_pauseButton", h, 1830, 1000, null, On(gui, "buttonClick"), On(gui, "onPauseButtonPress")).GetComponent<UISprite>();
        // 960, 540 in HUD space is the screen's centre.
        GameObject pauseMenu = Node("HUD_pauseMenu", h, 960, 540);
        gui.HUD_pauseMenu = pauseMenu;
        gui.HUD_pauseMenuBg = Sprite("HUD_pauseMenuBg", pauseMenu.transform, 0, 0, 1920, 1080);
        // The collider on the full-screen background is added enabled.
        gui.HUD_pauseMenuBg.gameObject.AddComponent<BoxCollider2D>();
        // Off is relative to the pause menu, which sits at the screen's centre, so the window
        // waits above the screen.
        GameObject pauseWindow = Sprite("HUD_pauseMenuWindow", pauseMenu.transform, 0, Off, 700, 500).gameObject;
        gui.HUD_pauseMenuWindow = pauseWindow;
        Label("title", pauseWindow.transform, "Paused", 0, 170);
        gui.HUD_pauseMenu_unpauseButton = Button("HUD_pauseMenu_unpauseButton", pauseWindow.transform, 0, 20, "Resume", On(gui, "buttonClick"), On(gui, "onUnpauseButtonPress"));
        gui.HUD_pauseMenu_quitButton = Button("HUD_pauseMenu_quitButton", pauseWindow.transform, 0, -170, "Quit", On(gui, "buttonClick"), On(gui, "onPauseMenuQuitButtonPressed"));
        // Inactive with its children until the game is paused.
        pauseMenu.SetActive(false);

        gui.HUD_StartArrow = Sprite("HUD_StartArrow", h, 1300, 540, 200, 120).gameObject;
        // Lands at (0, -140) on screen.
        gui.HUD_StartLabel = Label("HUD_StartLabel", h, "Tap the screen or press right to start", 960, 400);
        // Lands at (-660, -240); its arrow is centred on it.
        gui.HUD_Joystick_Bg = Sprite("HUD_Joystick_Bg", h, 300, 300, 240, 240).gameObject;
        gui.HUD_Joystick_Arrow = Sprite("HUD_Joystick_Arrow", gui.HUD_Joystick_Bg.transform, 0, 0, 80, 120).gameObject;
        // Lands at (-830, -410), near the bottom-left corner, and starts hidden.
        gui.UIfireButton = Sprite("UIfireButton", h, 130, 130, 210, 210).gameObject;
        gui.UIfireButton.SetActive(false);
        // Inactive, so nothing in the HUD is shown or clickable through Commands until it is
        // switched on.
        hud.SetActive(false);
    }

    // The single-player end screen (EndScreenController) and the multiplayer ones.
    static void BuildEndScreens(GUIController gui, Transform root)
    {
        // A 1200x900 panel at the screen's centre, parented to the root itself.
        GameObject end = Sprite("endScreen", root, 0, 0, 1200, 900).gameObject;
        Label("title", end.transform, "Game over", 0, 380);
        EndScreenController endScreen = end.AddComponent<EndScreenController>();
        // Distance, score and coins rows run 100 apart, from 240 down to 40.
        endScreen.distanceLabel = Figure(end.transform, "Distance", "distanceLabel", 240);
        endScreen.scoreLabel = Figure(end.transform, "Score", "scoreLabel", 140);
        endScreen.coinsLabel = Figure(end.transform, "Coins", "coinsLabel", 40);
        endScreen.newRecord = Label("newRecord", end.transform, "New record!", 0, -60).gameObject;
        // GUIController.ShowEndScreen binds the buttons (EndScreenController.setEvents).
        endScreen.continueButton = Button("endScreen_continueButton", end.transform, -320, -300, "Continue").GetComponent<UIButton>();
        // None of the three buttons is given delegates here, so clicking them before they are
        // bound does nothing.
        endScreen.restartButton = Button("endScreen_restartButton", end.transform, 0, -300, "Menu").GetComponent<UIButton>();
        endScreen.shopButton = Button("endScreen_shopButton", end.transform, 320, -300, "Shop").GetComponent<UIButton>();
        gui.endScreen = endScreen;
        end.SetActive(false);

        // A full-screen backdrop, hidden at start.
        gui.GUI_ngui_endscreenBg = Sprite("GUI_ngui_endscreenBg", root, 0, 0, 1920, 1080).gameObject;
        gui.GUI_ngui_endscreenBg.SetActive(false);
        GameObject mp = Node("GUI_ngui_MultiPlayerEndScreen", root, 0, 0);
        gui.GUI_ngui_MultiPlayerEndScreen = mp;
        gui.GUI_ngui_endscreenText = Label("GUI_ngui_endscreenText", mp.transform, "", 0, 300);
        gui.GUI_ngui_endscreenPlayerScoreText = Label("GUI_ngui_endscreenPlayerScoreText", mp.transform, "", 0, 120);
        gui.GUI_ngui_endscreenOpponentScoreText = Label("GUI_ngui_endscreenOpponentScoreText", mp.transform, "", 0, 0);
        // In multiplayer the quit handler leaves at once.
        gui.GUI_ngui_endscreenExitButton = Button("GUI_ngui_endscreenExitButton", mp.transform, 0, -250, "Exit", On(gui, "buttonClick"), On(gui, "OnQuitButtonPress")).GetComponent<UIButton>();
        // The multiplayer screen and its labels stay hidden until used.
        mp.SetActive(false);

        GameObject waiting = Node("GUI_ngui_waitingForOpponentToFinish", root, 0, 0);
        gui.GUI_ngui_waitingForOpponentToFinish = waiting;
        gui.GUI_ngui_wfof_screenDarkener = Sprite("GUI_ngui_wfof_screenDarkener", waiting.transform, 0, 0, 1920, 1080);
        gui.GUI_ngui_wfof_label = Label("GUI_ngui_wfof_label", waiting.transform, "Waiting for your opponent to finish...", 0, 0);
        // The darkener and its label are hidden with their parent.
        waiting.SetActive(false);
    }

    static UILabel Figure(Transform screen, string title, string name, float y)
    {
        // The title sits at -200 and the value at +200 on the same row. Only the value label is
        // returned; its title is named after it with "Title" appended.
        Label(name + "Title", screen, title, -200, y);
        return Label(name, screen, "", 200, y);
    }

    // Building blocks. Each object is parented before its components are added.

    public static GameObject Node(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        // Parenting comes before localPosition, so the position is taken relative to the parent.
        // Setting it first would leave it as a world position once parented.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static UISprite Sprite(string name, Transform parent, float x, float y, int width, int height)
    {
        UISprite sprite = Node(name, parent, x, y).AddComponent<UISprite>();
        sprite.width = width;
        sprite.height = height;
        return sprite;
    }

    public static UILabel Label(string name, Transform parent, string text, float x, float y)
    {
        UILabel label = Node(name, parent, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    // A button: sprite, collider, UIButton bound to its handlers, and a "Label" child unless text is null.
    public static GameObject Button(string name, Transform parent, float x, float y, string text, params EventDelegate[] onClick)
    {
        // Every button starts at 600x180; Row shrinks its own buttons afterwards.
        GameObject go = Sprite(name, parent, x, y, 600, 180).gameObject;
        go.AddComponent<BoxCollider>();
        UIButton button = go.AddComponent<UIButton>();
        // Guards an explicit null array, which AddRange would reject.
        if (onClick != null) {
            button.onClick.AddRange(onClick);
        }
        // "" still makes a "Label" child, which the gfx level row and the popup button lookups
        // rely on.
        if (text != null) {
            Label("Label", go.transform, text, 0, 0);
        }
        return go;
    }

    static EventDelegate On(GUIController gui, string handler)
    {
        // Binds the handler by name to the one controller made in Build; every GUIController
        // delegate in this builder comes through here.
        return new EventDelegate(gui, handler);
    }
}
