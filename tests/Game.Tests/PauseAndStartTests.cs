/*
 * Tests the game scene's screens on race level 2: pausing with its sound switches and the continue
 * countdown, the home confirmation, the versus start's black fade, goal display and countdown, and
 * buying the tried weapon from the HUD. The constructor saves the ports, volumes, current level,
 * weapon, item counts and Loader's private scene fields, and sets the current level to 2. It then
 * builds the scene objects and an inactive UI root whose view prefabs are filled in before the
 * root wakes, opens GameView and steps one frame. Dispose destroys the root, the game object,
 * LevelMgr and the PauseManager object, resets the time scale and writes every saved value back.
 * StepSeconds turns seconds into EngineHost frames for the countdowns.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static Widgets;

// The game scene's screens: the UI root (UIManager with the in-game screen prefabs, the yes/no dialog, PortUI) and the
// scene objects the screens reach through PortMgr (PortGame, PortSound, LevelMgr, VersusMgr), on the race level 2.
public class PauseAndStartTests : System.IDisposable
{
    /// <summary>
    /// Current level for every test. The versus test's goal check depends on level 2 being a race
    /// whose goal is finishing within rank 3.
    /// </summary>
    const int RaceLevel = 2;

    readonly GameObject root;
    readonly GameObject game;
    readonly LevelMgr levelMgr;
    IPortGame oldPortGame;
    IPortSound oldPortSound;
    IPortUI oldPortUI;
    /// <summary>
    /// Instance field initializers run before the constructor body, so this value and the two
    /// Loader snapshots are read before StartedGame.Ensure is called.
    /// </summary>
    readonly int oldLevel = GameDataManager.getVali(G_DataType.currLvId);
    readonly float oldFx, oldMusic;
    readonly int oldWeapon, oldTried, oldCoins;
    readonly object oldLoaderLevel = LoaderField("level").GetValue(null);
    readonly object oldLoaderLastLevel = LoaderField("lastLevel").GetValue(null);

    public PauseAndStartTests()
    {
        StartedGame.Ensure();
        oldPortGame = PortMgr.portGame;
        oldPortSound = PortMgr.portSound;
        oldPortUI = PortMgr.portUI;
        oldFx = SoundManager.Instance.FxVolume;
        oldMusic = SoundManager.Instance.MusicVolume;
        oldWeapon = GameDataManager.getVali(G_DataType.R_Weapon);
        // The weapon item the purchase test sets to 0 owned and then buys.
        oldTried = DataItemCenter.GetItemCount(1109);
        oldCoins = DataItemCenter.GetItemCount(DataItemID.coin);
        // Set to the race level before LevelMgr, VersusMgr and the views are created below.
        GameDataManager.setVal(G_DataType.currLvId, RaceLevel);

        levelMgr = new GameObject("LevelMgr").AddComponent<LevelMgr>();
        game = new GameObject("Game");
        game.AddComponent<VersusMgr>();
        game.AddComponent<PortGame>();
        game.AddComponent<PortSound>();

        root = new GameObject("UI Root");
        // Inactive until all fields are set, so UIManager and the views wake with viewList filled
        // in.
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        manager.viewList = new[] { GameViewPrefab(), PauseViewPrefab(), PauseResetViewPrefab(), VersusStartViewPrefab(), SecondSurePanelPrefab() };
        root.AddComponent<SecondSure>();
        root.AddComponent<PortUI>();
        root.SetActive(true);
        // GameView opens first, and one step lets it start before any test reads
        // GameView.instance.
        UIManager.OpenView(GameView.GameViewName);
        EngineHost.Step();
    }

    public void Dispose()
    {
        Object.DestroyImmediate(root);
        Object.DestroyImmediate(game);
        Object.DestroyImmediate(levelMgr.gameObject);
        Object.DestroyImmediate(PauseManager.Instance.gameObject);  // leaving the game unpauses it
        // Pausing sets the time scale to 0, and a test can end with the game still paused, so it
        // is set back to 1.
        Time.timeScale = 1f;
        SoundManager.Instance.FxVolume = oldFx;
        SoundManager.Instance.MusicVolume = oldMusic;
        GameDataManager.setVal(G_DataType.currLvId, oldLevel);
        GameDataManager.setVal(G_DataType.R_Weapon, oldWeapon);
        DataItemCenter.SetItemCount(1109, oldTried);
        DataItemCenter.SetItemCount(DataItemID.coin, oldCoins);
        PortMgr.portGame = oldPortGame;
        PortMgr.portSound = oldPortSound;
        PortMgr.portUI = oldPortUI;
        LoaderField("level").SetValue(null, oldLoaderLevel);
        LoaderField("lastLevel").SetValue(null, oldLoaderLastLevel);
    }

    // Loader keeps the scene it went to in private statics; they are put back for the tests that read Loader.GetLevel()
    static FieldInfo LoaderField(string name)
    {
        // Returns null when Loader has no private static of that name, which makes the GetValue or
        // SetValue call throw.
        return typeof(Loader).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    }

    static GameObject ChildObject(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before SetActive, so a child made inactive sits inactive inside the
        // prefab.
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    // the 3-2-1 number: a sprite with a fade and a zoom that the countdown replays
    static void TimeNumber(GameObject prefab, out GameObject timeObj, out UISprite timeSpr, out TweenAlpha alpha, out TweenScale scale)
    {
        // The number starts hidden on sprite "n_3". Both tweens start disabled, and the alpha
        // fades in from 0 when the countdown plays them.
        timeObj = ChildObject(prefab, "time", false);
        timeSpr = Sprite(timeObj, "num", "n_3");
        alpha = timeSpr.gameObject.AddComponent<TweenAlpha>();
        alpha.from = 0f;
        alpha.enabled = false;
        scale = timeSpr.gameObject.AddComponent<TweenScale>();
        scale.enabled = false;
    }

    static GameObject GameViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("GameView");
        prefab.AddComponent<UIPanel>();
        // The HUD's fade-in from 0 over 0.3 s starts disabled; the versus test checks that it
        // stays off through the countdown and reaches 1 after the race starts.
        TweenAlpha show = prefab.AddComponent<TweenAlpha>();
        show.from = 0f;
        show.duration = 0.3f;
        show.enabled = false;
        GameView view = prefab.AddComponent<GameView>();
        view.speedSprArr = new[] { Sprite(prefab, "speed", "speed0") };
        view.timeSprArr = new[] { Sprite(prefab, "time", "time0") };
        view.roundCurr = Sprite(prefab, "roundCurr", "round1");
        view.roundTotal = Sprite(prefab, "roundTotal", "round1");
        view.speedSpr = Sprite(prefab, "speedBar", "bar");
        view.m_role = Sprite(prefab, "role", "hero0");
        view.skill_hero = Child<UITexture>(prefab, "skillHero");
        view.skill_skillIcon = Sprite(prefab, "skillIcon", "");
        view.attackWeaponIcon = Sprite(prefab, "weaponIcon", "");
        view.speedupItemLab = Child<UILabel>(prefab, "speedupCount");
        view.speedupItemObj = ChildObject(prefab, "speedup");
        // An empty speedup list.
        view.speedupActiveList = new GameViewSpeedupActiveVO[0];
        view.m_road = ChildObject(prefab, "road");
        view.rank = ChildObject(prefab, "rank");
        view.m_rankName = ChildObject(prefab, "rankName");
        view.m_time = ChildObject(prefab, "timeGroup");
        view.m_timeglass = ChildObject(prefab, "timeglass");
        view.m_starsProgress = ChildObject(prefab, "starsProgress");
        view.pauseButton = Child<BoxCollider>(prefab, "pause");
        view.speedUpItemCollider = Child<BoxCollider>(prefab, "speedupButton");
        view.attackUpItemCollider = Child<BoxCollider>(prefab, "attackButton");
        view.buyTryCollider = Child<BoxCollider>(prefab, "buyTry");
        view.buyOneKeyCollider = Child<BoxCollider>(prefab, "oneKey");
        view.tryPanelObj = ChildObject(prefab, "tryPanel", false);
        view.repeatSprintList = new[] { "banana", "apple", "peach", "shit", "coffin", "purify", "bomb", "hungry", "card" };
        view.weaponUpgradeButton = ChildObject(prefab, "weaponUpgrade", false);
        view.weaponUpgradeSpriteLable = Sprite(view.weaponUpgradeButton, "label");
        view.oneKeyUpgradeLable = Child<UILabel>(view.weaponUpgradeButton, "price");
        view.vLableObj = ChildObject(prefab, "v", false);
        view.vNameLable = Child<UILabel>(view.vLableObj, "vName");
        view.nameLableTWP = view.vNameLable.gameObject.AddComponent<TweenPosition>();
        view.nameLableTWP.enabled = false;
        // A string.Format pattern whose {0} is filled with the player's value.
        view.VTxt = "玩家{0}";
        return prefab;
    }

    static GameObject PauseViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("PauseView");
        prefab.AddComponent<UIPanel>();
        PauseView view = prefab.AddComponent<PauseView>();
        view.onContinueOBJ = ChildObject(prefab, "continue");
        view.buttonOnRoadRotationObj = ChildObject(prefab, "autoRotation");
        // The auto-rotation check mark sprite under its button.
        view.buttonOnRoadRotationClickSprite = Sprite(view.buttonOnRoadRotationObj, "check", "gou");
        return prefab;
    }

    static GameObject PauseResetViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("PauseResetView");
        prefab.AddComponent<UIPanel>();
        PauseResetView view = prefab.AddComponent<PauseResetView>();
        TimeNumber(prefab, out view.timeObj, out view.timeSpr, out view.timeTweenAlpha, out view.timeTweenScale);
        return prefab;
    }

    static GameObject VersusStartViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("VersusStartView");
        prefab.AddComponent<UIPanel>();
        VersusStartView view = prefab.AddComponent<VersusStartView>();
        TimeNumber(prefab, out view.timeObj, out view.timeSpr, out view.timeTweenAlpha, out view.timeTweenScale);
        // The black cover starts hidden and fully clear (sprite alpha 0), with a fade tween from 0
        // that VersusStartViewBlackStart drives.
        view.blackObj = ChildObject(prefab, "black", false);
        view.blackObj.AddComponent<UISprite>().alpha = 0f;
        TweenAlpha black = view.blackObj.AddComponent<TweenAlpha>();
        black.from = 0f;
        black.enabled = false;
        // the goals: race rank, energy distance, energy stars, fruit, collect; each a digits row
        view.m_conditionsList = new System.Collections.Generic.List<GameObject>();
        // Five goal rows, all hidden at first. Index 0 is the race rank and index 3 the fruit
        // goal, and each row's UINum has a digit sprite that starts as "goal0".
        for (int i = 0; i < 5; i++)
        {
            GameObject condition = ChildObject(prefab, "condition" + i, false);
            GameObject digits = ChildObject(condition, "num");
            digits.AddComponent<UINum>();
            Sprite(digits, "n", "goal0");
            view.m_conditionsList.Add(condition);
        }
        // The fruit goal's icon, placed under row 3.
        view.m_fruit = Sprite(view.m_conditionsList[3], "fruit", "");
        return prefab;
    }

    static GameObject SecondSurePanelPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("SecondSurePanel");
        prefab.AddComponent<UIPanel>();
        // The dialog's three sure/cancel (or close) button pairs; the home test uses OnOKButton
        // and OnCancelButton.
        SecondSurePanel panel = prefab.AddComponent<SecondSurePanel>();
        panel.titleLab = Child<UILabel>(prefab, "title");
        panel.informationLab = Child<UILabel>(prefab, "info");
        panel.sure1Button = ChildObject(prefab, "sure1");
        panel.cancel1Button = ChildObject(prefab, "cancel1");
        panel.sure2Button = ChildObject(prefab, "sure2");
        panel.close2Button = ChildObject(prefab, "close2");
        panel.sure3Button = ChildObject(prefab, "sure3");
        panel.cancel3Button = ChildObject(prefab, "cancel3");
        return prefab;
    }

    // frames of real time (the countdowns run on real time, the game may be paused meanwhile)
    static void StepSeconds(float seconds) { EngineHost.Step(Mathf.RoundToInt(seconds / Time.frameStep)); }

    [Fact]
    public void PauseStopsTheGameContinueCountsDownAndResumesHomeAsksThenGoesToTheMenu()
    {
        GameView gameView = GameView.instance;
        // The pause button is live while the game runs.
        Assert.True(gameView.pauseButton.enabled);

        gameView.OnClickPause();
        // One step so PauseView opens.
        EngineHost.Step();
        Assert.True(PauseManager.Pause);
        Assert.Equal(0f, Time.timeScale);
        PauseView pause = UIManager.FindOpenView("PauseView").GetComponent<PauseView>();
        // While paused, the HUD's pause and speedup colliders are switched off.
        Assert.False(gameView.pauseButton.enabled);
        Assert.False(gameView.speedUpItemCollider.enabled);

        // the sound switches act on the game's volumes
        pause.OnClickSoundOpen();
        // OnClickSoundOpen sets effects and music to 0, and OnClickSoundClose sets both back to 1.
        Assert.Equal(0f, SoundManager.Instance.FxVolume);
        Assert.Equal(0f, PortMgr.portSound.GetMusicVolume());
        pause.OnClickSoundClose();
        Assert.Equal(1f, SoundManager.Instance.FxVolume);
        Assert.Equal(1f, PortMgr.portSound.GetMusicVolume());

        // continue: 3, 2, 1 on real time while the game stays still, then the game runs and the button comes back
        pause.OnClickContinue();
        // Continue swaps PauseView for PauseResetView, which starts on "n_3" with the number
        // shown.
        PauseResetView reset = UIManager.FindOpenView("PauseResetView").GetComponent<PauseResetView>();
        Assert.Null(UIManager.FindOpenView("PauseView"));
        Assert.Equal("n_3", reset.timeSpr.spriteName);
        Assert.True(reset.timeObj.activeSelf);
        // Worked timeline: after 1.3 s the number is "n_2", after 1.2 s more "n_1" with the game
        // still paused, and after another 1.2 s the game runs at time scale 1.
        StepSeconds(1.3f);
        Assert.Equal("n_2", reset.timeSpr.spriteName);
        StepSeconds(1.2f);
        Assert.Equal("n_1", reset.timeSpr.spriteName);
        Assert.True(PauseManager.Pause);
        StepSeconds(1.2f);
        Assert.False(PauseManager.Pause);
        Assert.Equal(1f, Time.timeScale);
        // The pause button stays off until PauseResetView closes, 1.2 s later.
        Assert.False(gameView.pauseButton.enabled);
        StepSeconds(1.2f);
        Assert.Null(UIManager.FindOpenView("PauseResetView"));
        Assert.True(gameView.pauseButton.enabled);

        // home: the yes/no dialog; "no" gives the pause screen back, "yes" leaves for the menu
        gameView.OnClickPause();
        // One step so the pause view opens again.
        EngineHost.Step();
        Assert.True(PauseManager.Pause);
        pause = UIManager.FindOpenView("PauseView").GetComponent<PauseView>();
        pause.OnClickHome();
        // One step so the dialog opens; it hides the pause view, and the dialog's info label holds
        // the question.
        EngineHost.Step();
        SecondSurePanel sure = UIManager.FindOpenView("SecondSurePanel").GetComponent<SecondSurePanel>();
        Assert.Equal("是否确定返回主菜单？", sure.informationLab.text);
        Assert.False(pause.gameObject.activeSelf);
        // Cancel shows the pause view again and leaves the game paused.
        sure.OnCancelButton();
        Assert.True(pause.gameObject.activeSelf);
        Assert.True(PauseManager.Pause);

        pause.OnClickHome();
        EngineHost.Step();
        // OK unpauses, restores time scale 1, closes GameView and PauseView and points Loader at
        // the menu scene, which is reached through the loading scene (RunUntil limits 10, then
        // 500).
        UIManager.FindOpenView("SecondSurePanel").GetComponent<SecondSurePanel>().OnOKButton();
        Assert.False(PauseManager.Pause);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(UIManager.FindOpenView("GameView"));
        Assert.Null(UIManager.FindOpenView("PauseView"));
        Assert.Equal(Loader.menuScene, Loader.GetLevel());
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.loadingScene, 10));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500));
    }

    [Fact]
    public void VersusStartFadesShowsTheGoalCountsDownAndStartsTheRace()
    {
        GameView gameView = GameView.instance;
        TweenAlpha gameViewShow = gameView.GetComponent<TweenAlpha>();
        // VersusMgr is still in its start state before the start view runs.
        Assert.Equal(VersusState.start, VersusMgr.instance.GetState());

        // the start movie's black fade in and out
        PortMgr.portUI.OpenView("VersusStartView", "GameView");
        // A fade to black over 0.5 s; 0.52 s of frames leave a margin, and the alpha is compared
        // to 3 decimal places.
        PortMgr.portUI.VersusStartViewBlackStart(true, 0.5f);
        VersusStartView view = VersusStartView.instance;
        UISprite black = view.blackObj.GetComponent<UISprite>();
        Assert.True(view.blackObj.activeSelf);
        StepSeconds(0.52f);
        Assert.Equal(1f, black.alpha, 3);
        PortMgr.portUI.VersusStartViewBlackStart(false, 0.5f);
        StepSeconds(0.52f);
        Assert.Equal(0f, black.alpha, 3);
        // Reopened, then a zero-length fade out hides the cover at once.
        PortMgr.portUI.OpenView("VersusStartView", "GameView");
        PortMgr.portUI.VersusStartViewBlackStart(false, 0f);
        Assert.False(view.blackObj.activeSelf);

        // the level's goal (level 2 is a race: finish within rank 3) for 3 s, then 3, 2, 1
        PortMgr.portUI.VersusStartViewTimeStart();
        // Row 0, the race rank, shows "goal3" for level 2, while row 1 stays hidden.
        UINum goal = view.m_conditionsList[0].GetComponentInChildren<UINum>();
        Assert.True(view.m_conditionsList[0].activeSelf);
        Assert.Equal("goal3", goal.GetComponentInChildren<UISprite>().spriteName);
        Assert.False(view.m_conditionsList[1].activeSelf);
        // 3.1 s outlasts the 3 s goal display; the countdown then uses the same 1.2 s steps as the
        // pause countdown.
        StepSeconds(3.1f);
        Assert.False(view.m_conditionsList[0].activeSelf);
        Assert.True(view.timeObj.activeSelf);
        Assert.Equal("n_3", view.timeSpr.spriteName);
        StepSeconds(1.2f);
        Assert.Equal("n_2", view.timeSpr.spriteName);
        StepSeconds(1.2f);
        Assert.Equal("n_1", view.timeSpr.spriteName);
        Assert.Equal(VersusState.start, VersusMgr.instance.GetState());
        // Through the countdown the state stays at start and GameView's fade-in has not begun.
        Assert.False(gameViewShow.enabled);

        // go: the race state is set; this scene has no player, whose start boost VersusStartEnd gives next: that throws
        // out of the frame (Unity would log it and go on with the next frames)
        System.Exception noPlayer = Record.Exception(() => StepSeconds(1.2f));
        // The recorded exception comes from PortGame.VersusStartEnd, since there is no avatar, yet
        // the state has already moved to versus.
        Assert.IsType<System.NullReferenceException>(noPlayer);
        Assert.Contains("PortGame.VersusStartEnd", noPlayer.StackTrace);
        Assert.Null(CharHelper.GetAvatar());
        Assert.Equal(VersusState.versus, VersusMgr.instance.GetState());
        // 0.4 s outlasts GameView's 0.3 s fade-in, which leaves its value at 1.
        StepSeconds(0.4f);
        Assert.Equal(1f, gameViewShow.value, 3);

        // 0.9 s more closes the start view and turns the pause button back on.
        StepSeconds(0.9f);
        Assert.Null(UIManager.FindOpenView("VersusStartView"));
        Assert.True(gameView.pauseButton.enabled);
    }

    [Fact]
    public void BuyingTheTriedWeaponFromTheHudLeavesOneAndTheGameGoesOn()
    {
        // 1109 is set as the current weapon with none owned and exactly 1000 coins, so the
        // purchase leaves 1 owned and 0 coins.
        GameDataManager.setVal(G_DataType.R_Weapon, 1109);
        DataItemCenter.SetItemCount(1109, 0);
        DataItemCenter.SetItemCount(DataItemID.coin, 1000);
        GameView.instance.BuyTryWeapon();                                   // 1000 coins
        Assert.Equal(1, DataItemCenter.GetItemCount(1109));
        Assert.Equal(0, DataItemCenter.GetItemCount(DataItemID.coin));
        // The purchase does not pause the game, and the pause button stays on.
        Assert.False(PauseManager.Pause);
        Assert.True(GameView.instance.pauseButton.enabled);
        Assert.Equal("coffin", GameView.instance.attackWeaponIcon.spriteName);
        Assert.True(GameView.instance.weaponUpgradeButton.activeSelf);      // owned now: its one-key upgrade
    }
}
