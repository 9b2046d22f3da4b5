/*
 * Plays the main menu through TestScene's text commands (waits, clicks, key, axis and slider
 * input, show) and checks the labels, buttons, popups and focus it reports, along with the
 * ProfileManager values those actions change. xUnit creates a new instance for each test, so the
 * constructor gives every test its own freshly started scene. Tests that set profile values or
 * flags the menu reads at build time set them first and then call Restart. GAME_ONLINE is set only
 * inside a try block and cleared in finally, so the other tests run offline.
 */
using UnityEngine;
using Xunit;
using static TestScene;

// The menu jobs, played through the start's commands on the scene the program builds.
public class MenuTests
{
    public MenuTests()
    {
        TestScene.Start();
    }

    [Fact]
    public void MainMenuShowsBestScoreAndCoins()
    {
        ProfileManager.Score = 1234;
        // The profile values are set before Restart, so the rebuilt menu shows 1234 and 56 in its
        // Best and Coins labels.
        ProfileManager.Coins = 56;
        TestScene.Restart();

        string shown = Run("wait 1", "show");

        Assert.Contains("Best | 1234", shown);
        Assert.Contains("Coins | 56", shown);
        Assert.Contains("buttons: GUI_ngui_playButton GUI_ngui_optionsButton GUI_ngui_quitButton", shown);
    }

    [Fact]
    public void PlayOpensDifficultiesWithNormalAndHardLockedUntilUnlocked()
    {
        // The play button opens the difficulty list, where show marks each locked button with
        // "(locked)".
        string shown = Run("wait 1", "click GUI_ngui_playButton", "wait 1", "show");

        Assert.Contains("Easy | Normal | Hard | Back", shown);
        Assert.Contains("GUI_ngui_easyButton GUI_ngui_normalButton(locked) GUI_ngui_hardButton(locked)", shown);
        // With the difficulty list open, the play button can no longer be clicked, which the "no
        // button" reply confirms.
        Assert.Contains("no button GUI_ngui_playButton", Run("click GUI_ngui_playButton"));
        // Clicking the locked normal button leaves the chosen difficulty at 0 and opens no
        // checkpoint selector window.
        Run("click GUI_ngui_normalButton", "wait 1");
        Assert.Equal(0, ProfileManager.DifficultyLevel);
        Assert.Null(GameObject.Find("GUI_ngui_checkpointSelectorWindow"));

        // Finishing the easy course unlocks normal.
        ProfileManager.EnabledDifficultyLevel = 1;
        // Restart rebuilds the buttons against the new unlock level of 1, so normal opens while
        // hard stays locked.
        TestScene.Restart();
        shown = Run("wait 1", "click GUI_ngui_playButton", "wait 1", "show");

        Assert.Contains("GUI_ngui_easyButton GUI_ngui_normalButton GUI_ngui_hardButton(locked)", shown);
    }

    [Fact]
    public void DifficultyOpensCheckpointGridAndFirstCheckpointStartsRace()
    {
        Run("wait 1", "click GUI_ngui_playButton", "wait 1", "click GUI_ngui_easyButton", "wait 1");

        UIButton[] grid = GameObject.Find("checkpointGrid").GetComponentsInChildren<UIButton>();
        // The grid has one button for each checkpoint of the easy course, and levelsCount[0] gives
        // that count.
        Assert.Equal(ProfileManager.levelsCount[0], grid.Length);
        Assert.True(grid[0].isEnabled);
        // The others are locked, and their price is more than the coins the profile holds.
        Assert.False(grid[1].isEnabled);
        // Show lists the open checkpoint with its best score and the locked one with its price of
        // 100.
        Assert.Contains("1 | Best: 0 | 2 | Price: 100", Run("show"));

        // Clicking the first checkpoint starts the race: a PlayerController exists, the
        // game-started flag is set and the HUD reports health 100.
        Run("click GUI_ChpointButton 1", "wait 1");

        Assert.NotNull(Object.FindObjectOfType<PlayerController>());
        Assert.True(GUIController.isGamestarted);
        Assert.Contains("player: health 100", Run("show"));
    }

