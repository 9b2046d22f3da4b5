/*
 * Runs the menus, HUD and race flow for the single-player and multiplayer modes. Start caches the
 * HUD bar widths, subscribes to Nemesis events and calls initVariables, which resets per-run state
 * and lights the scene by local time. Update then reveals the main menu once Nemesis reports a
 * game mode, or, after a spawn, drives the score, bars, timer, stars, red flashes and multiplayer
 * score sync. Menu handlers slide NGUI panels with tweens and chain the next step in OnFinished
 * callbacks. A race begins through spawnSinglePlayer or spawnMultiPlayer, and the end screen's
 * continue path resets everything and spawns again. Static fields such as score, coin and
 * isGamestarted carry the race state between methods.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class GUIController : MonoBehaviour{

  /// <summary>
  /// Set true inside the spawn callbacks and false only by the end screen's shop event; it gates
  /// Update's in-game block and keeps the spawnEnemy loop running.
  /// </summary>
  [NonSerialized]
  public static bool isGamestarted;

  /// <summary>
  /// Each difficulty handler resets this to 100 before the checkpoint selector opens.
  /// </summary>
  public static int continuePrice = 100;
  /// <summary>
  /// Distance-based part of the score, recomputed every frame from playerDeltaPosX; the shown and
  /// sent total is always score + scorebonus.
  /// </summary>
  public static int score;
  /// <summary>
  /// Added on top of the distance score; initVariables zeroes it for each run.
  /// </summary>
  public static int scorebonus;
  /// <summary>
  /// Coins collected this run; Update rewrites the HUD label only when this rises above oldcoins.
  /// </summary>
  public static int coin;
  /// <summary>
  /// Chooses the main menu layout in Start and whether Update shows the continue button.
  /// </summary>
  public static bool shouldEnableContinueButton = false;

  public AudioClip buttonSFX;

  public GameObject HUD_ngui;
  public UISprite HUD_healthBar;
  public UISprite HUD_ammoBar;
  public UISprite HUD_shieldBar;

  public UILabel HUD_ScoreText;
  public UILabel HUD_CoinText;

  public UISprite HUD_RemainingTimeBg;
  public UILabel HUD_RemainingTimeText;

  public UISprite HUD_OpponentScoreBg;
  public UILabel HUD_OpponentScoreText;
  public GameObject HUD_pauseMenu;
  public UISprite HUD_pauseMenuBg;
  public GameObject HUD_pauseMenuWindow;
  public UISprite HUD_pauseButton;

  public UISprite HUD_StarsBar;
  public UISprite HUD_star1;
  public UISprite HUD_star2;
  public UISprite HUD_star3;

  public UILabel HUD_StartLabel;

  public GameObject HUD_pauseMenu_unpauseButton;
  public GameObject HUD_pauseMenu_quitButton;

  public GameObject HUD_StartArrow;

  public GameObject HUD_Joystick_Bg;
  public GameObject HUD_Joystick_Arrow;

  public GameObject GUI_ngui_root;
  public GameObject GUI_ngui;
  public GameObject GUI_ngui_main_menu;
  public GameObject GUI_ngui_options_menu;
  public GameObject GUI_ngui_difficulty_menu;

  public GameObject GUI_ngui_playButton;
  public GameObject GUI_ngui_continueButton;
  public UILabel GUI_ngui_continueButtonPriceLabel;
  public GameObject GUI_ngui_easyButton;
  public GameObject GUI_ngui_normalButton;
  public GameObject GUI_ngui_hardButton;
  public GameObject GUI_ngui_backButton;

  public GameObject GUI_ngui_optionsButton;
  public GameObject GUI_ngui_quitButton;

  public GameObject GUI_ngui_waitingForOpponentToFinish;
  public UISprite GUI_ngui_wfof_screenDarkener;
  public UILabel GUI_ngui_wfof_label;

  public GameObject GUI_ngui_settings;
  public UILabel GUI_ngui_gfxLevelLabel;
  public popupwindowController statisticsPopupWindow;
  public popupwindowController generalPopupWindow;
  public EndScreenController endScreen;
  public GameObject GUI_ngui_settingsMusicButton;
  public GameObject GUI_ngui_settingsSfxButton;
  public GameObject GUI_ngui_settingsShadowButton;
  public GameObject GUI_ngui_settingsGfxlevelButton;
  public GameObject GUI_ngui_settingsStatisticsButton;
  public GameObject GUI_ngui_settingsBackButton;

  public GameObject GUI_ExitConfirmWindow;

  public GameObject GUI_ngui_highscore;
  public GameObject GUI_ngui_coins;

  public GameObject GUI_ngui_endscreenBg;

  public GameObject GUI_ngui_settingsButton;
  public GameObject GUI_ngui_garageButton;
  public GameObject GUI_ngui_shopButton;
  public GameObject GUI_ngui_optionsBackButton;

  //NGUI multiplayer objects 
  public GameObject GUI_ngui_MultiPlayerEndScreen;
  public UILabel GUI_ngui_endscreenText;
  public UILabel GUI_ngui_endscreenPlayerScoreText;
  public UILabel GUI_ngui_endscreenOpponentScoreText;
  public UIButton GUI_ngui_endscreenExitButton;

  public GameObject GUI_ngui_checkpointSelectorWindow;

  /// <summary>
  /// Touches whose y lies above Screen.height - HUD_height fall in the HUD band and do not start
  /// the race.
  /// </summary>
  public float HUD_height;

  public inGameMessageController ingameMessage;

  /// <summary>
  /// Filled in by OnOpponentStateChanged and shown on the HUD every multiplayer frame.
  /// </summary>
  public static int opponentscore = 0;
  /// <summary>
  /// While false, a local vehicle with no health shows the "waiting for opponent" overlay instead
  /// of the end screen.
  /// </summary>
  public static bool opponentFinished = false;

  /// <summary>
  /// Holds 0 to 3 by remaining time in single-player: 3 while more than 10% remains, 2 below 50%, 1
  /// below 25%, 0 once time is up.
  /// </summary>
  public static int starsEnabled;

  /* multiplayer */
  public GameObject opponentVehicle;
  /// <summary>
  /// Spawned vehicle; null in the menus, which makes Update skip the whole in-race block.
  /// </summary>
  GameObject player;

  public Color32 normalEnabledColor;
  public Color32 normalDisabledColor;
  public Color32 hardEnabledColor;
  public Color32 hardDisabledColor;

  /// <summary>
  /// When true, the next menu frame of Update rebuilds the main menu's controller navigation and
  /// clears it, so the rebuild happens once per return to the menu.
  /// </summary>
  public bool shouldResetMainMenuButtons = true;
  /// <summary>
  /// Cleared when the end screen restarts a race and set again on pause-menu quit or the first menu
  /// frame; other code reads it.
  /// </summary>
  public static bool canMenuMusicStart = true;

  public GameObject[] playerPrefab;
  public GameObject player2Prefab;
  public GUITexture fireButton;
  public GameObject UIfireButton;
  public Light mainLight;
  public levelGenerator2 levelgenerator;

  /// <summary>
  /// World x of the vehicle at spawn; distance and score are measured from it.
  /// </summary>
  public float playerStartPos = 0;
  /// <summary>
  /// Remaining seconds. Single-player counts it down in Update, and multiplayer copies it from
  /// Nemesis in updateMultiplayerTime.
  /// </summary>
  public float timecounter = 0;
  /// <summary>
  /// Full time for the level; the star thresholds in Update are fractions of it.
  /// </summary>
  public float fullTimePerLevel = 0;
  /// <summary>
  /// Absolute x distance from playerStartPos; it drives the score and the end screen's distance.
  /// </summary>
  private float playerDeltaPosX = 0;
  private PlayerController pc;
  /// <summary>
  /// Accumulates time between the roughly once-a-second multiplayer score sends.
  /// </summary>
  private float scoreTimer = 0;
  /// <summary>
  /// Index into playerPrefab, copied from the profile in Start and used for every single-player
  /// spawn.
  /// </summary>
  private int selectedVehicleIndex = 0;
  bool paused = false;
  /// <summary>
  /// Full-size widths captured in Start; the bars are scaled against these, and initVariables
  /// restores them.
  /// </summary>
  int healthbarFullWidth;
  int shieldbarFullWidth;
  int nitrobarFullWidth;

  /// <summary>
  /// Updated to DifficultyLevel + 1 each in-race frame and read by spawnEnemy.
  /// </summary>
  int maxEnemiesOnLevel = 0;

  /// <summary>
  /// Lets "New record!" appear at most once per run; initVariables sets it back to true.
  /// </summary>
  bool highscoreMessageEnabled;

  /// <summary>
  /// Result text for the multiplayer end screen, set by OnGameOver or OnReconnectFailed.
  /// </summary>
  private string gameResult;
  /// <summary>
  /// Guards the final score send (last argument 1) so it goes out once, whichever of the dead
  /// branch or the timer hitting zero gets there first.
  /// </summary>
  bool isGameFinishedSent = false;


  public bool isInternetActive = false;

  public Light ambient1, ambient2;
  private UILabel coinLabel;

  /// <summary>
  /// Last button given startsSelected by setUiKeyNavigation; Update falls back to it when the
  /// controller selection is lost.
  /// </summary>
  static GameObject defaultSelectedMenuitem;
  /// <summary>
  /// Makes the one-time reveal of the main menu buttons in Update happen only once.
  /// </summary>
  bool mainMenuWasSet;
  public static bool isEndScreenVisible;
  /// <summary>
  /// Starts at -1 so the first frame's score of 0 still writes the label; the score label is
  /// rewritten only when the total grows.
  /// </summary>
  int oldscore;
  /// <summary>
  /// Same as oldscore, for the coin label.
  /// </summary>
  int oldcoins;

  void Awake () {
    // Runs before Start, which reads many ProfileManager values.
    ProfileManager.checkProfile ();
  }

	// Use this for initialization
  void Start() {
    if (Constants.FUNBOX) {
      ProfileManager.PlayerHandyCap = false;
    } else {
      ProfileManager.PlayerHandyCap = false;
    }
    
    // Start sets up the menu state from the profile, caches HUD sizes, resets run state and
    // registers the Nemesis handlers; the order of these steps matters where noted below.
    Debug.Log(Screen.width + " x " + Screen.height);
    // Stops the device screen from dimming while the game runs.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    // Shows the stored best score on the main menu.
    GUI_ngui_highscore.transform.FindChild("highscoreText").GetComponent<UILabel>().text = ProfileManager.Score.ToString();

    // Cached so Update can compare and refresh the menu coin count cheaply.
    coinLabel = GUI_ngui_coins.transform.FindChild("coinText").GetComponent<UILabel>();

    // Scale of the actual screen against a 1920-pixel width; for example, on a 960-wide screen w
    // is 0.5 and the fire button becomes 105 pixels square.
    float w = Screen.width / 1920f;
    // The pause background stays transparent and unclickable until onPauseButtonPress enables it.
    HUD_pauseMenuBg.GetComponent<BoxCollider2D>().enabled = false;
    HUD_pauseMenuBg.color = new Color32(255, 255, 255, 0);
    if (Constants.FUNBOX) {
      fireButton.enabled = false;
    } else {
      fireButton.pixelInset = new Rect(289 * w * 0.1f, 0, 210*w, 210*w);
    }
    Input.multiTouchEnabled = true;

    // Unlocked difficulties come from the profile: 0 leaves only easy, 1 adds normal and 2 adds
    // hard.
    GUI_ngui_normalButton.GetComponent<UIButton>().isEnabled = (ProfileManager.EnabledDifficultyLevel > 0);
    GUI_ngui_hardButton.GetComponent<UIButton>().isEnabled = (ProfileManager.EnabledDifficultyLevel > 1);

    // The label's colour follows the enabled state so a locked difficulty looks locked.
    if (GUI_ngui_normalButton.GetComponent<UIButton>().isEnabled) {
      GUI_ngui_normalButton.transform.GetChild(0).GetComponent<UILabel>().color = normalEnabledColor;
    } else {
      GUI_ngui_normalButton.transform.GetChild(0).GetComponent<UILabel>().color = normalDisabledColor;
    }
    if (GUI_ngui_hardButton.GetComponent<UIButton>().isEnabled) {
      GUI_ngui_hardButton.transform.GetChild(0).GetComponent<UILabel>().color = hardEnabledColor;
    } else {
      GUI_ngui_hardButton.transform.GetChild(0).GetComponent<UILabel>().color = hardDisabledColor;
    }
    
    // Applies the profile's shadow setting to the main light.
    setMainLightShadow();

    // With continue shown, the three buttons sit at y 211, 0 and -211; without it, options and
    // quit move up into the 211 and 0 slots.
    if (shouldEnableContinueButton) {
      /* expand menu */
      GUI_ngui_continueButton.transform.localPosition = new Vector3(0, 211, 0);
      GUI_ngui_optionsButton.transform.localPosition = new Vector3(0, 0, 0);
      GUI_ngui_quitButton.transform.localPosition = new Vector3(0, -211, 0);
    } else {
      GUI_ngui_optionsButton.transform.localPosition = new Vector3(0, 211, 0);
      GUI_ngui_quitButton.transform.localPosition = new Vector3(0, 0, 0);
    }

    string[] difficultyTextarr = { "Easy", "Normal", "Hard" };
    // NGUI colour tags wrap the values, and the checkpoint is shown 1-based; for example,
    // DifficultyLevel 1 with checkpoint 0 reads "Normal" and "checkpoint: 1". DifficultyLevel must
    // be 0 to 2 or the array index fails.
    GUI_ngui_continueButtonPriceLabel.text = "Difficulty: [93ff00]" + difficultyTextarr[ProfileManager.DifficultyLevel] + "[-]\ncheckpoint: [99ff00]" + (ProfileManager.ActualPlayerCheckpoint + 1) + "[-]";
    scoreTimer = 0;
    if (ProfileManager.ActualPlayerCheckpoint != 0) {
    }
    selectedVehicleIndex = ProfileManager.PlayerVehicle;
    // Must run before initVariables below, which resets the bars to these cached widths.
    healthbarFullWidth = HUD_healthBar.width;
    shieldbarFullWidth = HUD_shieldBar.width;
    nitrobarFullWidth = HUD_ammoBar.width;
    // The main menu buttons stay hidden until Update sees a Nemesis game mode and reveals them.
    GUI_ngui_continueButton.SetActive(false);
    GUI_ngui_playButton.SetActive(false);
    GUI_ngui_optionsButton.SetActive(false);
    GUI_ngui_quitButton.SetActive(false);
    GUI_ngui_highscore.SetActive(false);
    GUI_ngui_coins.SetActive(false);

    // Joystick background fade from 0 to 0.5, added disabled; placeJoystick plays it forward or
    // back and expects it to exist.
    TweenAlpha tw = HUD_Joystick_Bg.AddComponent<TweenAlpha>();
    tw.duration = 5;
    tw.from = 0;
    tw.to = 0.5f;
    tw.enabled = false;
    tw.ResetToBeginning();

    /* menu buttons */
    setUiKeyNavigation(GUI_ngui_easyButton, false);
    // Difficulty and settings buttons start with controller navigation off; the screens that show
    // them switch it on.
    setUiKeyNavigation(GUI_ngui_normalButton, false);
    setUiKeyNavigation(GUI_ngui_hardButton, false);
    setUiKeyNavigation(GUI_ngui_backButton, false);

    setUiKeyNavigation(GUI_ngui_settingsMusicButton, false);
    setUiKeyNavigation(GUI_ngui_settingsSfxButton, false);
    setUiKeyNavigation(GUI_ngui_settingsShadowButton, false);
    setUiKeyNavigation(GUI_ngui_settingsGfxlevelButton, false);
    setUiKeyNavigation(GUI_ngui_settingsStatisticsButton, false);
    setUiKeyNavigation(GUI_ngui_settingsBackButton, false);

    // Reopens the submenu recorded in menuLevel: 1 (set by OnPlayButtonPress) shows the difficulty
    // menu and 2 (set by OnOptionsButtonPress) the options menu, while 0 keeps the main menu.
    switch (ProfileManager.menuLevel) {
      case 1:
      OnPlayButtonPress();
      break;
      case 2:
      onOptionsSelectedAnimFinished();
      break;
    }
    // Resets the run state, sets graphics and lighting, and fades the loading screen out.
    initVariables();

    // These handlers only set fields and start spawns; Update reads those fields on later frames.
    Nemesis.OnGameModeChanged += OnGameModeChanged;
    Nemesis.OnGameJoined += OnGameJoined;
    Nemesis.OnSeedArrived += OnSeedArrived;
    Nemesis.OnGameStarted += OnGameStart;
    Nemesis.OnOpponentStateChanged += OnOpponentStateChanged;
    Nemesis.OnOpponentPressedReady += OnOpponentReady;
    Nemesis.OnPlayerPressedReady += OnPlayerReadyPressed;
    Nemesis.OnGameOver += OnGameOver;
  }


  private void setGFXLevel() {
    // GFXLevel indexes the label table, and the quality level is one higher; level 0 also switches
    // the camera to vertex-lit rendering, and every other level uses the player settings path.
    GUI_ngui_gfxLevelLabel.text = Constants.GFXLEVELS[ProfileManager.GFXLevel];
    QualitySettings.SetQualityLevel(ProfileManager.GFXLevel + 1, true);
    if (ProfileManager.GFXLevel == 0) {
      Camera.main.renderingPath = RenderingPath.VertexLit;
    } else {
      Camera.main.renderingPath = RenderingPath.UsePlayerSettings;
    }
  }

  /// <summary>
  /// Multiplayer state shared across the class; initVariables clears all of these, and the Nemesis
  /// handlers set them again.
  /// </summary>
  public static bool isMultiPlayer = false;
  public static bool isOpponentReady = false;
  public static bool isServerReady = false;
  public static bool isReady = false;
  public static bool isGameOver = false, isPlayerStartedGame = false;

  private void initVariables() {
    // Resets everything one race needs. Start calls it, and so does the end screen's continue path
    // before respawning.
    setGFXLevel();
    levelgenerator.resetObstacleBarrels();
    paused = false;
    // Pausing the AudioListener mutes all game audio while paused is true.
    AudioListener.pause = paused;
    highscoreMessageEnabled = true;

    playerDeltaPosX = 0;
    oldscore = -1;
    score = 0;
    coin = 0;
    oldcoins = -1;
    scorebonus = 0;
    numOfScreenPulse = 0;
    fullscreenRedTimerUp = 0;
    // The down timer starts at 1 so each red pulse fades out from full strength.
    fullscreenRedTimerDown = 1;
    isReady = false;
    // OnGameModeChanged sets this again when Nemesis reports a multiplayer mode.
    isMultiPlayer = false;
    isOpponentReady = false;
    isServerReady = false;
    isEndScreenVisible = false;
    isGameOver = false;
    isPlayerStartedGame = false;
    fullScreenRedTexture.alpha = 0;
    shouldResetMainMenuButtons = true;
    timecounter = 0;
    HUD_CoinText.text = "0";
    HUD_ScoreText.text = "0";
    HUD_ammoBar.width = nitrobarFullWidth;
    HUD_shieldBar.width = shieldbarFullWidth;
    HUD_healthBar.width = healthbarFullWidth;
    HUD_star1.gameObject.SetActive(true);
    HUD_star2.gameObject.SetActive(true);
    HUD_star3.gameObject.SetActive(true);
    GUI_ngui_checkpointSelectorWindow.SetActive(false);
    // Parks the settings panel at y 1080, the same position OnSettingsBackPressed slides it to.
    GUI_ngui_settings.transform.localPosition = new Vector3(0, 1080, 0);
    int hour = DateTime.Now.Hour;
    int min = DateTime.Now.Minute;

    //time of day: 4-8 sunrise, 18-22 sunset
    float lerptime = 0;

    // lerptime 0 means full daylight colours and 1 means full night colours. During 4–8 it falls
    // and during 18–22 it grows by minutes elapsed over a 240-minute span. For example, 06:30 gives
    // 1 - (2*60+30)/240 = 0.375. From 23 through 3 it is fixed at 1, and every other hour leaves it
    // at 0.
    if ((hour >= 4 && hour <= 8) || (hour >= 18 && hour <= 22)) {
       if (hour >= 4 && hour <= 8) {
	 int time = ((hour - 4) * 60) + min;
	 lerptime = 1 - time / 240.0f;
       }
       if (hour >= 18 && hour <= 22) {
	 int time = ((hour - 18) * 60) + min;
	 lerptime = time / 240.0f;
       }
    } else if (hour > 22 || hour < 4) {
      lerptime = 1;
    }

    // Rows 0 of the daylight and night tables give the colour in columns 1 to 3 as 0–255 values,
    // divided by 255 for Color; lerptime blends from day to night.
    mainLight.color = Color.Lerp(new Color(Constants.daylightSettings[0,1] / 255.0f, Constants.daylightSettings[0,2] / 255.0f, Constants.daylightSettings[0,3] / 255.0f, 1), new Color(Constants.nightlightSettings[0,1] / 255.0f, Constants.nightlightSettings[0,2] / 255.0f, Constants.nightlightSettings[0,3] / 255.0f, 1), lerptime);
    mainLight.intensity = (1 - lerptime) * (1 / Constants.MainLightIntensity);
    // Intensity comes from column 0 of the same rows, blended by lerptime.
    mainLight.intensity = Mathf.Lerp(Constants.daylightSettings[0,0], Constants.nightlightSettings[0,0], lerptime);
    // Shadows get slightly weaker toward night, from 0.7 at full day to 0.6 at full night.
    mainLight.shadowStrength = Mathf.Lerp(0.7f, 0.6f, lerptime);

    // Fog, ambient sky and the camera background share one colour, so distant geometry blends into
    // the background.
    RenderSettings.fogColor = Color.Lerp(Constants.daylightfogcolor, Constants.nightfogcolor, lerptime);
    RenderSettings.ambientSkyColor = RenderSettings.fogColor;
    Camera.main.backgroundColor = RenderSettings.fogColor;
    Debug.Log("current hour: " + hour + ":" + min + " lerptime: " + lerptime);
    // Fades the loading screen to alpha 0 to reveal the scene.
    TweenAlpha.Begin(loadingscreen.gameObject, Constants.GUIAnimTime, 0);
  }

  private bool isTablet() {
    // Screen diagonal in inches compared with 6.7; for example, 1920x1080 at 320 dpi gives about
    // 2203 / 320 ≈ 6.88, so it counts as a tablet.
    return Mathf.Sqrt (Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi > 6.7f;
  }

  /// <summary>
  /// Number of red flashes still to play; Update plays them one after another and decrements this
  /// after each.
  /// </summary>
  public int numOfScreenPulse;
  public UISprite fullScreenRedTexture;
  public UISprite loadingscreen;
  /// <summary>
  /// Progress of the current flash's rise (0 to 1) and fall (1 to 0).
  /// </summary>
  private float fullscreenRedTimerUp = 0;
  private float fullscreenRedTimerDown = 0;

  void Update() {
    // Shares the pause state with bannerAdController every frame.
    bannerAdController.paused = paused;
    // With a controller scheme, if nothing is selected, selection returns to the default button so
    // navigation never gets stuck.
    if (Constants.FUNBOX && UICamera.selectedObject == null && defaultSelectedMenuitem != null && defaultSelectedMenuitem.GetComponent<UIKeyNavigation>().enabled) {
      UICamera.currentScheme = UICamera.ControlScheme.Controller;
      UICamera.selectedObject = defaultSelectedMenuitem;
    }
    // Nothing below runs until Nemesis reports a game mode other than NONE.
    if (Nemesis.Data.GameMode != Nemesis.Data.NemesisGameMode.NONE) {
      if (isMultiPlayer) {
	// Multiplayer has no stars and no pause menu.
	HUD_StarsBar.gameObject.SetActive(false);
	HUD_pauseButton.gameObject.SetActive(false);
      } else {
	// The first menu frame shows the buttons hidden in Start; their colliders are resized because
	// the sprites were inactive until now.
	if (!mainMenuWasSet) {
	  canMenuMusicStart = true;
	  mainMenuWasSet = true;
	  GUI_ngui_continueButton.SetActive(shouldEnableContinueButton);
	  GUI_ngui_playButton.SetActive(true);
	  GUI_ngui_optionsButton.SetActive(true);
	  GUI_ngui_quitButton.SetActive(shouldEnableQuitButton());
	  GUI_ngui_highscore.SetActive(true);
	  GUI_ngui_coins.SetActive(true);
	  GUI_ngui_playButton.GetComponent<UISprite>().ResizeCollider();
	  GUI_ngui_continueButton.GetComponent<UISprite>().ResizeCollider();
	  GUI_ngui_optionsButton.GetComponent<UISprite>().ResizeCollider();
	  GUI_ngui_quitButton.GetComponent<UISprite>().ResizeCollider();
	}

	if (shouldResetMainMenuButtons) {
	  shouldResetMainMenuButtons = false;
	  // Builds a wrapping ring: play, then continue (if shown), options and quit, back to play.
	  // With continue shown, play's down goes to continue and quit's down goes back to play.
	  setUiKeyNavigation(GUI_ngui_playButton, true, true, shouldEnableQuitButton() ? GUI_ngui_quitButton : GUI_ngui_optionsButton, shouldEnableContinueButton ? GUI_ngui_continueButton : GUI_ngui_optionsButton);
	  setUiKeyNavigation(GUI_ngui_continueButton, shouldEnableContinueButton, false, GUI_ngui_playButton, GUI_ngui_optionsButton);
	  setUiKeyNavigation(GUI_ngui_optionsButton, true, false, shouldEnableContinueButton ? GUI_ngui_continueButton : GUI_ngui_playButton, shouldEnableQuitButton() ? GUI_ngui_quitButton : GUI_ngui_playButton);
	  setUiKeyNavigation(GUI_ngui_quitButton, true, false, GUI_ngui_optionsButton, GUI_ngui_playButton);
	}
      }
      // While paused, the time scale is 0. Otherwise StartGame sets it to 1 every frame, which is
      // what resumes play after unpausing.
      if (isGamestarted) {
	if (paused) {
	  HUD_StartArrow.SetActive(false);
	  HUD_StartLabel.gameObject.SetActive(false);
	  Time.timeScale = 0;
	} else {
	  // The start prompt is shown only before the player has started and while no end screen is
	  // up.
	  if (!isPlayerStartedGame && !isEndScreenVisible) {
	    HUD_StartArrow.SetActive(true);
	    HUD_StartLabel.gameObject.SetActive(true);
	  } else {
	    HUD_StartArrow.SetActive(false);
	    HUD_StartLabel.gameObject.SetActive(false);
	  }
	  StartGame();
	}
	if (player != null) {
	  /* fullscreen red effect */
	  if (numOfScreenPulse > 0) {
	    // Each flash rises from alpha 0 to 0.5 in about 0.1 s (deltaTime * 10), then falls back in
	    // about 0.33 s (deltaTime * 3). At 60 fps that is about 6 frames up and 20 down.
	    if (fullscreenRedTimerUp < 1) {
	      fullScreenRedTexture.alpha = Mathf.Lerp(0, 0.5f, fullscreenRedTimerUp);
	      fullscreenRedTimerUp += Time.deltaTime * 10;
	    } else {
	      fullScreenRedTexture.alpha = Mathf.Lerp(0, 0.5f, fullscreenRedTimerDown);
	      fullscreenRedTimerDown -= Time.deltaTime * 3;
	    }
	    // When the fall finishes, one flash is used up and both timers reset for the next one.
	    if (fullscreenRedTimerDown < 0.0001f) {
	      fullScreenRedTexture.alpha = 0;
	      numOfScreenPulse--;
	      fullscreenRedTimerUp = 0;
	      fullscreenRedTimerDown = 1;
	    }
	  }
	  /* fullscreen red effect */
	  maxEnemiesOnLevel = ProfileManager.DifficultyLevel + 1;
	  // Total play time kept in the profile, shown later in the statistics popup.
	  ProfileManager.timeSpendInGame += Time.deltaTime;
	  if (isMultiPlayer) {
	    // Sends the running total about once a second with flag 0 while alive; the time argument
	    // is GameTime minus the remaining time, that is, the elapsed time.
	    scoreTimer += Time.deltaTime;
	    if (scoreTimer > 1) {
	      scoreTimer = 0;
	      if (pc.health > 0) {
		Nemesis.sendScore(score + scorebonus, (int)(Nemesis.Data.GameTime - timecounter), 0);
	      }
	    }
	    HUD_OpponentScoreText.text = opponentscore.ToString();
	    // setEndscreen runs every frame once the game is over and sets the same values each time.
	    // Before that, a dead local vehicle shows the waiting overlay while the opponent still
	    // plays.
	    if (isGameOver) {
	      setEndscreen();
	      if (Constants.FUNBOX) {
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.selectedObject = GUI_ngui_endscreenExitButton.gameObject;
	      }
	    } else if (pc.health < 0.01f && !opponentFinished) {
	      toggleEndscreenWaitingForOpponentTofinish(true);
	    }
	  }
	  if (isPlayerStartedGame) {
	    HUD_StartArrow.SetActive(false);
	    // Distance counts in either direction along x because of the absolute value.
	    playerDeltaPosX = Mathf.Abs(player.transform.position.x - playerStartPos);
	    if (pc.health > 0) {
	      // The same text is used to show and remove the autopilot message, so the two strings
	      // must stay equal.
	      if (pc.AutopilotMode) {
		ingameMessage.showStaticMessage("Auto pilot mode on\ntap to cancel", Color.cyan, new Vector3(0.5f, 0.35f, 1), -1);
	      } else {
		ingameMessage.removeStaticMessage("Auto pilot mode on\ntap to cancel");
	      }
	      int prev_score = ProfileManager.Score;
	      // Difficulty 0, 1 and 2 give multipliers 1.0, 2.1 and 3.2; for example, 100 units on
	      // hard scores 320.
	      float multiplier = ProfileManager.DifficultyLevel + 1 + (ProfileManager.DifficultyLevel / 10.0f);
	      score = Mathf.RoundToInt(playerDeltaPosX * multiplier);
	      if (!isMultiPlayer) {
		// A new record is announced only when a positive best already exists, so a first run never
		// shows it.
		if (highscoreMessageEnabled && (score + scorebonus) > prev_score && prev_score > 0) {
		  endScreen.wasNewRecord = true;
		  Message("New record!", Color.yellow);
		  highscoreMessageEnabled = false;
		}
	      }
	      // In multiplayer the label follows the score only while Nemesis says the game is
	      // running.
	      if (oldscore < (score + scorebonus)) {
		if (isMultiPlayer) {
		  if (Nemesis.Data.GameIsRunning) {
		    HUD_ScoreText.text = (score + scorebonus).ToString();
		    oldscore = score + scorebonus;
		  }
		} else {
		  HUD_ScoreText.text = (score + scorebonus).ToString();
		  oldscore = score + scorebonus;
		}
	      }
	      if (oldcoins < coin) {
		HUD_CoinText.text = coin.ToString();
		oldcoins = coin;
	      }
	      float health = pc.health;
	      float shield = pc.shield;
	      float nitro = pc.bulletNum;
	      // Each bar width is value times full width over full value; for example, health 50 of
	      // 100 on a 400-pixel bar targets 200. The Lerp with deltaTime * 5 eases toward that
	      // target.
	      float healthbarw = health * (healthbarFullWidth / pc.fullhealth);
	      float shieldbarw = shield * (shieldbarFullWidth / pc.fullshield);
	      float nitrobarw = nitro * (nitrobarFullWidth / pc.fullBullets);
	      HUD_ammoBar.width = Mathf.RoundToInt(Mathf.Lerp(HUD_ammoBar.width, nitrobarw, Time.deltaTime * 5f));
	      HUD_shieldBar.width = Mathf.RoundToInt(Mathf.Lerp(HUD_shieldBar.width, shieldbarw, Time.deltaTime * 5f));
	      HUD_healthBar.width = Mathf.RoundToInt(Mathf.Lerp(HUD_healthBar.width, healthbarw, Time.deltaTime * 5f));

	      /* timecounter */
	      if (!isMultiPlayer && !levelGenerator2.shouldStopLevelTimer) {
		timecounter -= Time.deltaTime;
		// Time up zeroes the stars and health. Zero health sends the next frame into the dead
		// branch, so this block runs once.
		if (timecounter < 0) {
		  starsEnabled = 0;
		  HUD_star1.gameObject.SetActive(false);
		  HUD_RemainingTimeText.color = Color.red;
		  // Format is minutes, seconds and milliseconds of the magnitude with a leading minus; for
		  // example, -75.25 shows "-01:15.250".
		  HUD_RemainingTimeText.text = string.Format ("-{0:00}:{1:00}.{2:000}", Mathf.Floor (Mathf.Abs (timecounter) / 60), Mathf.Floor (Mathf.Abs (timecounter) % 60), (Mathf.Abs (timecounter) * 1000) % 1000);
		  pc.health = 0;
		  ingameMessage.removeStaticMessage(3);
		  Message("Time is up!!", Color.red);
		} else {
		  HUD_RemainingTimeText.color = Color.green;
		  HUD_RemainingTimeText.text = string.Format ("{0:00}:{1:00}.{2:000}", Mathf.Floor (Mathf.Abs (timecounter) / 60), Mathf.Floor (Mathf.Abs (timecounter) % 60), (Mathf.Abs (timecounter) * 1000) % 1000);
		  // In the last five seconds a large digit shows Ceil(time). Its alpha is frac/0.5 - 1,
		  // clamped at 0, so each digit fades during the first half of its second and is hidden
		  // for the second half. For example, 4.75 shows "5" at alpha 0.5.
		  if (timecounter <= 5 && timecounter >= 0) {
		    string countdownmsg = " " + Mathf.Ceil(timecounter).ToString() + " ";
		    float alpha = (((timecounter - Mathf.Floor(timecounter)) / 0.5f) - 1);
		    if (alpha < 0)
		      alpha = 0;
		    ingameMessage.showStaticMessage(countdownmsg, new Color(1, 0, 0, alpha), Mathf.RoundToInt(0.1171875f * Screen.width));
		  } else {
		    ingameMessage.removeStaticMessage(3);
		  }
		}
		// The condition means more than 10% of the time remains; then all three stars are shown
		// and the checks below take them away again. With 120 s, 70 s left gives 3 stars, 50 s
		// gives 2 and 20 s gives 1.
		if ((fullTimePerLevel - timecounter) < fullTimePerLevel * 0.9f) {
		  ingameMessage.removeStaticMessage(1);
		  starsEnabled = 3;
		  HUD_star1.gameObject.SetActive(true);
		  HUD_star2.gameObject.SetActive(true);
		  HUD_star3.gameObject.SetActive(true);
		}
		if (timecounter >= 0 && timecounter < fullTimePerLevel * .5f) {
		  starsEnabled = 2;
		  HUD_star3.gameObject.SetActive(false);
		  if (timecounter < fullTimePerLevel * .25f) {
		    starsEnabled = 1;
		    HUD_star2.gameObject.SetActive(false);
		  }
		}
	      } else {
		// A held timer removes any countdown digit left on screen.
		if (!isMultiPlayer && levelGenerator2.shouldStopLevelTimer) {
		  ingameMessage.removeStaticMessage(3);
		}
		if (isMultiPlayer) {
		  updateMultiplayerTime();
		}
	      }
	      // The flag on levelGenerator2 makes the boss title appear once per boss fight.
	      if (levelGenerator2.isBossFight && !levelGenerator2.wasBossFightTitled) {
		levelGenerator2.wasBossFightTitled = true;
		Message2("BOSS FIGHT!", Color.red, 0.7f, 3, Mathf.RoundToInt(0.0703125f * Screen.width));
	      }
	    } else {
	      ingameMessage.removeStaticMessage(string.Empty);
	      // Dead branch: the health bar drains twice as fast as normal, and once it is under 1
	      // pixel isPlayerStartedGame turns false, which ends this branch.
	      scoreTimer = 0;
	      HUD_healthBar.width = Mathf.RoundToInt(Mathf.Lerp(HUD_healthBar.width, 0, Time.deltaTime * 10f));
	      if (HUD_healthBar.width < 1) {
		isPlayerStartedGame = false;
	      }
	      // Final multiplayer score with flag 1, sent once thanks to isGameFinishedSent.
	      if (isMultiPlayer && !isGameFinishedSent) {
		isGameFinishedSent = true;
		Debug.Log("sending END score: " + (score + scorebonus));
		Nemesis.sendScore(score + scorebonus, (int)(Nemesis.Data.GameTime - timecounter), 1);
	      }
	      if (isMultiPlayer) {
		updateMultiplayerTime();
	      }
	    }
	  } else {
	    if (pc.health > 0) {
	      if (!isMultiPlayer) {
		// Before the start, the full remaining time is shown without counting down.
		HUD_RemainingTimeText.color = Color.green;
		HUD_RemainingTimeText.text = string.Format ("{0:00}:{1:00}.{2:000}", Mathf.Floor (Mathf.Abs (timecounter) / 60), Mathf.Floor (Mathf.Abs (timecounter) % 60), (Mathf.Abs (timecounter) * 1000) % 1000);
	      }
	      // Single-player starts on a positive horizontal axis; multiplayer spawns already
	      // started.
	      if (!isMultiPlayer && Input.GetAxis("Horizontal") > 0 && !isPlayerStartedGame && !paused) {
		isPlayerStartedGame = true;
	      }
	      if (Input.touchCount > 0) {
		foreach (Touch touch in Input.touches) {
		  if (touch.phase == TouchPhase.Began) {
		    // A new touch starts the race only if it lies right of the fire button, below the HUD
		    // band and left of the pause button's x scaled by the HUD.
		    if (touch.position.x > fireButton.pixelInset.xMax) {
		      if (touch.position.y < Screen.height - HUD_height) {
			if (touch.position.x < HUD_pauseButton.gameObject.transform.localPosition.x * HUD_ngui.transform.localScale.x && !paused)
			  isPlayerStartedGame = true;
		      }
		    }
		  }
		}
	      }
	    }
	  }
	}
      } else {
	// In the menus the coin label is refreshed whenever it differs from the profile's coin string.
	if (coinLabel.text != ProfileManager.CoinsString) {
	  updateCoinLabel();
	}
      }
    }
  }

  void updateMultiplayerTime() {
    // The time comes from Nemesis on every call. Once 0.05 s or less remains, it is clamped to 0
    // and the final score is sent once.
    timecounter = Nemesis.Data.RemainingTimeRaw;
    if (timecounter > 0.05f) {
      timecounter -= Time.deltaTime;
    } else {
      timecounter = 0;
      if (!isGameFinishedSent) {
	isGameFinishedSent = true;
	Nemesis.sendScore(score + scorebonus, (int)(Nemesis.Data.GameTime - timecounter), 1);
      }
    }
    HUD_RemainingTimeText.color = Color.green;
    // Multiplayer shows only minutes and seconds; for example, 65.4 shows "01:05".
    HUD_RemainingTimeText.text = string.Format ("{0:00}:{1:00}", Mathf.Floor (Mathf.Abs (timecounter) / 60), Mathf.Floor (Mathf.Abs (timecounter) % 60));
  }

  bool shouldEnableQuitButton() {
    return true;
  }

  public void setEndscreen()
  {
    // Hides the waiting overlay and HUD, then fills the result with player data 0 for the local
    // line and 1 for the opponent line.
    toggleEndscreenWaitingForOpponentTofinish(false);
    HUD_ngui.gameObject.SetActive(false);
    GUI_ngui_endscreenPlayerScoreText.text = Nemesis.Data.GetPlayersData(0).nick + "'s score: " + (score + scorebonus).ToString();
    GUI_ngui_endscreenOpponentScoreText.text = Nemesis.Data.GetPlayersData(1).nick + "'s score: " + opponentscore.ToString();
    GUI_ngui_endscreenText.text = gameResult;
    // Zero health and Crash stop the local vehicle while the end screen is up.
    pc.health = 0;
    pc.Crash = true;

    GUI_ngui_MultiPlayerEndScreen.SetActive(true);
    GUI_ngui_endscreenExitButton.gameObject.SetActive(true);
    GUI_ngui_endscreenBg.SetActive(true);
  }

  public static void setScores() {
    /* compare scores if highscore is set... */
    if ((score + scorebonus) > ProfileManager.Score) {
      ProfileManager.Score = score + scorebonus;
    }
  }

  void StartGame() {
    // Called every unpaused in-race frame, so any time scale set elsewhere returns to 1.
    Time.timeScale = 1;
  }

  IEnumerator spawnEnemy() {
    // Every 5 seconds of scaled time (so nothing happens while paused) it may add one enemy. The
    // conditions are: the race has started and the vehicle lives, fewer than DifficultyLevel + 1
    // enemies exist, more gates than that limit plus one are active, and there is no autopilot or
    // boss fight.
    while (isGamestarted) {
      yield return new WaitForSeconds(5);
      if (isPlayerStartedGame && pc.health > 0) {
	int enemiescount = GameObject.FindGameObjectsWithTag("enemy").Length;
	if (enemiescount < maxEnemiesOnLevel) {
	  if (levelgenerator != null) {
	    if (levelgenerator.activeGateWayPoses.Count > maxEnemiesOnLevel + 1) {
	      if (!pc.AutopilotMode && !levelGenerator2.isBossFight) {
		Vector3 enemypos = levelgenerator.activeGateWayPoses[0];
		// Scans the gates from the end and takes the highest-index one lying beyond the player's x
		// plus destructorDistance; if none qualifies, the first gate is used.
		for (int i = levelgenerator.activeGateWayPoses.Count - 1; i >= 0; i--) {
		  if (levelgenerator.activeGateWayPoses[i].x > player.transform.position.x + levelgenerator.destructorDistance) {
		    enemypos = levelgenerator.activeGateWayPoses[i];
		    break;
		  }
		}
		// The new enemy gets the player, level generator and this controller directly.
		GameObject enemy = (GameObject)Instantiate(player2Prefab, enemypos, Quaternion.Euler(0.0f, -90.0f, 0.0f));
		enemy.GetComponent<enemyController>().player = player;
		enemy.GetComponent<enemyController>().levelgenerator = levelgenerator;
		enemy.GetComponent<enemyController>().guicontroller = this;
	      }
	    }
	  }
	}
      }
    }
  }

  public void spawnSinglePlayer () {
    // Any vehicle already tagged Player is destroyed, and both references are cleared so no stale
    // object is used.
    if (GameObject.FindGameObjectWithTag("Player") != null) {
      Debug.LogError("There are already " + GameObject.FindGameObjectsWithTag("Player").Length + " player(s) on the scene! name: " + GameObject.FindGameObjectWithTag("Player").name + "\nremoving....");
      pc = null;
      player = null;
      Destroy(GameObject.FindGameObjectWithTag("Player"));
    }
    /*fade out*/
    TweenAlpha.Begin(loadingscreen.gameObject, Constants.GUIAnimTime, 1).SetOnFinished(() => {
      fireButton.gameObject.SetActive(true);
      levelgenerator.firstWidth = true;
      // Spawns the vehicle chosen in Start at the camera's x, 3.5 up and the configured z, turned
      // -90 degrees about y.
      player = (GameObject)Instantiate(playerPrefab[selectedVehicleIndex], new Vector3(Camera.main.transform.position.x, 3.5f, Constants.PlayerZPos), Quaternion.Euler(0.0f, -90.0f, 0.0f));
      pc = player.GetComponent<PlayerController>();
      pc.FireButton = fireButton;
      pc.guicontroller = this;
      pc.levelgenerator = levelgenerator;
      playerStartPos = player.transform.position.x;
      levelgenerator.playercontroller = pc;

      GUI_ngui.SetActive(false);
      GUI_ngui_checkpointSelectorWindow.SetActive(false);
      endScreen.gameObject.SetActive(false);
      GUI_ngui_settings.SetActive(false);
      HUD_ngui.gameObject.SetActive(true);
      // Clearing the callback keeps later fades of the loading screen from spawning again.
      loadingscreen.GetComponent<TweenAlpha>().ClearOnFinished();
      // The level loads before isGamestarted turns true, so Update's in-race block sees a loaded
      // level.
      levelgenerator.loadLevel();
      isGamestarted = true;
      StartCoroutine(spawnEnemy());
    });
  }

  public void spawnMultiPlayer() {
    Debug.Log("spawning multiplayer");
    // Returns early if a vehicle exists, so a repeated start notice cannot spawn twice.
    if (GameObject.FindGameObjectWithTag("Player") != null) {
      return;
    }
    TweenAlpha.Begin(loadingscreen.gameObject, Constants.GUIAnimTime, 1).SetOnFinished(() => {
      loadingscreen.GetComponent<TweenAlpha>().ClearOnFinished();
      levelgenerator.firstWidth = true;
      // Multiplayer always uses the first prefab, placed cameraDistance ahead of the camera.
      player = (GameObject)Instantiate(playerPrefab[0], new Vector3(Camera.main.transform.position.x + levelGenerator2.cameraDistance, 3.5f, Constants.PlayerZPos), Quaternion.Euler(0.0f, -90.0f, 0.0f));
      pc = player.GetComponent<PlayerController>();
      fireButton.gameObject.SetActive(true);
      pc.FireButton = fireButton;
      pc.guicontroller = this;
      pc.levelgenerator = levelgenerator;
      playerStartPos = player.transform.position.x;
      levelgenerator.playercontroller = pc;

      GUI_ngui.SetActive(false);
      HUD_ngui.gameObject.SetActive(true);
      HUD_OpponentScoreBg.gameObject.SetActive(true);
      levelgenerator.generateLevelForMultiPlayer();
      isGamestarted = true;
      // Multiplayer starts at once, with no tap needed.
      isPlayerStartedGame = true;
      StartCoroutine(spawnEnemy());
    });
  }

  /*GUI stuffs*/

  public void buttonClick() {
    // Plays the click sound at volume 0.5 through soundManager.
    soundManager.Play2DClipAt(buttonSFX, 0.5f, 1, "tempAudio");
  }


  public void OnSettingsBackPressed () {
    // Slides settings up to y 1080, then brings the options menu back and rebuilds its navigation
    // ring: settings, garage, shop, back, then settings again.
    TweenPosition.Begin(GUI_ngui_settings, Constants.GUIAnimTime, new Vector3(0, 1080, 0)).SetOnFinished(() => {
      TweenPosition.Begin(GUI_ngui_options_menu, Constants.GUIAnimTime, Vector3.zero);
      setUiKeyNavigation(GUI_ngui_settingsButton, true, true, GUI_ngui_optionsBackButton, GUI_ngui_garageButton);
      setUiKeyNavigation(GUI_ngui_garageButton, true, false, GUI_ngui_settingsButton, GUI_ngui_shopButton);
      setUiKeyNavigation(GUI_ngui_shopButton, true, false, GUI_ngui_garageButton, GUI_ngui_optionsBackButton);
      setUiKeyNavigation(GUI_ngui_optionsBackButton, true, false, GUI_ngui_shopButton, GUI_ngui_settingsButton);

      setUiKeyNavigation(GUI_ngui_settingsMusicButton, false);
      setUiKeyNavigation(GUI_ngui_settingsSfxButton, false);
      setUiKeyNavigation(GUI_ngui_settingsShadowButton, false);
      setUiKeyNavigation(GUI_ngui_settingsGfxlevelButton, false);
      setUiKeyNavigation(GUI_ngui_settingsStatisticsButton, false);
      setUiKeyNavigation(GUI_ngui_settingsBackButton, false);

      // Destroying the tween also drops this OnFinished callback, so later slides of the panel
      // cannot run it again.
      Destroy(GUI_ngui_settings.GetComponent<TweenPosition>());
    });
  }

  public void OnPlayButtonPress() {
    // Recorded so that Start reopens the difficulty menu next time.
    ProfileManager.menuLevel = 1;
    if (!isMultiPlayer) {
      // In multiplayer the play button does nothing.
      TweenPosition.Begin(GUI_ngui_main_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(onPlaySelectAnimFinished);
    }
  }

  public void onContinueButtonPressed() {
    spawnSinglePlayer();
  }

  public void onPlaySelectAnimFinished() {
    TweenPosition.Begin(GUI_ngui_difficulty_menu, Constants.GUIAnimTime, Vector3.zero);
    // Clears the main menu's callback so its later slides do not reopen the difficulty menu.
    GUI_ngui_main_menu.GetComponent<TweenPosition>().ClearOnFinished();
    // Links skip locked difficulties. For example, with only easy unlocked, easy and back point
    // only at each other.
    setUiKeyNavigation(GUI_ngui_easyButton, true, true, GUI_ngui_backButton, GUI_ngui_normalButton.GetComponent<UIButton>().isEnabled ? GUI_ngui_normalButton : GUI_ngui_backButton);
    setUiKeyNavigation(GUI_ngui_normalButton, true, false, GUI_ngui_easyButton, GUI_ngui_hardButton.GetComponent<UIButton>().isEnabled ? GUI_ngui_hardButton : GUI_ngui_backButton);
    setUiKeyNavigation(GUI_ngui_hardButton, true, false, GUI_ngui_normalButton, GUI_ngui_backButton);
    setUiKeyNavigation(GUI_ngui_backButton, true, false, GUI_ngui_hardButton.GetComponent<UIButton>().isEnabled ? GUI_ngui_hardButton : GUI_ngui_easyButton, GUI_ngui_easyButton);
  }

  public void OnBackPressed() {
    // Update rebuilds the main menu navigation on its next menu frame.
    shouldResetMainMenuButtons = true;
    TweenPosition.Begin(GUI_ngui_difficulty_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(() => {
      TweenPosition.Begin(GUI_ngui_main_menu, Constants.GUIAnimTime, Vector3.zero);
      GUI_ngui_difficulty_menu.GetComponent<TweenPosition>().ClearOnFinished();
    });
  }

  public void OnEasyButtonPressed() {
    // Turns off navigation on the main and difficulty menus so controller input cannot trigger
    // them while the checkpoint selector opens.
    setUiKeyNavigation(GUI_ngui_playButton, false);
    setUiKeyNavigation(GUI_ngui_continueButton, false);
    setUiKeyNavigation(GUI_ngui_optionsButton, false);
    setUiKeyNavigation(GUI_ngui_quitButton, false);

    setUiKeyNavigation(GUI_ngui_easyButton, false);
    setUiKeyNavigation(GUI_ngui_normalButton, false);
    setUiKeyNavigation(GUI_ngui_hardButton, false);
    setUiKeyNavigation(GUI_ngui_backButton, false);

    continuePrice = 100;

    // Difficulty 0 also sets the score multiplier to 1.0 and the enemy limit to one.
    ProfileManager.DifficultyLevel = 0;
    startgame();
  }

  public void OnNormalButtonPressed() {
    setUiKeyNavigation(GUI_ngui_playButton, false);
    setUiKeyNavigation(GUI_ngui_continueButton, false);
    setUiKeyNavigation(GUI_ngui_optionsButton, false);
    setUiKeyNavigation(GUI_ngui_quitButton, false);

    setUiKeyNavigation(GUI_ngui_easyButton, false);
    setUiKeyNavigation(GUI_ngui_normalButton, false);
    setUiKeyNavigation(GUI_ngui_hardButton, false);
    setUiKeyNavigation(GUI_ngui_backButton, false);

    continuePrice = 100;

    // Difficulty 1: multiplier 2.1 and up to two enemies.
    ProfileManager.DifficultyLevel = 1;
    startgame();
  }

  public void OnHardButtonPressed() {
    setUiKeyNavigation(GUI_ngui_playButton, false);
    setUiKeyNavigation(GUI_ngui_continueButton, false);
    setUiKeyNavigation(GUI_ngui_optionsButton, false);
    setUiKeyNavigation(GUI_ngui_quitButton, false);

    setUiKeyNavigation(GUI_ngui_easyButton, false);
    setUiKeyNavigation(GUI_ngui_normalButton, false);
    setUiKeyNavigation(GUI_ngui_hardButton, false);
    setUiKeyNavigation(GUI_ngui_backButton, false);

    continuePrice = 100;

    // Difficulty 2: multiplier 3.2 and up to three enemies.
    ProfileManager.DifficultyLevel = 2;
    startgame();
  }

  public void OnQuitButtonPress() {
    if (!isMultiPlayer) {
      // Opens the confirmation only if no popup is up, and replaces the OK handlers with the quit
      // action.
      if (!generalPopupWindow.popupenabled) {
	generalPopupWindow.setScrollViewText ("Are you sure you want to quit?");
	generalPopupWindow.okButton.gameObject.SetActive(true);
	generalPopupWindow.cancelButton.gameObject.SetActive(true);
	generalPopupWindow.setOkButtonLabel("Quit");
	generalPopupWindow.setCancelButtonLabel("Cancel");
	generalPopupWindow.okButton.onClick.Clear();
	generalPopupWindow.okButton.onClick = new List<EventDelegate>();
	generalPopupWindow.okButton.onClick.Add(new EventDelegate(() => {
	  bannerAdController.quitApp();
	}));
	generalPopupWindow.popupenabled = true;
      }
    } else {
      // Multiplayer quits at once, without asking.
      bannerAdController.quitApp();
    }
  }

  public void OnExitWindowCancelPress() {
    // Slides the confirm window up to y 1080 and clears its callback when done.
    TweenPosition.Begin(GUI_ExitConfirmWindow, Constants.GUIAnimTime, new Vector3(0, 1080, 0)).SetOnFinished(() => {
      GUI_ExitConfirmWindow.GetComponent<TweenPosition>().ClearOnFinished();
    });
  }

  public void OnOptionsButtonPress() {
    // Recorded so that Start reopens the options menu next time.
    ProfileManager.menuLevel = 2;
    TweenPosition.Begin(GUI_ngui_main_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(onOptionsSelectedAnimFinished);

    setUiKeyNavigation(GUI_ngui_playButton, false);
    setUiKeyNavigation(GUI_ngui_continueButton, false);
    setUiKeyNavigation(GUI_ngui_optionsButton, false);
    setUiKeyNavigation(GUI_ngui_quitButton, false);
  }

  private void onOptionsSelectedAnimFinished() {
    // Snaps the main menu out first, so this also works when Start calls it directly without a
    // slide.
    GUI_ngui_main_menu.transform.localPosition = new Vector3(-1920, 0, 0);
    TweenPosition.Begin(GUI_ngui_options_menu, Constants.GUIAnimTime, Vector3.zero);
    GUI_ngui_main_menu.GetComponent<TweenPosition>().ClearOnFinished();

    // Options navigation ring: settings, garage, shop, back, then settings again.
    setUiKeyNavigation(GUI_ngui_settingsButton, true, true, GUI_ngui_optionsBackButton, GUI_ngui_garageButton);
    setUiKeyNavigation(GUI_ngui_garageButton, true, false, GUI_ngui_settingsButton, GUI_ngui_shopButton);
    setUiKeyNavigation(GUI_ngui_shopButton, true, false, GUI_ngui_garageButton, GUI_ngui_optionsBackButton);
    setUiKeyNavigation(GUI_ngui_optionsBackButton, true, false, GUI_ngui_shopButton, GUI_ngui_settingsButton);
  }

  private void onOptionsBackSelectedAnimFinished() {
    // Update rebuilds the main menu navigation after returning.
    shouldResetMainMenuButtons = true;
    GUI_ngui_options_menu.GetComponent<TweenPosition>().ClearOnFinished();
    TweenPosition.Begin(GUI_ngui_main_menu, Constants.GUIAnimTime, Vector3.zero);
  }

  void setMainLightShadow() {
    // Shadows are either hard or off.
    if (ProfileManager.GFXShadow) {
      mainLight.shadows = LightShadows.Hard;
    } else {
      mainLight.shadows = LightShadows.None;
    }
  }

  public void OnOptionsBackPressed() {
    // Back to the main menu level, so Start will not reopen a submenu.
    ProfileManager.menuLevel = 0;
    TweenPosition.Begin(GUI_ngui_options_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(onOptionsBackSelectedAnimFinished);
  }

  public void OnGFXLevelPressed() {
    // Cycles through the levels and wraps to 0 after the last; with three entries the order is 0,
    // 1, 2, 0.
    int level = ProfileManager.GFXLevel + 1;
    if (level > Constants.GFXLEVELS.Length - 1) level = 0;
    ProfileManager.GFXLevel = level;
    GUI_ngui_gfxLevelLabel.text = Constants.GFXLEVELS[level];
    setGFXLevel();
  }

  public void onSoundFXButtonPressed() {
    // Flips 0 and 1.
    ProfileManager.PlayerSound = 1 - ProfileManager.PlayerSound;
  }


  public void onStatisticsButtonPressed() {
    // Settings navigation stays off while the popup is up and is restored by its OK handler.
    setUiKeyNavigation(GUI_ngui_settingsMusicButton, false);
    setUiKeyNavigation(GUI_ngui_settingsSfxButton, false);
    setUiKeyNavigation(GUI_ngui_settingsShadowButton, false);
    setUiKeyNavigation(GUI_ngui_settingsGfxlevelButton, false);
    setUiKeyNavigation(GUI_ngui_settingsStatisticsButton, false);
    setUiKeyNavigation(GUI_ngui_settingsBackButton, false);

    // Play time as days and hh:mm:ss; for example, 93784 seconds reads "1 days 02:03:04".
    TimeSpan t = TimeSpan.FromSeconds (ProfileManager.timeSpendInGame);
    string s = string.Format("{0} days {1:D2}:{2:D2}:{3:D2}", t.Days, t.Hours, t.Minutes, t.Seconds);
    statisticsPopupWindow.setScrollViewText("time spent in game:\t " + s + "\n" + "killed enemies: \t" + ProfileManager.killedEnemies + "\n" + "killed bosses: \t" + ProfileManager.killedBosses + "\n" + "Exploded barrels: \t" + ProfileManager.ExplodedBarrels + "\n" + "player died: \t" + ProfileManager.playerDied);
    statisticsPopupWindow.scrollViewLabel.alignment = NGUIText.Alignment.Left;
    statisticsPopupWindow.popupenabled = true;
    statisticsPopupWindow.okButton.gameObject.GetComponent<UIKeyNavigation>().enabled = true;
    setUiKeyNavigation(statisticsPopupWindow.okButton.gameObject, true, true, null, null);
    statisticsPopupWindow.cancelButton.gameObject.SetActive(false);
    statisticsPopupWindow.okButton.onClick.Clear();
    // Bound by method name, so renaming onStatisticsPopupOkButtonPressed breaks the OK button.
    statisticsPopupWindow.okButton.onClick.Add(new EventDelegate(this, "onStatisticsPopupOkButtonPressed"));
  }

  public void onStatisticsPopupOkButtonPressed() {
    statisticsPopupWindow.popupenabled = false;
    // Settings navigation ring: music, sfx, shadow, gfx, statistics, back, then music again.
    setUiKeyNavigation(GUI_ngui_settingsMusicButton, true, true, GUI_ngui_settingsBackButton, GUI_ngui_settingsSfxButton);
    setUiKeyNavigation(GUI_ngui_settingsSfxButton, true, false, GUI_ngui_settingsMusicButton, GUI_ngui_settingsShadowButton);
    setUiKeyNavigation(GUI_ngui_settingsShadowButton, true, false, GUI_ngui_settingsSfxButton, GUI_ngui_settingsGfxlevelButton);
    setUiKeyNavigation(GUI_ngui_settingsGfxlevelButton, true, false, GUI_ngui_settingsShadowButton, GUI_ngui_settingsStatisticsButton);
    setUiKeyNavigation(GUI_ngui_settingsStatisticsButton, true, false, GUI_ngui_settingsGfxlevelButton, GUI_ngui_settingsBackButton);
    setUiKeyNavigation(GUI_ngui_settingsBackButton, true, false, GUI_ngui_settingsStatisticsButton, GUI_ngui_settingsMusicButton);
  }

  public void OnCreditsButtonPressed() {
    // Same pattern as statistics: navigation off, centred text, OK only, and the handler bound by
    // method name.
    setUiKeyNavigation(GUI_ngui_settingsMusicButton, false);
    setUiKeyNavigation(GUI_ngui_settingsSfxButton, false);
    setUiKeyNavigation(GUI_ngui_settingsShadowButton, false);
    setUiKeyNavigation(GUI_ngui_settingsGfxlevelButton, false);
    setUiKeyNavigation(GUI_ngui_settingsStatisticsButton, false);
    setUiKeyNavigation(GUI_ngui_settingsBackButton, false);

    generalPopupWindow.setScrollViewText ("programming, graphics, design, sfx, music:\nAlex Sample\n\nproduced by:\nSample Studio co. ltd.\n\nSpecial thanks to Jamie Doe, Robin Roe, Sam Poe, Casey Moe and the Sample Studio group.\n\n[99afcc]And thanks to you for playing this game.\nHave a great day!! :)[-]\n\n2014-2015");
    generalPopupWindow.scrollViewLabel.alignment = NGUIText.Alignment.Center;
    generalPopupWindow.cancelButton.gameObject.SetActive (false);
    generalPopupWindow.okButton.gameObject.GetComponent<UIKeyNavigation> ().enabled = true;
    setUiKeyNavigation(generalPopupWindow.okButton.gameObject, true, true, null, null);
    generalPopupWindow.okButton.onClick.Clear();
    generalPopupWindow.okButton.onClick.Add(new EventDelegate(this, "OnCreditsWindowOkButtonPressed"));
    generalPopupWindow.popupenabled = true;

  }

  public void OnCreditsWindowOkButtonPressed() {
    generalPopupWindow.popupenabled = false;
    // Restores the same settings ring as the statistics OK handler.
    setUiKeyNavigation(GUI_ngui_settingsMusicButton, true, true, GUI_ngui_settingsBackButton, GUI_ngui_settingsSfxButton);
    setUiKeyNavigation(GUI_ngui_settingsSfxButton, true, false, GUI_ngui_settingsMusicButton, GUI_ngui_settingsShadowButton);
    setUiKeyNavigation(GUI_ngui_settingsShadowButton, true, false, GUI_ngui_settingsSfxButton, GUI_ngui_settingsGfxlevelButton);
    setUiKeyNavigation(GUI_ngui_settingsGfxlevelButton, true, false, GUI_ngui_settingsShadowButton, GUI_ngui_settingsStatisticsButton);
    setUiKeyNavigation(GUI_ngui_settingsStatisticsButton, true, false, GUI_ngui_settingsGfxlevelButton, GUI_ngui_settingsBackButton);
    setUiKeyNavigation(GUI_ngui_settingsBackButton, true, false, GUI_ngui_settingsStatisticsButton, GUI_ngui_settingsMusicButton);
  }

  public void onSettingsButtonPressed() {
    // Options navigation is swapped for the settings ring before the slide starts.
    setUiKeyNavigation(GUI_ngui_settingsButton, false);
    setUiKeyNavigation(GUI_ngui_garageButton, false);
    setUiKeyNavigation(GUI_ngui_shopButton, false);
    setUiKeyNavigation(GUI_ngui_optionsBackButton, false);
  
    setUiKeyNavigation(GUI_ngui_settingsMusicButton, true, true, GUI_ngui_settingsBackButton, GUI_ngui_settingsSfxButton);
    setUiKeyNavigation(GUI_ngui_settingsSfxButton, true, false, GUI_ngui_settingsMusicButton, GUI_ngui_settingsShadowButton);
    setUiKeyNavigation(GUI_ngui_settingsShadowButton, true, false, GUI_ngui_settingsSfxButton, GUI_ngui_settingsGfxlevelButton);
    setUiKeyNavigation(GUI_ngui_settingsGfxlevelButton, true, false, GUI_ngui_settingsShadowButton, GUI_ngui_settingsStatisticsButton);
    setUiKeyNavigation(GUI_ngui_settingsStatisticsButton, true, false, GUI_ngui_settingsGfxlevelButton, GUI_ngui_settingsBackButton);
    setUiKeyNavigation(GUI_ngui_settingsBackButton, true, false, GUI_ngui_settingsStatisticsButton, GUI_ngui_settingsMusicButton);
  

    // Options slide out first; settings slide in only when that finishes, and each callback is
    // cleared after it runs.
    TweenPosition.Begin(GUI_ngui_options_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(() => {
      GUI_ngui_options_menu.GetComponent<TweenPosition>().ClearOnFinished();
      TweenPosition.Begin(GUI_ngui_settings, Constants.GUIAnimTime, new Vector3(0, 0, 0)).SetOnFinished(() => {
	GUI_ngui_settings.GetComponent<TweenPosition>().ClearOnFinished();
      });
    });
  }

  public void onGarageButtonPressed () {
    // Options slide out, then the loading screen fades in, and only then does scene index 1 load.
    TweenPosition.Begin(GUI_ngui_options_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(() => {
      GUI_ngui_options_menu.GetComponent<TweenPosition>().ClearOnFinished();
      TweenAlpha.Begin(loadingscreen.gameObject, Constants.GUIAnimTime, 1).SetOnFinished(() => {
	Application.LoadLevel(1);
      });
    });
  }

  IEnumerator loadLevel(int level) {
    // Waits half a second of scaled time before loading the scene.
    yield return new WaitForSeconds(0.5f);
    Application.LoadLevel(level);
  }

  public void onMusicButtonPressed () {
  }

  public void onShopButtonPressed (){
    // With internet, the shop loads as scene index 2 after the same slide and fade as the garage.
    if (bannerAdController.isInternetActive) {
      TweenPosition.Begin(GUI_ngui_options_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(() => {
	GUI_ngui_options_menu.GetComponent<TweenPosition>().ClearOnFinished();
	TweenAlpha.Begin(loadingscreen.gameObject, Constants.GUIAnimTime, 1).SetOnFinished(() => {
	  Application.LoadLevel(2);
	});
      });
    } else {
      // Without internet, an OK-only popup appears, and options navigation stays off until
      // onGeneralPopupClosePressed restores it.
      generalPopupWindow.setScrollViewText("No internet connection...");
      generalPopupWindow.cancelButton.gameObject.SetActive(false);
      generalPopupWindow.okButton.onClick.Clear();
      generalPopupWindow.okButton.onClick.Add(new EventDelegate(this, "onGeneralPopupClosePressed"));
      generalPopupWindow.popupenabled = true;
      setUiKeyNavigation(generalPopupWindow.okButton.gameObject, true, true, null, null);

      setUiKeyNavigation(GUI_ngui_settingsButton, false);
      setUiKeyNavigation(GUI_ngui_garageButton, false);
      setUiKeyNavigation(GUI_ngui_shopButton, false);
      setUiKeyNavigation(GUI_ngui_optionsBackButton, false);
    }
  }

  private void onGeneralPopupClosePressed() {
    // Closes the popup and restores the options ring.
    generalPopupWindow.popupenabled = false;
    setUiKeyNavigation(GUI_ngui_settingsButton, true, true, GUI_ngui_optionsBackButton, GUI_ngui_garageButton);
    setUiKeyNavigation(GUI_ngui_garageButton, true, false, GUI_ngui_settingsButton, GUI_ngui_shopButton);
    setUiKeyNavigation(GUI_ngui_shopButton, true, false, GUI_ngui_garageButton, GUI_ngui_optionsBackButton);
    setUiKeyNavigation(GUI_ngui_optionsBackButton, true, false, GUI_ngui_shopButton, GUI_ngui_settingsButton);
  }


  public void ShowEndScreen() {
    endScreen.gameObject.SetActive(true);
    // Distance with two decimals; for example, 123.456 shows "123.46".
    string distance = playerDeltaPosX.ToString("F2");
    endScreen.setLabels(distance, HUD_ScoreText.text, coin.ToString());
    // The list order is what setEvents receives: continue, restart after a fade, and the shop only
    // when the internet is up.
    List<EventDelegate> events = new List<EventDelegate>();
    events.Add(new EventDelegate(this, "onEndScreenContinueButtonPressed"));
    events.Add(new EventDelegate(() => {
      HUD_ngui.SetActive(false);
      TweenAlpha.Begin(loadingscreen.gameObject, Constants.GUIAnimTime, 1).SetOnFinished(() => {
	loadingscreen.GetComponent<TweenAlpha>().ClearOnFinished();
	// Restart runs only after the loading screen is opaque.
	pc.restartGame();
      });
    }));
    if (bannerAdController.isInternetActive) {
      endScreen.shopButton.gameObject.SetActive(true);
      events.Add(new EventDelegate(() => {
	isGamestarted = false;
	Application.LoadLevel(2);
      }));
    }
    endScreen.setEvents(events);
    endScreen.isEnabled = true;
  }

  void onEndScreenContinueButtonPressed() {
    // The scene is cleared before initVariables and the respawn; the vehicle is deactivated before
    // removeFromScene is called.
    levelgenerator.resetScene();
    // Ends the last race's drone spawning, which spawnSinglePlayer starts again.
    StopAllCoroutines();
    // Keeps menu music from starting on the way back into a race.
    canMenuMusicStart = false;
    initVariables();
    if (player != null) {
      player.SetActive(false);
      pc.removeFromScene();
      player = null;
      pc = null;
    }
    // Removes every remaining enemy and one boss so the new run starts empty.
    GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
    if (enemies != null && enemies.Length > 0) {
      foreach (GameObject enemy in enemies) {
	Destroy(enemy);
      }
    }
    if (GameObject.FindGameObjectWithTag("boss") != null) {
      Destroy(GameObject.FindGameObjectWithTag("boss"));
    }
    spawnSinglePlayer();
  }

  private void startgame() {
    if (!isMultiPlayer) {
      // Single-player only: shows the checkpoint selector, slides the difficulty menu out, then
      // builds the table and slides the selector in.
      GUI_ngui_checkpointSelectorWindow.SetActive(true);
      isOpponentReady = false;

      TweenPosition.Begin(GUI_ngui_difficulty_menu, Constants.GUIAnimTime, new Vector3(-1920, 0, 0)).SetOnFinished(() => {
	// The coroutine handle is kept so resetCheckpointSelector can stop the table build.
	chkpointGenerate = StartCoroutine(GUI_ngui_checkpointSelectorWindow.GetComponent<GameFlowController>().generateCheckPointTable());
	TweenPosition.Begin(GUI_ngui_checkpointSelectorWindow, Constants.GUIAnimTime, Vector3.zero);
	GUI_ngui_difficulty_menu.GetComponent<TweenPosition>().ClearOnFinished();
      });
    }
  }

  void OnApplicationPause(bool pauseStatus) {
    // Any application pause change routes through onPauseButtonPress, whose own checks decide
    // whether the menu opens.
    onPauseButtonPress();
  }

  void OnApplicationFocus(bool focusStatus) {
  }

  public void onPauseButtonPress() {
    // Only a live single-player race can pause; Update sees paused and sets the time scale to 0.
    if (isGamestarted && !isMultiPlayer && pc!= null && pc.health > 0) {
      HUD_pauseMenu.SetActive(true);
      paused = true;
      TweenPosition.Begin(HUD_pauseMenuWindow, 0.2f, Vector3.zero);
      AudioListener.pause = paused;
      // The background becomes opaque and gains its collider while the window slides in over 0.2
      // s.
      HUD_pauseMenuBg.GetComponent<BoxCollider2D>().enabled = true;
      HUD_pauseMenuBg.color = new Color32(255, 255, 255, 255);
      // The two pause buttons point at each other in both directions.
      setUiKeyNavigation(HUD_pauseMenu_unpauseButton, true, true, HUD_pauseMenu_quitButton, HUD_pauseMenu_quitButton);
      setUiKeyNavigation(HUD_pauseMenu_quitButton, true, false, HUD_pauseMenu_unpauseButton, HUD_pauseMenu_unpauseButton);
    }
  }

  void toggleEndscreenWaitingForOpponentTofinish(bool enabled) {
    // Shows or hides the waiting-for-opponent overlay.
    if (enabled) {
      GUI_ngui_waitingForOpponentToFinish.SetActive(true);
    } else {
      GUI_ngui_waitingForOpponentToFinish.SetActive(false);
    }
  }

  public void onUnpauseButtonPress() {
    // State is restored only after the window slides up, so the game stays frozen during the
    // slide.
    TweenPosition.Begin(HUD_pauseMenuWindow, 0.2f, new Vector3(0, 1080, 0)).SetOnFinished(() => {
      paused = false;
      AudioListener.pause = paused;
      HUD_pauseMenuBg.GetComponent<BoxCollider2D>().enabled = false;
      HUD_pauseMenuBg.color = new Color32(255, 255, 255, 0);
      setUiKeyNavigation(HUD_pauseMenu_unpauseButton, false);
      setUiKeyNavigation(HUD_pauseMenu_quitButton, false);
      HUD_pauseMenuWindow.GetComponent<TweenPosition>().ClearOnFinished();
      HUD_pauseMenu.SetActive(false);
    });
  }


  public void onShadowButtonPressed() {
    // Applies the current shadow setting in the profile to the light.
    setMainLightShadow();
  }

  public void onPauseMenuQuitButtonPressed () {
    // Window out, then fade in. Pause state is cleared, the tween component is destroyed, and the
    // vehicle restarts.
    TweenPosition.Begin(HUD_pauseMenuWindow, 0.2f, new Vector3(0, Screen.height, 0)).SetOnFinished(() => {
      TweenAlpha.Begin(loadingscreen.gameObject, Constants.GUIAnimTime, 1).SetOnFinished(() => {
	paused = false;
	HUD_pauseMenuBg.GetComponent<BoxCollider2D>().enabled = false;
	HUD_pauseMenuBg.color = new Color32(255, 255, 255, 0);
	setUiKeyNavigation(HUD_pauseMenu_unpauseButton, false);
	setUiKeyNavigation(HUD_pauseMenu_quitButton, false);
	Destroy(HUD_pauseMenuWindow.GetComponent<TweenPosition>());
	HUD_pauseMenu.SetActive(false);
	canMenuMusicStart = true;
	pc.restartGame();
      });
    });
  }
    
  public void Message(string msg, Color color) {
    // Animated message via ingameMessage, in the given colour.
    ingameMessage.StartMessage(msg, color);    
  }

  public void Message2(string msg, Color color, float ypos, float animtime, int fs) {
    // Message with explicit y position, animation time and font size.
    ingameMessage.createMessage(msg, color, ypos, animtime, fs);
  }

  /* multiplayer */
  public void OnOpponentReady() {
    Debug.Log("notify opponent ready");
    // Marks the opponent as ready for multiplayer code that reads isOpponentReady.
    isOpponentReady = true;
  }

  /// <summary>
  /// Records the opponent's latest score and whether they finished; Update uses both.
  /// </summary>
  public void OnOpponentStateChanged(int score, int time, bool finished) {
    Debug.Log("notify OnOpponentStateChanged " + score + " " + finished);
    opponentscore = score;
    opponentFinished = finished;
  }
  public void OnGameStart(int ready) {
    Debug.Log("notify onserverready " + ready);
    // Only a value of 0 starts the race: the timer takes the game time and the vehicle spawns.
    if (ready == 0) {
      isServerReady = true;
      timecounter = Nemesis.Data.GameTime;
      spawnMultiPlayer();
    }
  }

  public void OnGameOver() {
    string result = "You Lost";
    // isWon 1 means won, 2 means draw, and any other value means lost; isGameOver makes Update
    // show the end screen.
    switch (Nemesis.Data.GetPlayersData(0).isWon) {
      case 1:
      result = "You Won!";
      break;
      case 2:
      result = "Draw";
      break;
    }
    isGameOver = true;
    gameResult = result;
  }

  public void OnGameOver(List<int> userids, List<int> userScores, List<int> userWons) {
    Debug.Log("notify OnGameOver");
    string result = "You Lost";
    // The local user wins if its entry has a positive won value. userScores and userWons are read
    // at userids' indexes, so they need at least as many entries.
    for (int i = 0; i < userids.Count; i++) {
      Debug.Log("userid: " + userids[i] + " userscores: " + userScores[i] + " userwons: " + userWons[i]);
      if (userids[i] == Nemesis.Data.UserID && userWons[i] > 0) {
	result = "You Won!";
	break;
      }
    }
    isGameOver = true;
    gameResult = result;
  }
  

  public void OnSeedArrived(int seed) {
    // The int is cast to a byte, so it wraps; for example, 300 becomes 44.
    OnSeedArrived(new byte[1] {(byte)seed});
  }

  public void OnSeedArrived(byte[] seed) {
    // Only the first byte is used, and an empty array throws here.
    Debug.Log("notify OnSeedArrived: " + seed[0]);
    Nemesis.Data.RandomSeed = seed[0];
    // The seed is applied to UnityEngine.Random before generateRealRandoms and clientLoaded run.
    UnityEngine.Random.seed = Nemesis.Data.RandomSeed;
    Nemesis.Data.IsRandomSeedArrived = true;
    TimeBasedRandomGenerator.generateRealRandoms();
    Nemesis.clientLoaded();
  }

  public void OnGameModeChanged() {
    Debug.Log("notify OnGameModeChanged");
    // The NONE mode leaves isMultiPlayer as it was.
    switch (Nemesis.Data.GameMode) {
      case Nemesis.Data.NemesisGameMode.SINGLEPLAYER:
      case Nemesis.Data.NemesisGameMode.PRACTICE:
      isMultiPlayer = false;
      break;
      case Nemesis.Data.NemesisGameMode.MULTIPLAYER:
      isMultiPlayer = true;
      break;
    }
  }
  public void OnPlayerReadyPressed() {
    Debug.Log("notify OnPlayerReadyPressed");
    // Marks the local player as ready.
    isReady = true;
  }

  public void OnGameJoined(int player1id, string player1name, int player2id, string player2name) {
    // Asks Nemesis for a seed; OnSeedArrived continues from there.
    Nemesis.getSeed(1, 255);
  } 

  /// <summary>
  /// Handle of the running checkpoint table build, or null before any has started.
  /// </summary>
  Coroutine chkpointGenerate = null;

  void resetCheckpointSelector() {
    // Stops a table build still in progress before the grid children are removed.
    if(chkpointGenerate != null){
        StopCoroutine(chkpointGenerate);
    }
    GUI_ngui_checkpointSelectorWindow.GetComponent<GameFlowController>().removeGridChildren();
  }

  public void OnCheckPointButtonPressed(int chkpoint) {
    resetCheckpointSelector();
    // Buttons are numbered from 1, and the profile stores the checkpoint from 0; for example,
    // button 3 stores 2.
    ProfileManager.ActualPlayerCheckpoint = chkpoint - 1;
    spawnSinglePlayer();
  }

  public void OnCheckPointSelectorBackPressed() {
    // Slides the selector up, then brings the difficulty menu back and clears the selector.
    TweenPosition.Begin(GUI_ngui_checkpointSelectorWindow, Constants.GUIAnimTime, new Vector3(0, 1080, 0)).SetOnFinished(() => {
      TweenPosition.Begin(GUI_ngui_difficulty_menu, Constants.GUIAnimTime, Vector3.zero);
      GUI_ngui_checkpointSelectorWindow.SetActive(false);
      GUI_ngui_checkpointSelectorWindow.GetComponent<TweenPosition>().ClearOnFinished();
      resetCheckpointSelector();
    });
    
    // Difficulty navigation is rebuilt at once while the slide runs, with the same skip-locked
    // rules as onPlaySelectAnimFinished.
    setUiKeyNavigation(GUI_ngui_easyButton, true, true, GUI_ngui_backButton, GUI_ngui_normalButton.GetComponent<UIButton>().isEnabled ? GUI_ngui_normalButton : GUI_ngui_backButton);
    setUiKeyNavigation(GUI_ngui_normalButton, true, false, GUI_ngui_easyButton, GUI_ngui_hardButton.GetComponent<UIButton>().isEnabled ? GUI_ngui_hardButton : GUI_ngui_backButton);
    setUiKeyNavigation(GUI_ngui_hardButton, true, false, GUI_ngui_normalButton, GUI_ngui_backButton);
    setUiKeyNavigation(GUI_ngui_backButton, true, false, GUI_ngui_hardButton.GetComponent<UIButton>().isEnabled ? GUI_ngui_hardButton : GUI_ngui_easyButton, GUI_ngui_easyButton);
  }


  public void placeJoystick(Vector3 pos, Vector3 touchpos) {

    
    // A held drag with the background nearly hidden fades it in over 0.5 s; pos equal to touchpos
    // while visible fades it out over 2 s.
    if (pos != touchpos && HUD_Joystick_Bg.GetComponent<TweenAlpha>().value < 0.1f) {
      HUD_Joystick_Bg.GetComponent<TweenAlpha>().duration = 0.5f;
      HUD_Joystick_Bg.GetComponent<TweenAlpha>().PlayForward();
    }
    if (pos == touchpos && HUD_Joystick_Bg.GetComponent<TweenAlpha>().value > 0.1f) {
      HUD_Joystick_Bg.GetComponent<TweenAlpha>().duration = 2;
      HUD_Joystick_Bg.GetComponent<TweenAlpha>().PlayReverse();
    }

    // Converts screen pixels to a centred 1920x1080 space; for example, on 960x540, (480, 270)
    // maps to (0, 0) and (960, 540) maps to (960, 540).
    Vector2 scale = new Vector2(1920f / Screen.width, 1080f / Screen.height);

    pos = new Vector3((pos.x - Screen.width / 2f) * scale.x, (pos.y - Screen.height / 2f) * scale.y, 0);
    touchpos = new Vector3((touchpos.x - Screen.width / 2f) * scale.x, (touchpos.y - Screen.height / 2f) * scale.y, 0);

    // The background eases toward the touch point rather than jumping there.
    HUD_Joystick_Bg.transform.localPosition = Vector3.Lerp(HUD_Joystick_Bg.transform.localPosition, touchpos, Time.deltaTime * 10f);
    float dx = pos.x - touchpos.x;
    float dy = pos.y - touchpos.y;
    // Atan covers only -90 to 90 degrees, so ±90 chooses the half-plane; for example, dx 10 and dy
    // 10 gives 45 + 90 = 135. A vertical drag (dx 0) keeps the last rotation.
    if (dx != 0) {
      float rot = (Mathf.Atan(dy / dx)) * Mathf.Rad2Deg;
      HUD_Joystick_Arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rot + (dx < 0 ? -90f : 90)));  
    }
    // Arrow colour runs from green at rest to red at maxSpeed; half speed gives a roughly even
    // mix.
    float maxmag = pc.maxSpeed;
    float magnitude = pc.Speed;
    HUD_Joystick_Arrow.GetComponent<UISprite>().color = Color32.Lerp(new Color32(0, 255, 0, 255), new Color32(255, 0, 0, 255), magnitude / maxmag);

  }

  public void updateCoinLabel() {
    // Updating CoinsString too makes Update's comparison match until Coins changes again.
    ProfileManager.CoinsString = ProfileManager.Coins.ToString();
    coinLabel.text = ProfileManager.CoinsString;
  }

  public void OnReconnectFailed() {
    // Ends the multiplayer game with a lost-connection result.
    gameResult = "Connection lost";
    setEndscreen();
  }

  public void OnMessageArrived(string message) {
    // Only logs the message.
    Debug.Log("message sent: " + message);
  }

  public static void setUiKeyNavigation(GameObject button, bool enabled, bool startSelected = false, GameObject up = null, GameObject down = null) {
    // Does nothing unless Constants.FUNBOX is set.
    if (!Constants.FUNBOX) {
      return;
    }
    // Adds the navigation component on first use; the button must also carry a UIButton or the
    // check below throws.
    UIKeyNavigation nav = button.GetComponent<UIKeyNavigation>();
    if (nav == null) {
      nav = button.AddComponent<UIKeyNavigation>();
    }
    // Inactive or disabled buttons are left exactly as they were.
    if (button.activeSelf && button.GetComponent<UIButton>().isEnabled) {
      // Only an enabled button can start selected, and that button becomes the default that Update
      // restores.
      nav.startsSelected = enabled ? startSelected : false;
      if (nav.startsSelected) {
	defaultSelectedMenuitem = button;
      }
      nav.enabled = enabled;
      // A null up or down link keeps the existing link rather than clearing it.
      if (up != null) {
	nav.onUp = up;
      }
      if (down != null) {
	nav.onDown = down;
      }
    }
  }
} 
