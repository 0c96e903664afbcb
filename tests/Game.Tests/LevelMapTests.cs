/*
 * Drives the menu's level map, level details, stamina offer and cup screens through UIManager the
 * way a player would click them, and asserts both what each screen shows and what it changes in
 * saved item counts, preferences and level state. The constructor saves every global value the
 * tests or the screens touch, seeds a fixed progress, builds each screen's prefab in code and
 * steps the engine once. Dispose returns to the menu scene if a test left it, destroys what was
 * built and writes every saved value back. OpenMap and OpenLevel wait on the map's clickType and
 * on UIManager's open views, so each test only acts once the screen before it has settled.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Widgets;

// The menu scene's level side: the UI root (UIManager with the level map, level details, stamina offer and cup
// screens' prefabs, the toast) and the objects the screens reach through PortMgr (PortGame, PortSound, LevelMgr,
// LevelPropsDate, BackBomUIInterface). The player has passed levels 1-3 (item 1150), so the copper cup (levels 1-5)
// stands on the map at level 5; level 4 is the next one.
public class LevelMapTests : System.IDisposable
{
    /// <summary>
    /// Written to item 1150 in the constructor; with three levels passed, level 4 is the next
    /// level, and the layouts below expect passed1 to passed3 and then level4 and level5.
    /// </summary>
    const int Passed = 3;

    /// <summary>
    /// root carries UIManager, its alert panel and BackBomUIInterface; scene carries the port and
    /// props objects; Dispose destroys both.
    /// </summary>
    readonly GameObject root, scene;
    /// <summary>
    /// Made outside root and scene, so Dispose destroys its GameObject on its own.
    /// </summary>
    readonly LevelMgr levelMgr;
    /// <summary>
    /// Ports and singleton instances as they were before the test, put back in Dispose after the
    /// test's own objects have taken their place.
    /// </summary>
    readonly IPortGame oldPortGame;
    readonly IPortSound oldPortSound;
    readonly LevelMgr oldLevelMgr;
    readonly LevelPropsDate oldProps;
    readonly BackBomUIInterface oldBackBom;
    /// <summary>
    /// Item id to its count from before the test, for Dispose; filled here for a fixed set of ids
    /// and by SetCount for any other id a test writes.
    /// </summary>
    readonly Dictionary<int, int> counts = new Dictionary<int, int>();
    /// <summary>
    /// The listed encrypted preference keys with their values from before the test; the constructor
    /// zeroes each key and Dispose restores it.
    /// </summary>
    readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
    /// <summary>
    /// Current level, stamina item level and the UILocalData values the tests reset or the screens
    /// set.
    /// </summary>
    readonly int oldLevel, oldStaminaLevel, oldViewStarId, oldPreLevel, oldPreStars;
    readonly string oldStaminaTime;
    /// <summary>
    /// Private static fields of Loader, read and written by reflection so a test that loads the
    /// game scene leaves them as it found them.
    /// </summary>
    readonly object oldLoaderLevel, oldLoaderLastLevel;

    public LevelMapTests()
    {
        // Called before any game data is read, so every value saved below is read after it.
        StartedGame.Ensure();
        oldPortGame = PortMgr.portGame;
        oldPortSound = PortMgr.portSound;
        oldLevelMgr = LevelMgr.instance;
        oldProps = LevelPropsDate.instance;
        oldBackBom = BackBomUIInterface.instance;
        // Everything later written is read first; Dispose writes back this same set.
        oldLevel = GameDataManager.getVali(G_DataType.currLvId);
        oldStaminaLevel = DataItemCenter.GetItemLevel(DataItemID.physical);
        oldStaminaTime = DataItemCenter.GetLastTimeForPhysical("");
        oldViewStarId = UILocalData.levelViewStarId;
        oldPreLevel = UILocalData.preGuanQia;
        oldPreStars = UILocalData.preStars;
        oldLoaderLevel = LoaderField("level").GetValue(null);
        oldLoaderLastLevel = LoaderField("lastLevel").GetValue(null);
        // Ids the tests set or the screens spend and grant: 2 is coins and 240 stamina in the
        // assertions below, 803 the VIP count and 1101 the suggested weapon; 1 appears among the
        // VIP drops.
        foreach (int id in new[] { 1, 2, 240, 803, 1101 }) counts[id] = DataItemCenter.GetItemCount(id);
        foreach (string key in new[] { "CupOpen1", "CupOpen2", "CupOpen3", "CupOpen4", "CupOpen5", "FirstLevelView3", "LevelStar1", "LevelStar2", "LevelStar3", "LevelStar4", "LevelStar5", "CupLevelState1", "CupLevelState2", "CupLevelState3" })
            prefs[key] = HowinEncryption.GetPlayerPrefs(key, 0);

        // Seeds the progress: three levels passed, stamina item level 1, and no remembered star
        // view or previous level.
        SetCount(1150, Passed);
        DataItemCenter.SetItemLevel(DataItemID.physical, 1);
        UILocalData.levelViewStarId = -1;
        UILocalData.preGuanQia = -1;
        // Every saved key starts at zero, so no cup starts open and no cup tier starts taken,
        // whatever an earlier run stored.
        foreach (string key in prefs.Keys) HowinEncryption.SetPlayerPrefs(key, 0);

        levelMgr = new GameObject("LevelMgr").AddComponent<LevelMgr>();
        // The port and props objects are children of one object, so one DestroyImmediate removes
        // them all.
        scene = new GameObject("Menu");
        Child<PortGame>(scene, "PortGame");
        Child<PortSound>(scene, "PortSound");
        Child<LevelPropsDate>(scene, "LevelPropsDate");

        // Unity does not wake components on an inactive object, so UIManager and
        // BackBomUIInterface first see their fields when root is activated, after all of them are
        // set.
        root = new GameObject("UI Root");
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        // OpenView and FindOpenView find these prefabs by the names given to EngineHost.NewPrefab,
        // which are the names the tests open.
        manager.viewList = new[] { LevelViewPrefab(), LevelInfoViewPrefab(), PhysicPackageViewPrefab(), CupViewPrefab(), SelectAndUpgradeTests.OneKeyViewPrefab() };
        // The alert prefab carries a UILabel, so the VIP gift message can be found among the
        // labels under alertPanel.
        manager.alertObj = EngineHost.NewPrefab("Alert");
        manager.alertObj.AddComponent<UILabel>();
        manager.alertObj.AddComponent<AlertItem>();
        manager.alertPanel = Child<UIPanel>(root, "AlertPanel");
        Child<BackBomUIInterface>(root, "BackBomUIInterface");
        root.SetActive(true);
        // One step lets the freshly woken UI finish starting before a test opens any screen.
        EngineHost.Step();
    }

    public void Dispose()
    {
        // Only a test that started a level leaves the game scene loaded; returning to the menu
        // first waits until the menu scene is loaded.
        if (Application.loadedLevelName != Loader.menuScene)
        {
            Loader.GotoMenu();
            EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500);
        }
        // DestroyImmediate removes the objects at once rather than at the end of the frame, so
        // they are gone before the next test's constructor builds its own.
        Object.DestroyImmediate(root);
        Object.DestroyImmediate(scene);
        Object.DestroyImmediate(levelMgr.gameObject);   // it keeps itself across scenes
        // Removes the map's road object if one was made.
        if (LevelRoad.instance) Object.DestroyImmediate(LevelRoad.instance.gameObject);
        PushManager.StartPush(0);   // no such push: ends one a screen left waiting
        PortMgr.portGame = oldPortGame;
        PortMgr.portSound = oldPortSound;
        LevelMgr.instance = oldLevelMgr;
        LevelPropsDate.instance = oldProps;
        BackBomUIInterface.instance = oldBackBom;
        GameDataManager.setVal(G_DataType.currLvId, oldLevel);
        DataItemCenter.SetItemLevel(DataItemID.physical, oldStaminaLevel);
        // Includes ids that SetCount added, each with its value from before its first write.
        foreach (KeyValuePair<int, int> count in counts) DataItemCenter.SetItemCount(count.Key, count.Value);
        foreach (KeyValuePair<string, int> pref in prefs) HowinEncryption.SetPlayerPrefs(pref.Key, pref.Value);
        DataItemCenter.SetLastTimeForPhysical(oldStaminaTime);
        UILocalData.levelViewStarId = oldViewStarId;
        UILocalData.preGuanQia = oldPreLevel;
        UILocalData.preStars = oldPreStars;
        // Puts Loader's private level fields back after the game scene load changed what
        // Loader.GetLevel reports.
        LoaderField("level").SetValue(null, oldLoaderLevel);
        LoaderField("lastLevel").SetValue(null, oldLoaderLastLevel);
    }

    void SetCount(int id, int count)
    {
        // Only the first value seen for an id is kept, so two writes in one test, such as stamina
        // at 3 and then at 100, still restore the count from before the test.
        if (!counts.ContainsKey(id)) counts[id] = DataItemCenter.GetItemCount(id);
        DataItemCenter.SetItemCount(id, count);
    }

    static FieldInfo LoaderField(string name)
    {
        // GetField returns null for a name Loader lacks, and GetValue or SetValue on that null
        // would then throw.
        return typeof(Loader).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    }

    // ---- the prefabs, as they hold their parts ----

    // digits: the first child sprite names the font ("n0": digits n0..n9)

    static string Shown(UINum num)
    {
        // Joins the child sprites' names in child order, so a shown 10 reads n1n0 and a shown 500
        // reads n5n0n0.
        return string.Concat(System.Array.ConvertAll(num.GetComponentsInChildren<UISprite>(), s => s.spriteName));
    }

    static GameObject[] Children(GameObject parent, string name, int count, bool active)
    {
        // Builds count children named name0, name1 and so on, each starting in the given active
        // state.
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Obj(parent, name + i, active);
        return list;
    }

    /// <summary>
    /// Shared materials whose names Nodes reads back from each node's base renderer to tell locked
    /// levels from open ones.
    /// </summary>
    static readonly Material LockedBase = new Material { name = "locked" };
    static readonly Material OpenBase = new Material { name = "open" };

    static GameObject LevelItemPrefab()
    {
        // Map node prefab: a name label, one model holding a MeshRenderer base, and three star
        // slots, three star backs and three particle slots, all starting inactive, so a count of
        // active ones is what the map turned on.
        GameObject prefab = EngineHost.NewPrefab("LevelViewItem");
        LevelViewItem item = prefab.AddComponent<LevelViewItem>();
        item.levelName = Child<UILabel>(prefab, "name");
        GameObject model = Child<MeshRenderer>(prefab, "base").gameObject;
        item.modelList = new[] { new LevelViewItemModel { modelList = model, childModelList = new GameObject[0], LockMat = new Material[0], UnLockMat = new Material[0] } };
        item.rotIconList = new[] { Obj(prefab, "icon") };
        item.starBackList = Children(prefab, "starBack", 3, false);
        item.starList = Children(prefab, "star", 3, false);
        // Each star gets a disabled TweenScale and each particle slot a ParticleSystem.
        foreach (GameObject star in item.starList) star.AddComponent<TweenScale>().enabled = false;
        item.starParticle = Children(prefab, "starParticle", 3, false);
        foreach (GameObject particle in item.starParticle) particle.AddComponent<ParticleSystem>();
        item.diZuoLockMat = LockedBase;
        item.diZuoUnLockMat = OpenBase;
        // Nodes reads this number's sprite names, such as passed1 or level4.
        item.levelObj = Num(prefab, "level").gameObject;
        return prefab;
    }

    static GameObject CupItemPrefab()
    {
        // Cup on the map: the item and its CupModel share one Animator, and the CupModel's name
        // sprite is where the first test expects Cup_Word1.
        GameObject prefab = EngineHost.NewPrefab("LevelViewCupItem");
        LevelViewCupItem item = prefab.AddComponent<LevelViewCupItem>();
        GameObject model = Obj(prefab, "cup");
        item.ani = model.AddComponent<Animator>();
        CupModel cup = model.AddComponent<CupModel>();
        cup.ani = item.ani;
        cup.cupNameSprite = Sprite(model, "name");
        return prefab;
    }

    static GameObject LevelViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("LevelView");
        prefab.AddComponent<UIPanel>();
        LevelView view = prefab.AddComponent<LevelView>();
        // levelTagMax and levelTagNormal match the prefixes in the expected layout: passed1 to
        // passed3 for passed levels, level4 and level5 for the rest.
        view.levelTagMax = "passed";
        view.levelTagNormal = "level";
        view.levelMaxParticle = Obj(prefab, "nextLevelParticle");
        view.timeObj = Obj(prefab, "staminaClock");
        view.minute_Num = Num(view.timeObj, "minute");
        view.second_Num = Num(view.timeObj, "second");
        view.tili = Num(prefab, "stamina");
        view.fullPhysical = Num(prefab, "fullStamina");
        view.maxPhysical = Obj(prefab, "endlessStamina");
        view.money = Num(prefab, "coins");
        view.diamond = Num(prefab, "diamonds");
        view.star = Num(prefab, "stars");
        // Tweens and the spring panel start disabled, so nothing moves until the screen enables
        // it.
        TweenPosition bar = Child<TweenPosition>(prefab, "topBar");
        bar.enabled = false;
        view.topBar = new[] { bar };
        view.scrollBoxObj = Obj(prefab, "scrollBox");
        view.scrollView = Child<UIScrollView>(prefab, "levelList");
        view.levelList = view.scrollView.transform;
        view.levelList.gameObject.AddComponent<SpringPanel>().enabled = false;
        view.listSiteLeft = Obj(prefab, "listLeft").transform;
        view.listSiteRight = Obj(prefab, "listRight").transform;
        view.showPoint = Obj(prefab, "showPoint").transform;
        // One node prefab, one cup prefab and one dot prefab; the map makes its nodes, cup and
        // dots from these, and the drag part of the first test checks they are pooled and reused.
        view.itemPrefab = LevelItemPrefab();
        view.cupItemPrefab = CupItemPrefab();
        view.pointPrefab = EngineHost.NewPrefab("point");
        view.pointPrefab.AddComponent<UISprite>();
        view.RivalObj = Obj(prefab, "rival");
        view.twPosRival = view.RivalObj.AddComponent<TweenPosition>();
        view.twPosRival.enabled = false;
        view.rivalIcon = Sprite(view.RivalObj, "icon");
        view.bgList = new[] { Child<LevelViewBG>(prefab, "mountains") };
        // The single background layer is given a moveWidth of 200.
        view.bgList[0].moveWidth = 200f;
        // the camera flies along three points as the map opens (1 s of the spline, at 2 of it a second)
        view.spline = Child<SplineController>(prefab, "cameraPath");
        view.spline.Duration = 1f;
        view.addPersent = 2f;
        // Points run (0, 30, -50), (0, 20, -30) and (0, 10, -10); the first test expects the
        // camera within 2 units of node2 after the map opens and of node0 after a level is
        // clicked.
        for (int i = 0; i < 3; i++) Obj(view.spline.gameObject, "node" + i).transform.localPosition = new Vector3(0f, 30f - 10f * i, -50f + 20f * i);
        view.myCamera = Obj(prefab, "camera").transform;
        // The hand object starts inactive, with its finger sprite named handUp, one of the two
        // names set just below.
        view.handSprite = Sprite(Obj(prefab, "hand", false), "finger", "handUp");
        view.upHand = "handUp";
        view.downHand = "handDown";
        // Gift button, lottery count and red dot exist only so the map finds every part it holds.
        view.giftButton = Obj(prefab, "firstGift");
        view.numObj = Obj(prefab, "lotteryCount");
        view.numLable = Child<UILabel>(view.numObj, "label");
        view.redPoint = Obj(prefab, "lotteryDot");
        return prefab;
    }

    static GameObject MissionPrefab(string name)
    {
        // Goal row prefab: goal text, item icon, target count and unit sprite, with ring0 starting
        // inactive and ring1 active.
        GameObject prefab = EngineHost.NewPrefab(name);
        LevelInfoViewMissionLabItem item = prefab.AddComponent<LevelInfoViewMissionLabItem>();
        item.txtLable = Child<UILabel>(prefab, "text");
        item.itemSprite = Sprite(prefab, "icon");
        item.targetNum = Num(prefab, "count");
        item.utilSprite = Sprite(prefab, "unit");
        Obj(prefab, "ring0", false);
        Obj(prefab, "ring1");
        return prefab;
    }

    static GameObject LevelInfoViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("LevelInfoView");
        prefab.AddComponent<UIPanel>();
        LevelInfoView view = prefab.AddComponent<LevelInfoView>();
        view.physicCostNum = Num(prefab, "staminaCost");
        // Three active goal slots; the details test reads the first LevelInfoViewMissionLabItem
        // under each slot.
        view.missionLab = Children(prefab, "mission", 3, true);
        // One row prefab per goal kind, icon and text.
        view.missionSpritelab = MissionPrefab("missionIcon");
        view.missionTxtLab = MissionPrefab("missionText");
        view.guanKa = Sprite(prefab, "levelType");
        view.guankaTiaojian = Sprite(prefab, "levelRule");
        view.guankaShoujiSprite = Sprite(prefab, "collectIcon");
        view.cupNameSprite = Sprite(prefab, "cupName");
        view.guanKaNum = Num(prefab, "levelInCup");
        view.guanKaLevelNum = Num(prefab, "cup");
        view.targetInfo = Num(prefab, "target");
        // The details test expects the target number placed here when the level's goal is
        // collecting an item.
        view.collectTargetInfoPosition = new Vector3(40f, 0f, 0f);
        view.rewardSprite = EngineHost.NewPrefab("reward");
        view.rewardSprite.AddComponent<UISprite>();
        view.vipRewardSprite = EngineHost.NewPrefab("vipReward");
        view.vipRewardSprite.AddComponent<UISprite>();
        view.normolTrans = Obj(prefab, "rewards").transform;
        view.vipTrans = Obj(prefab, "vipRewards").transform;
        // Both reward rows are spaced 60 apart.
        view.rewardNormolDistance = 60f;
        view.rewardVipDistance = 60f;
        view.vipSprite = Sprite(prefab, "vipCard");
        view.vipBtn = Obj(prefab, "vipButton");
        view.vipButtonLableSprite = Sprite(view.vipBtn, "label");
        view.buyVipLable = Child<UILabel>(view.vipBtn, "price");
        view.vipNumObj = Obj(prefab, "vipRewardCount");
        view.vipRewardNum = Num(view.vipNumObj, "num");
        // The suggestion sprite starts as yizhuangbei; for a weapon not owned the details test
        // expects tuijianshiyong.
        view.suggestSprite = Sprite(prefab, "suggest", "yizhuangbei");
        view.suggestItemSprite = Sprite(prefab, "suggestItem");
        view.suggestQuality = Sprite(prefab, "suggestQuality");
        view.EquipBuyButton = Child<UILabel>(prefab, "suggestPrice");
        return prefab;
    }

    static GameObject PhysicPackageViewPrefab()
    {
        // Named by PhysicPackageView.PhysicalView, the same constant the tests pass to
        // FindOpenView.
        GameObject prefab = EngineHost.NewPrefab(PhysicPackageView.PhysicalView);
        prefab.AddComponent<UIPanel>();
        PhysicPackageView view = prefab.AddComponent<PhysicPackageView>();
        view.buyButton = Obj(prefab, "buy");
        view.testButton = Obj(prefab, "try");
        view.hardButton = Obj(prefab, "hard");
        view.physicButton = Obj(prefab, "stamina");
        view.foreverBtn = Obj(prefab, "forever");
        view.otherContent = Obj(prefab, "itemOffer");
        view.wordTexture = Child<UITexture>(prefab, "words");
        view.itemTexture = Child<UITexture>(prefab, "picture");
        view.skillSprite = Sprite(prefab, "skill");
        // One offer page, for the stamina item, with empty textures.
        view.pageContent = new List<PushPage> { new PushPage { itemId = DataItemID.physical, world = new Texture2D(), itemSprite = new Texture2D(), skillSpriteName = "stamina" } };
        return prefab;
    }

    static CupItem CupTier(GameObject parent, int index)
    {
        // One cup tier: cup icon, star count, one reward sprite with its count, and a state sprite
        // taking one of the three names set here.
        GameObject go = Obj(parent, "cup" + index);
        CupItem tier = go.AddComponent<CupItem>();
        tier.cupSprite = Sprite(go, "icon");
        tier.starNum = Num(go, "stars");
        tier.itemSprites = new[] { Sprite(go, "reward") };
        tier.itemNums = new[] { Num(go, "rewardCount") };
        tier.stateSprite = Sprite(go, "state");
        tier.canGetSpriteName = "kelingqu";
        tier.hasGotSpriteName = "yilingqu";
        tier.starNotEnoughSpriteName = "xingbugou";
        return tier;
    }

    static GameObject CupViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("CupView");
        prefab.AddComponent<UIPanel>();
        CupView view = prefab.AddComponent<CupView>();
        view.springScript = Child<SpringPanel>(prefab, "tiers");
        view.springScript.enabled = false;
        // Three tiers under the spring panel, which starts disabled.
        view.cupItemList = new[] { CupTier(view.springScript.gameObject, 0), CupTier(view.springScript.gameObject, 1), CupTier(view.springScript.gameObject, 2) };
        // One panel position per tier, 400 apart, moving left as the tiers go on.
        view.firstPanelPosition = new Vector3(0f, 0f, 0f);
        view.secondPanelPosition = new Vector3(-400f, 0f, 0f);
        view.thirdPanelPosition = new Vector3(-800f, 0f, 0f);
        view.titleSprite = Sprite(prefab, "title");
        view.titleSecond = Child<UILabel>(prefab, "levels");
        // Formatted with the cup's first and last level; for the copper cup it gives the title the
        // cup test expects for levels 1 to 5.
        view.secondTitleText = "第{0}-{1}关";
        view.getButton = Child<UIButton>(prefab, "get");
        // EventDelegate calls GetEveryItem on view by name, so SendMessage("OnClick") on the
        // button reaches it through the button's onClick list.
        view.getButton.onClick.Add(new EventDelegate(view, "GetEveryItem"));
        view.getButtonSprite = view.getButton.gameObject.AddComponent<UISprite>();
        view.getButtonSpriteOpenSpriteName = "btnYellow";
        view.getButtonSpriteCloseSpriteName = "btnGray";
        view.getButtonLableSprite = Sprite(view.getButton.gameObject, "label");
        view.getButtonLableForCanBuy = "lingqu";
        view.getButtonLableForCanNotBuy = "lingquGray";
        view.cupStarNum = Num(prefab, "cupStars");
        view.curStarNum = Num(prefab, "ownStars");
        view.leftButton = Obj(prefab, "left");
        view.rightButton = Obj(prefab, "right");
        return prefab;
    }

    // ---- the screens, as the menu opens them ----

    // the select screen's start opens the map; the camera flies in, then the map takes clicks
    static LevelView OpenMap()
    {
        // Opens the map as from the select screen, expects Push on the first step while the camera
        // flies in, then waits until clickType returns to None.
        LevelView map = UIManager.OpenView("LevelView", "SelectView").GetComponent<LevelView>();
        EngineHost.Step();
        Assert.Equal(LevelViewClickType.Push, map.clickType);
        Assert.True(EngineHost.RunUntil(() => map.clickType == LevelViewClickType.None, 100));
        return map;
    }

    // a level node's button: the camera flies back out, then the level's details open
    static LevelInfoView OpenLevel(LevelView map, int levelId)
    {
        // Returns null if no details view opens within the wait, which is how the first test
        // checks that a locked level does nothing.
        map.OnClickLevel(levelId);
        EngineHost.RunUntil(() => UIManager.FindOpenView("LevelInfoView") != null, 100);
        GameObject view = UIManager.FindOpenView("LevelInfoView");
        return view == null ? null : view.GetComponent<LevelInfoView>();
    }

    // the map's nodes shown, left to right: level number sprites, stars shown / star backs shown, base, place
    static List<string> Nodes(LevelView map)
    {
        // Without true, GetComponentsInChildren skips inactive nodes, so pooled ones drop out;
        // sorting by x makes the list independent of pool order. For example "passed1 3/3 open
        // (100.0, -310.0, 0.0)" is the number sprites, 3 active stars of 3 active backs, the open
        // material and the local position.
        List<LevelViewItem> nodes = new List<LevelViewItem>(map.scrollView.GetComponentsInChildren<LevelViewItem>());
        nodes.Sort((a, b) => a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
        return nodes.ConvertAll(n => Shown(n.levelObj.GetComponent<UINum>()) + " " + System.Array.FindAll(n.starList, s => s.activeSelf).Length
            + "/" + System.Array.FindAll(n.starBackList, s => s.activeSelf).Length + " " + n.modelList[0].modelList.renderer.sharedMaterial.name
            + " " + n.transform.localPosition);
    }

    static void SetStars(params int[] stars)
    {
        // stars[0] is level 1, stars[1] level 2, and so on.
        for (int i = 0; i < stars.Length; i++) DataItemCenter.SetLevelStar(i + 1, stars[i]);
    }

    [Fact]
    public void TheMapLaysOutTheLevelsWithTheirStarsAndTheCupAndOpensOnlyLevelsUpToTheNext()
    {
        // Levels 1 to 3 have 3, 1 and 2 stars; levels 4 and 5 have none.
        SetStars(3, 1, 2, 0, 0);
        LevelView map = OpenMap();

        // the camera came in along the path to its last point
        Transform path = map.spline.transform;
        // The camera's last point is the spline's third node.
        Assert.True(Vector3.Distance(path.GetChild(2).position, map.myCamera.position) < 2f);

        // a node for each level at its map point: passed levels (1-3) with their stars and star backs, level 5 locked
        List<string> layout = new List<string>
        {
            "passed1 3/3 open (100.0, -310.0, 0.0)", "passed2 1/3 open (200.0, -260.0, 0.0)", "passed3 2/3 open (300.0, -210.0, 0.0)",
            "level4 0/0 open (400.0, -160.0, 0.0)", "level5 0/0 locked (500.0, -110.0, 0.0)",
        };
        // Nodes step 100 in x and 50 in y; passed levels show their own star count over three star
        // backs, while level 4 and level 5 show neither.
        Assert.Equal(layout, Nodes(map));
        // dots between the nodes: yellow up to the next level, white beyond
        UISprite[] dots = System.Array.FindAll(map.scrollView.GetComponentsInChildren<UISprite>(), s => s.name.StartsWith("point"));
        // Twelve dots over the four gaps between five nodes is three per gap; the three gaps up to
        // level 4 give the nine yellow ones, and the gap to level 5 stays white.
        Assert.Equal(12, dots.Length);
        Assert.Equal(9, System.Array.FindAll(dots, d => d.color.Equals(Color.yellow)).Length);
        // the next level is marked, and the hand points at it
        Assert.Equal(new Vector3(400f, -160f), map.levelMaxParticle.transform.localPosition);
        Assert.True(map.handSprite.transform.parent.gameObject.activeSelf);

        // the copper cup (levels 1-5) opened and stands on level 5
        Assert.True(DataItemCenter.GetCupOpen(5));
        LevelViewCupItem cup = Assert.Single(map.scrollView.GetComponentsInChildren<LevelViewCupItem>());
        Assert.Equal(5, cup.GetLevelId());
        Assert.Equal(new Vector3(500f, -110f), cup.transform.localPosition);
        Assert.Equal("Cup_Word1", cup.ani.GetComponent<CupModel>().cupNameSprite.spriteName);

        // dragged far left, the nodes and the cup that leave the screen go back to their pools; dragged back, the
        // pooled ones come out again for the levels they now stand for
        Vector3 home = map.levelList.localPosition;
        // Shifted by -1150, the nodes at x 100 to 500 stand between -1050 and -650, so every node
        // and the cup leave the screen.
        map.levelList.localPosition = home + new Vector3(-1150f, 0f, 0f);
        EngineHost.Step();
        Assert.Empty(Nodes(map));
        Assert.Empty(map.scrollView.GetComponentsInChildren<LevelViewCupItem>());
        map.levelList.localPosition = home;
        EngineHost.Step();
        Assert.Equal(layout, Nodes(map));
        // With true the inactive ones count too: still five nodes in all, so dragging back made
        // none new.
        Assert.Equal(5, map.scrollView.GetComponentsInChildren<LevelViewItem>(true).Length);
        // The cup on the map is the same instance as before the drag, taken from its pool.
        Assert.Same(cup, Assert.Single(map.scrollView.GetComponentsInChildren<LevelViewCupItem>(true)));
        Assert.True(cup.gameObject.activeSelf);

        // level 5 is past the next level: nothing opens and the map takes clicks again
        Assert.Null(OpenLevel(map, 5));
        Assert.Equal(LevelViewClickType.None, map.clickType);

        // level 4 (the next) opens its details once the camera has flown out
        LevelInfoView info = OpenLevel(map, 4);
        Assert.NotNull(info);
        Assert.True(info.gameObject.activeSelf);
        // Opening level 4's details records it as preGuanQia, and the hand is hidden.
        Assert.Equal(4, UILocalData.preGuanQia);
        Assert.False(map.handSprite.transform.parent.gameObject.activeSelf);
        Assert.True(Vector3.Distance(path.GetChild(0).position, map.myCamera.position) < 2f);
    }

    [Fact]
    public void LevelDetailsShowGoalsAndDropsSellTheVipAndTheSuggestedGearAndStartOnlyWithStamina()
    {
        // The suggested weapon and the VIP count both start at zero.
        SetCount(1101, 0);
        SetCount(803, 0);
        LevelInfoView info = OpenLevel(OpenMap(), 4);

        // level 4: bananas collected until the energy runs out, costing 5 stamina, 10 / 20 / 30 bananas for the stars, the 4th of cup 1
        Assert.Equal("nengliang", info.guanKa.spriteName);
        Assert.False(info.guankaShoujiSprite.gameObject.activeSelf);
        Assert.Equal("banana", info.guankaShoujiSprite.spriteName);
        Assert.Equal("n5", Shown(info.physicCostNum));
        Assert.Equal("n4", Shown(info.guanKaNum));
        Assert.Equal("n1", Shown(info.guanKaLevelNum));
        // The first star's target of 10 bananas, shown as n1 and n0.
        Assert.Equal("n1n0", Shown(info.targetInfo));
        Assert.Equal(info.collectTargetInfoPosition, info.targetInfo.transform.localPosition);
        string[] goals = System.Array.ConvertAll(info.missionLab, m => m.GetComponentInChildren<LevelInfoViewMissionLabItem>().itemSprite.spriteName + Shown(m.GetComponentInChildren<LevelInfoViewMissionLabItem>().targetNum));
        Assert.Equal(new[] { "bananan1n0", "bananan2n0", "bananan3n0" }, goals);
        // the drops: coins and chips; a VIP (none yet: the gold card) would get the VIP1 drops
        Assert.Equal(new[] { "item_2", "item_1000" }, System.Array.ConvertAll(info.normolTrans.GetComponentsInChildren<UISprite>(), s => s.spriteName));
        Assert.Equal(new[] { "item_2", "item_1000" }, System.Array.ConvertAll(info.vipTrans.GetComponentsInChildren<UISprite>(), s => s.spriteName));
        Assert.Equal("n2", Shown(info.vipRewardNum));
        Assert.Equal("GoldVipReward", info.vipSprite.spriteName);
        Assert.Equal("下一级VIP需要10元", info.buyVipLable.text);
        // the level's push suggests weapon 1101, not owned: its first level's price
        Assert.Equal("tuijianshiyong", info.suggestSprite.spriteName);
        Assert.Equal("item_1101", info.suggestItemSprite.spriteName);
        Assert.Equal("购买需要1000金币", info.EquipBuyButton.text);

        // the VIP card: the charge answers unpaid, nothing changes; paid, VIP 1 with today's VIP1 gift
        info.OnGetVipClick();
        Assert.Equal(0, DataItemCenter.GetItemCount(803));
        Assert.Equal("GoldVipReward", info.vipSprite.spriteName);
        // Today's VIP1 gift list, keyed by the day of the month, with counts taken before the
        // purchase so the check is relative.
        DataDailyGiftItem[] gift = DataCenter.GetDailyGiftList(System.DateTime.Now.Day).everyDayGetItemV1;
        int[] before = System.Array.ConvertAll(gift, g => DataItemCenter.GetItemCount(g.itemId));
        Java.PaymentJoy.AnswerNextChargePaid();
        info.OnGetVipClick();
        EngineHost.Step();
        Assert.Equal(1, DataItemCenter.GetItemCount(803));
        Assert.Equal("WhiteGoldVipReward", info.vipSprite.spriteName);
        // The expected alert text: each gift item's name, "×", its count and a newline, after the
        // fixed lead-in.
        string message = "恭喜你获得:";
        for (int i = 0; i < gift.Length; i++)
        {
            Assert.Equal(before[i] + gift[i].count, DataItemCenter.GetItemCount(gift[i].itemId));
            message += DataItemCenter.GetItem(gift[i].itemId).name + "×" + gift[i].count + "\n";
        }
        Assert.Contains(message, System.Array.ConvertAll(UIManager.instance.alertPanel.GetComponentsInChildren<UILabel>(), l => l.text));
        // the drops shown again: a VIP 1 would get the VIP2 drops
        Assert.Equal(new[] { "item_2", "item_1" }, System.Array.ConvertAll(info.vipTrans.GetComponentsInChildren<UISprite>(), s => s.spriteName));

        // the suggested weapon costs 1000 coins: with 999 the buy is refused and the suggestion stays
        SetCount(2, 999);
        info.OnSuggestClick();
        Assert.Equal(0, DataItemCenter.GetItemCount(1101));
        Assert.Equal(999, DataItemCenter.GetItemCount(2));
        Assert.Equal("tuijianshiyong", info.suggestSprite.spriteName);

        // start with 3 stamina: the stamina offer opens instead, nothing is spent
        SetCount(240, 3);
        info.OnClickStart();
        EngineHost.Step();
        PhysicPackageView offer = UIManager.FindOpenView(PhysicPackageView.PhysicalView).GetComponent<PhysicPackageView>();
        Assert.True(offer.physicButton.activeSelf);
        Assert.False(offer.otherContent.activeSelf);
        Assert.Equal(3, DataItemCenter.GetItemCount(240));
        // The stamina offer opens over the details; the details stay open and no stamina is spent.
        Assert.Same(info.gameObject, UIManager.FindOpenView("LevelInfoView"));
        // Closing the offer takes two steps to leave no open offer.
        offer.OnClickClose();
        EngineHost.Step(2);
        Assert.Null(UIManager.FindOpenView(PhysicPackageView.PhysicalView));

        // with 100 the level's 5 are spent, the level is set up and the game scene loads
        SetCount(240, 100);
        info.OnClickStart();
        Assert.Equal(95, DataItemCenter.GetItemCount(240));
        Assert.Null(UIManager.FindOpenView("LevelInfoView"));
        // Starting sets the level in game data, in LevelMgr and in BackBomUIInterface, and points
        // Loader at the game scene.
        Assert.Equal(4, GameDataManager.getVali(G_DataType.currLvId));
        Assert.Equal(4, LevelMgr.instance.currLevelVO.levelId);
        Assert.Equal(4, BackBomUIInterface.instance.LevelId);
        Assert.Equal(Loader.gameScene, Loader.GetLevel());
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.gameScene, 500));
    }

    // a push at the start opens the one-key upgrade screen over the map (PushItem): closed as it is, the level starts
    [Fact]
    public void ClosingThePushedUpgradeScreenGoesOnToTheLevel()
    {
        LevelView map = OpenMap();
        // Opens the one-key upgrade screen directly over the open map, then steps so it can finish
        // opening.
        UIManager.OpenView(OneKeyView.keyView, "None");
        OneKeyView.instance.initView(960);
        EngineHost.Step(3);
        OneKeyView.instance.OnClickClose();
        // Closing it leaves the map in Start, and the game scene then loads.
        Assert.Equal(LevelViewClickType.Start, map.clickType);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.gameScene, 500));
    }

    [Fact]
    public void TheStaminaPackChargesForFullAndForUnlimitedStaminaAndGivesEachOnlyWhenPaid()
    {
        // 30 stamina, so the full pack's effect is visible when it sets 100.
        SetCount(240, 30);
        LevelView map = OpenMap();
        map.OnClickPhysic();
        PhysicPackageView offer = PhysicPackageView.instance;
        int charges = Java.PaymentJoy.charges.Count;
        // Both charges come back unpaid, so stamina count and stamina item level stay at 30 and 1.
        offer.OnClickFull();                                                // billing answers unpaid
        offer.OnClickForever();
        Assert.Equal(new[] { 30, 1 }, new[] { DataItemCenter.GetItemCount(240), DataItemCenter.GetItemLevel(240) });
        Java.PaymentJoy.AnswerNextChargePaid();
        // Only the next charge is answered paid: the full pack sets stamina to 100 and leaves the
        // level at 1.
        offer.OnClickFull();
        Assert.Equal(new[] { 100, 1 }, new[] { DataItemCenter.GetItemCount(240), DataItemCenter.GetItemLevel(240) });
        EngineHost.Step(2);
        // After the paid purchase the offer has closed within two steps, so the map reopens it for
        // the next purchase.
        Assert.Null(UIManager.FindOpenView(PhysicPackageView.PhysicalView));
        map.OnClickPhysic();
        Java.PaymentJoy.AnswerNextChargePaid();
        // The unlimited purchase raises the stamina item level to 2 and leaves the count at 100.
        PhysicPackageView.instance.OnClickForever();
        Assert.Equal(new[] { 100, 2 }, new[] { DataItemCenter.GetItemCount(240), DataItemCenter.GetItemLevel(240) });
        // Four charges since the saved index, one per click, paid or not: full, unlimited, full,
        // unlimited, charged at 19, 20, 19 and 20.
        Assert.Equal(new[] { 19, 20, 19, 20 }, Java.PaymentJoy.charges.GetRange(charges, 4));
    }

    [Fact]
    public void ACupShowsTheStarsOfItsLevelsAndGivesEachRewardItsStarsReachOnce()
    {
        // 1 + 1 + 1 + 2 + 2 = 7 stars over levels 1 to 5.
        SetStars(1, 1, 1, 2, 2);
        LevelView map = OpenMap();
        LevelViewCupItem cupOnMap = map.scrollView.GetComponentInChildren<LevelViewCupItem>();
        cupOnMap.OnClickCup();
        EngineHost.Step();
        CupView cup = UIManager.FindOpenView("CupView").GetComponent<CupView>();

        // the copper cup: 7 stars over levels 1-5; tiers at 3, 6 and 9 stars for 500, 1000 and 1500 coins
        Assert.Equal("铜杯", cup.titleSprite.spriteName);
        Assert.Equal("第1-5关", cup.titleSecond.text);
        // The cup's top tier needs 9 stars and the player holds 7.
        Assert.Equal("n9", Shown(cup.cupStarNum));
        Assert.Equal("n7", Shown(cup.curStarNum));
        Assert.Equal(new[] { "cup_1", "cup_2", "cup_3" }, System.Array.ConvertAll(cup.cupItemList, t => t.cupSprite.spriteName));
        Assert.Equal(new[] { "n3", "n6", "n9" }, System.Array.ConvertAll(cup.cupItemList, t => Shown(t.starNum)));
        Assert.Equal(new[] { "n5n0n0", "n1n0n0n0", "n1n5n0n0" }, System.Array.ConvertAll(cup.cupItemList, t => Shown(t.itemNums[0])));
        // 7 reaches the tiers at 3 and 6 but not the one at 9.
        Assert.Equal(new[] { "kelingqu", "kelingqu", "xingbugou" }, System.Array.ConvertAll(cup.cupItemList, t => t.stateSprite.spriteName));
        Assert.True(cup.getButton.enabled);
        Assert.Equal("lingqu", cup.getButtonLableSprite.spriteName);
        // The view opens on the first tier, so there is no left arrow.
        Assert.False(cup.leftButton.activeSelf);

        // the get button takes the first tier, moves on to the second and takes it; then it greys out
        int coins = DataItemCenter.GetItemCount(2);
        // Takes the 500-coin tier and moves to the second tier, which shows both arrows.
        cup.getButton.SendMessage("OnClick");
        Assert.Equal(coins + 500, DataItemCenter.GetItemCount(2));
        Assert.Equal(new[] { "yilingqu", "kelingqu", "xingbugou" }, System.Array.ConvertAll(cup.cupItemList, t => t.stateSprite.spriteName));
        Assert.True(cup.leftButton.activeSelf && cup.rightButton.activeSelf);
        // The second press takes the 1000-coin tier: 1500 in all, after which no tier can be
        // taken, so the button is disabled and grey.
        cup.getButton.SendMessage("OnClick");
        Assert.Equal(coins + 1500, DataItemCenter.GetItemCount(2));
        Assert.Equal(new[] { "yilingqu", "yilingqu", "xingbugou" }, System.Array.ConvertAll(cup.cupItemList, t => t.stateSprite.spriteName));
        Assert.False(cup.getButton.enabled);
        Assert.Equal("btnGray", cup.getButtonSprite.spriteName);
        // Neither a press on the disabled button nor a direct GetEveryItem call grants anything
        // more.
        cup.getButton.SendMessage("OnClick");
        cup.GetEveryItem();
        Assert.Equal(coins + 1500, DataItemCenter.GetItemCount(2));

        // closed and opened again: the tiers stay taken
        cup.OnClickReturn();
        EngineHost.Step(2);
        Assert.Null(UIManager.FindOpenView("CupView"));
        Assert.Equal(LevelViewClickType.None, map.clickType);
        cupOnMap.OnClickCup();
        EngineHost.Step();
        cup = UIManager.FindOpenView("CupView").GetComponent<CupView>();
        // Reopened, the view still shows both tiers taken, and a press still grants nothing.
        Assert.Equal(new[] { "yilingqu", "yilingqu", "xingbugou" }, System.Array.ConvertAll(cup.cupItemList, t => t.stateSprite.spriteName));
        Assert.False(cup.getButton.enabled);
        cup.getButton.SendMessage("OnClick");
        Assert.Equal(coins + 1500, DataItemCenter.GetItemCount(2));
    }
}
