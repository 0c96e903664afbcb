/*
 * Runs the menu scene's start-up paths in a scene built by hand and checks the results: the daily
 * gift on a new day, the main menu's buttons and settings, the camera movie to role choice, and
 * the lottery badge. The constructor saves every static, singleton, PlayerPrefs entry and item
 * count that the tests or the built scene overwrite, then builds the UI root and the 3D camera
 * with MainPlayerSelect. Dispose writes each saved value back, so every test starts from the same
 * started game. Boot stands in for a fresh launch by adding MenuViewInit with the start-up flag
 * set. The tests then drive the views through UIManager, PortMgr and camera messages, stepping
 * EngineHost so frames and tweens advance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Widgets;

// The menu scene as it holds its objects: the UI root (UIManager with the menu's screen prefabs, PortUI,
// BackBomUIInterface, the toast), the scene's PortGame, PortSound and LevelMgr, and the 3D menu's MainPlayerSelect
// whose camera plays the movie between the main menu and role choice (the clips' end events are sent as the engine
// would send them). The role choice screen itself is SelectView's tests': here its prefab is only its panel.
public class MenuTests : IDisposable
{
    /// <summary>
    /// Item ids whose counts the tests change; LevelsPassed is an enum value cast to int and used
    /// as an item id, so the passed-level count is read and restored through the same
    /// GetItemCount/SetItemCount pair as the currencies.
    /// </summary>
    const int Diamond = 1, Coin = 2, Stamina = 240, Vip = 803, LevelsPassed = (int)UIStrEnum.GamePlot1Flag;
    /// <summary>
    /// PlayerPrefs keys of the stored login date, in year, month, day order; SetDate, the snapshot
    /// into oldDate and the restore in Dispose all index them 0 to 2, and the daily test reads
    /// "dayOfDate" by name, so the order matters.
    /// </summary>
    static readonly string[] DateKeys = { "YyarOfDate", "monthOfDate", "dayOfDate" };

    /// <summary>
    /// Every GameObject made through Add, destroyed in Dispose; entries the game has already
    /// destroyed are skipped there by Unity's null test.
    /// </summary>
    readonly List<GameObject> scene = new List<GameObject>();
    /// <summary>
    /// Item id to its count at construction, filled for the five ids in the constructor's loop and
    /// written back entry by entry in Dispose.
    /// </summary>
    readonly Dictionary<int, int> counts = new Dictionary<int, int>();
    readonly int[] oldDate = new int[3];
    /// <summary>
    /// Each old field holds a value read before the scene is built, and Dispose assigns it back to
    /// the same place.
    /// </summary>
    readonly IPortGame oldPortGame;
    readonly IPortSound oldPortSound;
    readonly IPortUI oldPortUI;
    readonly UIManager oldUIManager;
    readonly BackBomUIInterface oldBackBom;
    readonly LevelMgr oldLevelMgr;
    readonly MenuView oldMenu;
    readonly MainPlayerSelect oldSelect;
    readonly UIInf oldUIInf;
    readonly Object oldRoad;
    /// <summary>
    /// Private statics reached by reflection: Loader's current and last scene, and the dispatcher's
    /// listener entry for mail count changes, which is null when that key was absent.
    /// </summary>
    readonly object oldLoaderLevel, oldLoaderLastLevel, oldMailListeners;
    readonly bool oldFromStartup, oldFirstMenu, oldTencentAD;
    /// <summary>
    /// Null records that the free-spin key did not exist, so Dispose deletes the key instead of
    /// writing a value back.
    /// </summary>
    readonly string oldFreeSpins;
    readonly int oldDay, oldGrade, oldLevel, oldPreLevel, oldVolume;
    readonly float oldFx, oldMusic;
    /// <summary>
    /// Boot adds MenuViewInit to root, and the tests send the clips' end messages to camera.
    /// </summary>
    readonly GameObject root, camera;
    readonly UIManager manager;

    public MenuTests()
    {
        // Runs before any value is read, so the snapshots hold the started game's values.
        StartedGame.Ensure();
        oldPortGame = PortMgr.portGame;
        oldPortSound = PortMgr.portSound;
        oldPortUI = PortMgr.portUI;
        oldUIManager = UIManager.instance;
        oldBackBom = BackBomUIInterface.instance;
        oldLevelMgr = LevelMgr.instance;
        oldMenu = MenuView.instance;
        oldSelect = MainPlayerSelect.instance;
        oldUIInf = AldeniaManager.instance.uiInf;
        // The real road resource, registered again under the same path in Dispose after it is
        // replaced below.
        oldRoad = Resources.Load("LevelRoad/LevelRoad1");
        oldLoaderLevel = Static(typeof(Loader), "level").GetValue(null);
        oldLoaderLastLevel = Static(typeof(Loader), "lastLevel").GetValue(null);
        oldMailListeners = MailListeners();
        oldFromStartup = UILocalData.menuViewFromStupup;
        oldFirstMenu = GameLocalData.firstMenuView;
        oldTencentAD = UILocalData.initTencentAD;
        oldDay = DailyLogin.dayOfMonth;
        // PlayerPrefs.GetInt gives 0 for a missing key, so a date that was never stored comes back
        // as 0 in Dispose.
        for (int i = 0; i < 3; i++) oldDate[i] = PlayerPrefs.GetInt(DateKeys[i]);
        oldGrade = GameDataManager.getVali(G_DataType.MAX_UNLOCKED_LEVEL_GRADE);
        oldLevel = GameDataManager.getVali(G_DataType.currLvId);
        oldPreLevel = UILocalData.preGuanQia;
        oldVolume = DataItemCenter.GetGameVolume();
        oldFx = SoundManager.Instance.FxVolume;
        oldMusic = SoundManager.Instance.MusicVolume;
        foreach (int id in new[] { Diamond, Coin, Stamina, Vip, LevelsPassed }) counts[id] = DataItemCenter.GetItemCount(id);
        // HasKey separates a missing key from a stored one, which the null in oldFreeSpins then
        // records.
        oldFreeSpins = PlayerPrefs.HasKey(LotteryView.vipLotteryCointkey) ? PlayerPrefs.GetString(LotteryView.vipLotteryCointkey, "") : null;

        // level 1's road as a plain object: the run itself is RunTests'
        EngineHost.AddResource("LevelRoad/LevelRoad1", EngineHost.NewPrefab("LevelRoad1"));
        GameObject game = Add("Game");
        game.AddComponent<PortGame>();
        game.AddComponent<PortSound>();
        Add("LevelMgr").AddComponent<LevelMgr>();

        root = Add("UI Root");
        // The root stays inactive while components are added and fields set; Unity runs Awake only
        // when the object becomes active, so UIManager wakes with viewList, alertObj and
        // alertPanel already filled in.
        root.SetActive(false);
        manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        // These are the five prefabs the tests open by name. AboutView and SelectView are bare
        // panels because the tests only check that they become the first view.
        manager.viewList = new[] { DailyViewPrefab(), MenuViewPrefab(), ScreenTests.HelpViewPrefab(), PanelPrefab("AboutView"), PanelPrefab("SelectView") };
        manager.alertObj = EngineHost.NewPrefab("Alert");
        // The alert's label is where the daily test reads the reward text, through alertPanel.
        manager.alertObj.AddComponent<UILabel>();
        manager.alertObj.AddComponent<AlertItem>();
        manager.alertPanel = Child<UIPanel>(root, "AlertPanel");
        root.AddComponent<PortUI>();
        root.AddComponent<BackBomUIInterface>();
        root.SetActive(true);

        // the menu's 3D side, as first reached after the start: the camera with its movie and the clips' end handler
        GameLocalData.firstMenuView = true;
        camera = Add("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>().enabled = false;
        camera.AddComponent<MovieEndCameraHandler>().moveCamera = camera.GetComponent<Camera>();
        GameObject select = Add("MainPlayerSelect");
        // Inactive for the same reason as the UI root: cameraMovie and cameraHandler must be set
        // before MainPlayerSelect's Awake.
        select.SetActive(false);
        MainPlayerSelect mainSelect = select.AddComponent<MainPlayerSelect>();
        mainSelect.cameraMovie = camera.GetComponent<Animator>();
        mainSelect.cameraHandler = camera.GetComponent<MovieEndCameraHandler>();
        select.SetActive(true);
        // One frame so the new components' Start methods run before any test begins.
        EngineHost.Step();
    }

    public void Dispose()
    {
        // A test that left for another scene, such as the start test loading the game scene, is
        // first brought back to the menu scene, with 500 as RunUntil's limit, before anything is
        // destroyed.
        if (Application.loadedLevelName != Loader.menuScene)
        {
            Loader.GotoMenu();
            EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500);
        }
        // A scene change may already have destroyed some of these objects, and Unity's bool
        // conversion is false for those, so they are skipped.
        foreach (GameObject go in scene) if (go) Object.DestroyImmediate(go);
        // The road the game instantiated is not in scene, so it is found by its instance name,
        // which carries Unity's "(Clone)" suffix.
        GameObject road = GameObject.Find("LevelRoad1(Clone)");
        if (road) Object.DestroyImmediate(road);
        EngineHost.AddResource("LevelRoad/LevelRoad1", oldRoad);
        PortMgr.portGame = oldPortGame;
        PortMgr.portSound = oldPortSound;
        PortMgr.portUI = oldPortUI;
        UIManager.instance = oldUIManager;
        BackBomUIInterface.instance = oldBackBom;
        LevelMgr.instance = oldLevelMgr;
        MenuView.instance = oldMenu;
        MainPlayerSelect.instance = oldSelect;
        AldeniaManager.instance.uiInf = oldUIInf;
        Static(typeof(Loader), "level").SetValue(null, oldLoaderLevel);
        Static(typeof(Loader), "lastLevel").SetValue(null, oldLoaderLastLevel);
        // The saved entry is assigned back under the same key, replacing whatever listeners
        // MenuView added during the test.
        Listeners()["OnMailCountChangeEvent"] = oldMailListeners;
        UILocalData.menuViewFromStupup = oldFromStartup;
        GameLocalData.firstMenuView = oldFirstMenu;
        UILocalData.initTencentAD = oldTencentAD;
        DailyLogin.dayOfMonth = oldDay;
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt(DateKeys[i], oldDate[i]);
        GameDataManager.setVal(G_DataType.MAX_UNLOCKED_LEVEL_GRADE, oldGrade);
        GameDataManager.setVal(G_DataType.currLvId, oldLevel);
        UILocalData.preGuanQia = oldPreLevel;
        DataItemCenter.SetGameVolume(oldVolume);
        SoundManager.Instance.FxVolume = oldFx;
        SoundManager.Instance.MusicVolume = oldMusic;
        // Restores each of the five counts taken in the constructor, including the ones set
        // directly by a test.
        foreach (KeyValuePair<int, int> count in counts) DataItemCenter.SetItemCount(count.Key, count.Value);
        if (oldFreeSpins == null) PlayerPrefs.DeleteKey(LotteryView.vipLotteryCointkey);
        else PlayerPrefs.SetString(LotteryView.vipLotteryCointkey, oldFreeSpins);
    }

    static FieldInfo Static(Type type, string name)
    {
        // GetField returns null when no private static of that name exists, and the GetValue or
        // SetValue call on that null then throws.
        return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    }

    // the views' mail listeners (MenuView adds one each time it opens and never takes it off)
    static System.Collections.IDictionary Listeners()
    {
        // The dispatcher's private static listeners table, cast to the non-generic IDictionary so
        // its key and value types need not be named here.
        return (System.Collections.IDictionary)Static(typeof(GameEventDispatcher), "listeners").GetValue(null);
    }

    static object MailListeners()
    {
        // Null when nothing is registered for mail count changes, which Dispose then writes back
        // as the entry's value.
        return Listeners().Contains("OnMailCountChangeEvent") ? Listeners()["OnMailCountChangeEvent"] : null;
    }

    GameObject Add(string name)
    {
        // A new GameObject joins the active scene at once; listing it in scene is what gets it
        // destroyed in Dispose.
        GameObject go = new GameObject(name);
        scene.Add(go);
        return go;
    }

    static GameObject PanelPrefab(string name)
    {
        // Only a UIPanel, enough for UIManager to open and close the view by its name.
        GameObject prefab = EngineHost.NewPrefab(name);
        prefab.AddComponent<UIPanel>();
        return prefab;
    }

    static GameObject DailyViewPrefab()
    {
        // Gift slot 0 holds the free row and slot 1 the VIP tier's row; the daily test expects
        // slot 1 to have no child at VIP 0.
        GameObject prefab = PanelPrefab("DailyView");
        // A 0.3 s scale tween, which is why the tests run 0.4 s before checking that DailyView has
        // closed.
        prefab.AddComponent<TweenScale>().duration = 0.3f;
        DailyLogin daily = prefab.AddComponent<DailyLogin>();
        daily.giftTrans = new[] { Obj(prefab, "gift0").transform, Obj(prefab, "gift1").transform };
        GameObject item = EngineHost.NewPrefab("DailyViewItem");
        // The gift item template starts inactive.
        item.SetActive(false);
        daily.giftItem = item.AddComponent<DailyViewItem>();
        daily.giftItem.giftSelf = item;
        daily.giftItem.giftSprite = Child<UISprite>(item, "icon");
        daily.giftItem.giftCountLable = Child<UILabel>(item, "count");
        daily.titleSprite = Child<UISprite>(prefab, "title");
        return prefab;
    }

    static GameObject MenuViewPrefab()
    {
        GameObject prefab = PanelPrefab(MenuView.MenuViewName);
        // A 0.3 s fade, which the start test's RunFor(0.4f) outlasts before checking that the menu
        // has closed.
        prefab.AddComponent<TweenAlpha>().duration = 0.3f;
        MenuView menu = prefab.AddComponent<MenuView>();
        menu.quickGame = true;
        menu.giftBtn = Obj(prefab, "gift");
        menu.settingButtonTw = Child<TweenRotation>(prefab, "setting");
        menu.showSettingPanel = Obj(prefab, "settingPanel", false);
        menu.showSettingPanel.AddComponent<TweenPosition>();
        menu.showSettingPanelTrans = Obj(prefab, "settingPanelPos").transform;
        menu.soundOpen = Obj(menu.showSettingPanel, "soundOpen");
        menu.soundClose = Obj(menu.showSettingPanel, "soundClose");
        menu.inputGravity = Obj(menu.showSettingPanel, "inputGravity");
        menu.inputScene = Obj(menu.showSettingPanel, "inputScene");
        menu.uid = Child<UILabel>(prefab, "uid");
        menu.numObj = Obj(prefab, "lotteryNum");
        menu.numLable = Child<UILabel>(menu.numObj, "num");
        menu.redPoint = Obj(prefab, "redPoint");
        menu.sdkMoreGame = Obj(prefab, "moreGame");
        menu.sdkService = Obj(prefab, "service", false);
        menu.sdkActivity = Obj(prefab, "activity", false);
        menu.sdkLoginTencent = Obj(prefab, "loginTencent");
        menu.sdkLogin360 = Obj(prefab, "login360");
        menu.sdkPhone = Obj(prefab, "phone");
        menu.sdkQB = Obj(prefab, "qb");
        menu.sdkQBBtn = menu.sdkQB.AddComponent<UIButton>();
        menu.sdkQBSpr = Child<UISprite>(menu.sdkQB, "icon");
        menu.sdkMailLogo = Obj(prefab, "mail", false);
        menu.sdkMailNum = Child<UILabel>(menu.sdkMailLogo, "num");
        return prefab;
    }

    static void SetDate(DateTime date)
    {
        // The tests pass yesterday's date, so the next Boot treats the day as new and opens
        // DailyView.
        PlayerPrefs.SetInt(DateKeys[0], date.Year);
        PlayerPrefs.SetInt(DateKeys[1], date.Month);
        PlayerPrefs.SetInt(DateKeys[2], date.Day);
    }

    // the game started again: the menu scene's MenuViewInit runs once after Startup
    void Boot()
    {
        // Closing the menu first means the checks after Boot see only what MenuViewInit opens.
        // Each call adds another MenuViewInit to root, and two steps give it time to wake, start
        // and open its view.
        UIManager.CloseView(MenuView.MenuViewName);
        UILocalData.menuViewFromStupup = true;
        root.AddComponent<MenuViewInit>();
        EngineHost.Step(2);
    }

    [Fact]
    public void ANewDayOpensTheDailyGiftOnceGivingTodaysRowAndTheVipTiersRowThenTheMenu()
    {
        // Today's row is picked by the day of the month. free is the first count in the V0 row
        // (every player) and vipCoins the first count in the V1 row (VIP tier 1).
        DataDailyGiftVO today = DataCenter.GetDailyGiftList(DateTime.Now.Day);
        int free = today.everyDayGetItemV0[0].count, vipCoins = today.everyDayGetItemV1[0].count;
        // VIP 0 means only the free row is shown, so slot 1 stays empty.
        DataItemCenter.SetItemCount(Vip, 0);
        int coins = DataItemCenter.GetItemCount(Coin), stamina = DataItemCenter.GetItemCount(Stamina);
        // Yesterday's date makes the coming Boot a new day.
        SetDate(DateTime.Now.AddDays(-1));

        Boot();
        // On a new day DailyView opens in place of the menu.
        Assert.Null(UIManager.FindOpenView(MenuView.MenuViewName));
        DailyLogin daily = UIManager.FindOpenView("DailyView").GetComponent<DailyLogin>();
        DailyViewItem gift = daily.giftTrans[0].GetComponentInChildren<DailyViewItem>();
        Assert.Equal("×" + free, gift.giftCountLable.text);
        Assert.Equal("item2", gift.giftSprite.spriteName);
        Assert.Equal(0, daily.giftTrans[1].childCount);

        // The second Receive adds nothing: coins grow by free only once.
        daily.Receive();
        daily.Receive();
        Assert.Equal(coins + free, DataItemCenter.GetItemCount(Coin));
        Assert.Equal("恭喜你获得每日礼包\n金币×" + free + "\n", manager.alertPanel.GetComponentInChildren<UILabel>().text);
        // Today's day is stored on receiving, and that is what sends the same-day Boot below
        // straight to the menu.
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("dayOfDate"));
        // 0.4 s outlasts DailyView's 0.3 s scale tween, after which the menu opens.
        EngineHost.RunFor(0.4f);
        Assert.Null(UIManager.FindOpenView("DailyView"));
        Assert.NotNull(UIManager.FindOpenView(MenuView.MenuViewName));
        Assert.Equal(-999, GameDataManager.getVali(G_DataType.MAX_UNLOCKED_LEVEL_GRADE));

        // started again the same day: straight to the menu
        Boot();
        Assert.Null(UIManager.FindOpenView("DailyView"));
        Assert.NotNull(UIManager.FindOpenView(MenuView.MenuViewName));

        // the next day with VIP tier 1: the free row and the tier's row (coins and stamina); the back key takes it too
        DataItemCenter.SetItemCount(Vip, 1);
        // Yesterday again, now with VIP 1, so both rows are paid.
        SetDate(DateTime.Now.AddDays(-1));
        Boot();
        // The back key receives the gift just as Receive does.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        // Coins add up as coins + free from the first day plus free + vipCoins from this day.
        Assert.Equal(coins + 2 * free + vipCoins, DataItemCenter.GetItemCount(Coin));
        // The tier-1 row also carries 5 stamina.
        Assert.Equal(stamina + 5, DataItemCenter.GetItemCount(Stamina));
        EngineHost.RunFor(0.4f);
        Assert.NotNull(UIManager.FindOpenView(MenuView.MenuViewName));
    }

    [Fact]
    public void TheMainMenuShowsTheSdkButtonsSwitchesSoundAndInputAndStartsToRoleChoiceOrAFirstPlayersFirstLevel()
    {
        Animator cameraMovie = camera.GetComponent<Animator>();
        // One passed level makes start go to role choice rather than into level 1.
        DataItemCenter.SetItemCount(LevelsPassed, 1);
        // Volume 1, so the first OnClickSound below turns sound off.
        DataItemCenter.SetGameVolume(1);
        // back from role choice: the camera pulls back and at the clip's end the menu opens
        PortMgr.portGame.BackMenu();
        // BackMenu starts the far clip at once; the menu waits for that clip's end.
        Assert.True(cameraMovie.GetCurrentAnimatorStateInfo(0).IsName("Movie_Camera_Far"));
        // Sent as the clip's animation event would be; two steps let the menu view open.
        camera.SendMessage("FarEnd");
        EngineHost.Step(2);
        MenuView menu = UIManager.FindOpenView(MenuView.MenuViewName).GetComponent<MenuView>();
        Assert.Equal("ID: " + SystemInfo.deviceUniqueIdentifier, menu.uid.text);
        // no carrier, no more-games page, no Tencent/360 channel, the server's phone and Q-coin switches off
        Assert.False(menu.sdkMoreGame.activeSelf);
        Assert.True(menu.sdkService.activeSelf);
        Assert.True(menu.sdkActivity.activeSelf);
        Assert.False(menu.sdkLoginTencent.activeSelf);
        Assert.False(menu.sdkLogin360.activeSelf);
        Assert.False(menu.sdkPhone.activeSelf);
        Assert.False(menu.sdkQB.activeSelf);

        // The settings panel opens showing the sound-on and scene-input buttons.
        menu.OnSettingClick();
        Assert.True(menu.showSettingPanel.activeSelf);
        Assert.True(menu.soundOpen.activeSelf);
        Assert.True(menu.inputScene.activeSelf);
        // Sound off sets music, effects and the stored volume to 0; the second click stores 1
        // again.
        menu.OnClickSound();
        Assert.True(menu.soundClose.activeSelf);
        Assert.Equal(0f, PortMgr.portSound.GetMusicVolume());
        Assert.Equal(0f, SoundManager.Instance.FxVolume);
        Assert.Equal(0, DataItemCenter.GetGameVolume());
        menu.OnClickSound();
        Assert.True(menu.soundOpen.activeSelf);
        Assert.Equal(1, DataItemCenter.GetGameVolume());
        // Switching input shows the gravity button and hides the scene one.
        menu.OnClickInput();
        Assert.True(menu.inputGravity.activeSelf);
        Assert.False(menu.inputScene.activeSelf);
        menu.OnClickHelp();
        Assert.Equal("HelpView", UIManager.GetFirstView().name);
        // Help and About are closed by name so that only the menu stays open before start.
        UIManager.CloseView("HelpView");
        menu.OnClickAbout();
        Assert.Equal("AboutView", UIManager.GetFirstView().name);
        UIManager.CloseView("AboutView");

        // start: the menu hides, the camera moves near and at the clip's end the role choice opens
        menu.OnStartClick();
        // 0.4 s outlasts the menu's 0.3 s fade.
        EngineHost.RunFor(0.4f);
        Assert.Null(UIManager.FindOpenView(MenuView.MenuViewName));
        Assert.True(cameraMovie.GetCurrentAnimatorStateInfo(0).IsName("Movie_Camera_Near"));
        // Role choice opens inside NearEnd itself, with no frame stepped.
        camera.SendMessage("NearEnd");
        Assert.Equal("SelectView", UIManager.GetFirstView().name);

        // a player who has passed no level goes from start straight into level 1
        DataItemCenter.SetItemCount(LevelsPassed, 0);
        // Back to the menu the same way as at the start of the test, now with zero levels passed.
        PortMgr.portGame.BackMenu();
        camera.SendMessage("FarEnd");
        EngineHost.Step(2);
        UIManager.FindOpenView(MenuView.MenuViewName).GetComponent<MenuView>().OnStartClick();
        // The click sets level 1 and the normal game type at once.
        Assert.Equal(1, GameDataManager.getVali(G_DataType.currLvId));
        Assert.Equal(LevelGameType.NORMAL, PortMgr.portGame.LevelGetLevelGameType());
        EngineHost.RunFor(0.4f);
        // After the fade, BackBomUIInterface holds level 1 and Loader's target is the game scene,
        // which then loads; Dispose brings the menu scene back.
        Assert.Equal(1, BackBomUIInterface.instance.LevelId);
        Assert.Equal(Loader.gameScene, Loader.GetLevel());
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.gameScene, 500));
    }

    [Fact]
    public void TheMenusLotteryBadgeCountsTheSpinsTheCoinsAndTheDiamondsPayForAndTodaysFreeVipSpins()
    {
        DataItemCenter.SetItemCount(Coin, 4000);                                // 2 spins at 2000
        DataItemCenter.SetItemCount(Diamond, 280);                              // 2 at 140
        PlayerPrefs.SetString(LotteryView.vipLotteryCointkey, "1");             // as the lottery saves today's free spins
        PortMgr.portGame.BackMenu();
        camera.SendMessage("FarEnd");
        EngineHost.Step(2);
        MenuView menu = UIManager.FindOpenView(MenuView.MenuViewName).GetComponent<MenuView>();
        Assert.True(menu.numObj.activeSelf);
        // 4000 / 2000 gives 2 spins, 280 / 140 gives 2, and the one saved free spin makes 5.
        Assert.Equal("5", menu.numLable.text);
    }
}