    [Fact]
    public void SettingsChangeAndKeepTheProfile()
    {
        Run("wait 1", "click GUI_ngui_optionsButton", "wait 1", "click GUI_ngui_settingsButton", "wait 1");
        Assert.Contains("Music | ON | Sound FX | ON | Shadows | GFX level | MEDIUM", Run("show"));
        // The two sliders set the music and sound volumes, and the menu music's volume follows at
        // once, as the second show proves.
        Run("slide GUI_ngui_settingsMusicVolumeSlider 0.4", "slide GUI_ngui_settingsSfxVolumeSlider 0.6");
        Assert.Contains("Music volume | 0.4 | Sound volume | 0.6", Run("show"));
        Assert.Contains("music: menuMusic volume 0.4", Run("show"));

        // Each click toggles one setting: music and sound go from ON to 0, and shadows turn on,
        // which also gives the main light hard shadows.
        Run("click GUI_ngui_settingsMusicButton", "click GUI_ngui_settingsSfxButton", "click GUI_ngui_settingsShadowButton");
        Assert.Equal(0, ProfileManager.PlayerMusic);
        Assert.Equal(0, ProfileManager.PlayerSound);
        Assert.True(ProfileManager.GFXShadow);
        Assert.Equal(LightShadows.Hard, Object.FindObjectOfType<GUIController>().mainLight.shadows);
        Assert.Contains("Music | Sound FX | Shadows | ON | GFX level", Run("show"));

        // The GFX level cycles through its names.
        Run("click GUI_ngui_settingsGfxlevelButton");
        Assert.Contains("GFX level | HIGH", Run("show"));
        Run("click GUI_ngui_settingsGfxlevelButton");
        Assert.Contains("GFX level | LOW", Run("show"));
        // After two clicks from MEDIUM through HIGH the level wraps round to LOW, which is stored
        // as 0.
        Assert.Equal(0, ProfileManager.GFXLevel);

        // Restart rebuilds the scene, and the asserts below check that every change survived it in
        // the profile and shows again in the reopened settings.
        TestScene.Restart();
        Run("wait 1");

        Assert.Equal(0, ProfileManager.PlayerMusic);
        Assert.Equal(0, ProfileManager.PlayerSound);
        Assert.Equal(0.4f, ProfileManager.PlayerMusicVolume);
        Assert.Equal(0.6f, ProfileManager.PlayerSoundVolume);
        Assert.Equal(0, ProfileManager.GFXLevel);
        Run("click GUI_ngui_optionsButton", "wait 1", "click GUI_ngui_settingsButton", "wait 1");
        Assert.Contains("Music | Sound FX | Shadows | ON | GFX level | LOW", Run("show"));
    }

    [Fact]
    public void StatisticsAndCreditsPopupsOpenAndClose()
    {
        // The count is set before the statistics popup opens, so its text includes "killed
        // enemies: 7".
        ProfileManager.killedEnemies = 7;
        Run("wait 1", "click GUI_ngui_optionsButton", "wait 1", "click GUI_ngui_settingsButton", "wait 1");

        Assert.Contains("popup: time spent in game:", Run("click GUI_ngui_settingsStatisticsButton", "wait 1", "show"));
        Assert.Contains("killed enemies: 7", Run("show"));
        // Each popup closes with its own OK button, after which show lists no popup.
        Run("click statisticsPopupWindow_okButton", "wait 1");
        Assert.DoesNotContain("popup:", Run("show"));

        Assert.Contains("popup: programming, graphics", Run("click GUI_ngui_settingsCreditsButton", "wait 1", "show"));
        Run("click generalPopupWindow_okButton", "wait 1");
        Assert.DoesNotContain("popup:", Run("show"));
    }

    [Fact]
    public void PauseStopsTheRaceResumeGoesOnQuitGoesBackToTheMenu()
    {
        // Race() gives the player's object, whose position is followed through pause, resume and
        // quit.
        Transform player = Race().transform;
        Run("axis Horizontal 1", "wait 1");

        Run("click HUD_pauseButton", "wait 1");
        // x is read once the pause has taken effect, so the next wait can show that the player
        // stays put while the time scale is 0.
        float x = player.position.x;
        Run("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(x, player.position.x);
        Assert.Contains("Paused | Resume | Quit", Run("show"));

        Run("click HUD_pauseMenu_unpauseButton", "wait 1");
        // Resuming brings the time scale back to 1, and the player's x then moves on from the
        // frozen value; the test expects it to end up lower.
        Assert.Equal(1, Time.timeScale);
        Assert.True(player.position.x < x);

        // Quitting from the pause menu ends the race: the started flag clears and no
        // PlayerController is left.
        Run("click HUD_pauseButton", "wait 1", "click HUD_pauseMenu_quitButton", "wait 2");
        Assert.False(GUIController.isGamestarted);
        Assert.Null(Object.FindObjectOfType<PlayerController>());
        // The menu reopens where the race was chosen.
        Assert.Contains("buttons: GUI_ngui_easyButton", Run("show"));
    }

    [Fact]
    public void QuitAsksThenQuits()
    {
        string shown = Run("wait 1", "click GUI_ngui_quitButton", "wait 1", "show");
        Assert.Contains("popup: Are you sure you want to quit?", shown);
        // Opening the popup alone does not quit.
        Assert.False(Engine.QuitRequested);
        // The popup's darkener covers the menu behind it.
        Assert.Contains("no button GUI_ngui_playButton", Run("click GUI_ngui_playButton"));

        // Only the popup's OK button sets Engine.QuitRequested.
        Run("click generalPopupWindow_okButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ShopPurchaseIsAnsweredUnpaid()
    {
        // Offline, the shop is not reached.
        Assert.Contains("popup: No internet connection...", Run("wait 1", "click GUI_ngui_optionsButton", "wait 1", "click GUI_ngui_shopButton", "wait 1", "show"));

        // With GAME_ONLINE set to "1" the shop button opens the shop instead of the no-connection
        // popup; finally clears it even if an assert fails.
        System.Environment.SetEnvironmentVariable("GAME_ONLINE", "1");
        try {
            Run("click generalPopupWindow_okButton", "wait 1", "click GUI_ngui_shopButton", "wait 2");
            // The shop opens as level 2, and OpenIAB's record is reset so that LastSku and
            // LastPaid describe only the purchase below.
            Assert.Equal(2, Application.loadedLevel);
            OnePF.OpenIAB.Reset();

            Run("click shopItem");

            // The purchase asks for the shop scene's SKU but comes back unpaid, so no coins are
            // added and the profile stays at 0.
            Assert.Equal(ShopScene.Sku, OnePF.OpenIAB.LastSku);
            Assert.False(OnePF.OpenIAB.LastPaid);
            Assert.Equal(0, ProfileManager.Coins);
        } finally {
            System.Environment.SetEnvironmentVariable("GAME_ONLINE", null);
        }
    }

    [Fact]
    public void OnTheControllerBuildTheAxesMoveTheFocusAndSubmitClicksIt()
    {
        // FUNBOX is set before Restart, so the menu is built for axis and Return input, with focus
        // starting on the play button.
        Constants.FUNBOX = true;
        TestScene.Restart();
        Run("wait 1");
        Assert.Equal("GUI_ngui_playButton", UICamera.selectedObject.name);

        // One step down moves the focus from play to options, and Return clicks it; the options
        // menu then opens with its settings button focused.
        Run("axis Vertical -1", "wait 0.1", "axis Vertical 0", "key Return down", "wait 0.1", "key Return up", "wait 1");

        Assert.Contains("labels: Best | 0 | Coins | 0 | Settings | Garage | Shop | Back", Run("show"));
        Assert.Equal("GUI_ngui_settingsButton", UICamera.selectedObject.name);

        // Down the settings list, the rows below its clip scroll into view, and back up, the top.
        Run("key Return down", "wait 0.1", "key Return up", "wait 1");
        // The list's own local y is its scroll offset, which the next steps move and read.
        Transform list = GameObject.Find("settingsList").transform;
        for (int i = 0; i < 4; i++)
            Run("axis Vertical -1", "wait 0.1", "axis Vertical 0", "wait 0.1");
        Run("wait 1");
        Assert.Equal("GUI_ngui_settingsStatisticsButton", UICamera.selectedObject.name);
        // The focused row's depth below the top (its parent's y, negated), less the list's scroll
        // offset, must fall inside the visible band, so the statistics row four steps down was
        // scrolled into view.
        float below = -UICamera.selectedObject.transform.parent.localPosition.y - list.localPosition.y;
        Assert.InRange(below, 0, 650 - 100);
        for (int i = 0; i < 4; i++)
            Run("axis Vertical 1", "wait 0.1", "axis Vertical 0", "wait 0.1");
        Run("wait 1");
        Assert.Equal("GUI_ngui_settingsMusicButton", UICamera.selectedObject.name);
        // Back at the first row, the list's offset returns to 0, checked to whole units.
        Assert.Equal(0, list.localPosition.y, 0);
    }
}
