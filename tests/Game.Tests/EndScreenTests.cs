/*
 * Drives the screens shown after a run, the phone-credit game's screens and the big wheel, each
 * against screen prefabs built in code. The victory screen covers stars, chest, VIP offer and
 * reward cards; the defeat screen covers the upgrade push. The constructor saves the global
 * singletons and every saved value the screens record, then adds a Game object with LevelMgr,
 * PortGame, PortSound and LevelPropsDate. Dispose destroys everything made through Add, any
 * touch-effect clones and any LevelRoad, then restores the singletons and saved values. The Set
 * and Keep helpers store only the first old value of what they change, so Dispose restores the
 * value from before the test, however often the test changed it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Widgets;

// The screens after a run, opened by name as the end movie opens them, and the phone-credit game's screens and big
// wheel. The game scene's side they reach: LevelMgr with the run's flags as the run leaves them, PortGame, PortSound,
// LevelPropsDate; the UI root (UIManager with the screens' prefabs, the toast, BackBomUIInterface) and the big wheel's
// manager, kept across scenes as the scene holds it.
public class EndScreenTests : IDisposable
{
    /// <summary>
    /// Every object made through Add, destroyed in Dispose.
    /// </summary>
    readonly List<GameObject> scene = new List<GameObject>();
    /// <summary>
    /// The next five maps each hold a value from before the test, keyed by item, level, item, pref
    /// key and encrypted pref key. Each is filled on the first change.
    /// </summary>
    readonly Dictionary<int, int> counts = new Dictionary<int, int>();
    readonly Dictionary<int, int> stars = new Dictionary<int, int>();
    readonly Dictionary<int, int> levels = new Dictionary<int, int>();
    readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
    readonly Dictionary<string, int> secrets = new Dictionary<string, int>();
    // what the end screens record (and the VIP gift's coins); the selections they may put down
    static readonly G_DataType[] Recorded = { G_DataType.currLvId, G_DataType.SELECT_PLAYER, G_DataType.SELECT_SNOWBOARD,
        G_DataType.SELECT_WEAPON, G_DataType.LAST_SCORE, G_DataType.LAST_STARS, G_DataType.LEVEL_WIN_SCORE,
        G_DataType.LEVEL_WIN_STARS, G_DataType.HOP_DISTANCE_LAST_TIME, G_DataType.PROPORTION, G_DataType.DAMAGE, G_DataType.vipCoins };
    /// <summary>
    /// Recorded's values from before the test, read in the constructor in the same order and
    /// written back in Dispose.
    /// </summary>
    readonly int[] recorded = new int[Recorded.Length];
    readonly IPortGame oldPortGame;
    readonly IPortSound oldPortSound;
    readonly LevelMgr oldLevelMgr;
    readonly LevelPropsDate oldPropsDate;
    readonly UIManager oldUIManager;
    readonly BackBomUIInterface oldBackBom;
    readonly UIBigWheelManager oldWheelManager;
    readonly int oldWheelCount;
    readonly LevelMgr levelMgr;

    public EndScreenTests()
    {
        StartedGame.Ensure();
        oldPortGame = PortMgr.portGame;
        oldPortSound = PortMgr.portSound;
        oldLevelMgr = LevelMgr.instance;
        oldPropsDate = LevelPropsDate.instance;
        oldUIManager = UIManager.instance;
        oldBackBom = BackBomUIInterface.instance;
        oldWheelManager = UIBigWheelManager.instance;
        for (int i = 0; i < Recorded.Length; i++) recorded[i] = GameDataManager.getVali(Recorded[i]);
        oldWheelCount = UILocalData.bigWheelTempCount;
        // The game object is made through Add so Dispose destroys it. Its components take over the
        // singletons saved above.
        GameObject game = Add("Game");
        levelMgr = game.AddComponent<LevelMgr>();
        game.AddComponent<PortGame>();
        game.AddComponent<PortSound>();
        game.AddComponent<LevelPropsDate>();
    }

    public void Dispose()
    {
        if (PauseManager.Pause) PauseManager.Instance.SetPause(false);
        foreach (GameObject go in scene) Object.DestroyImmediate(go);
        // touchFx clones are not made through Add, so they are found by name and destroyed one at
        // a time until none remain.
        for (GameObject fx; (fx = GameObject.Find("touchFx(Clone)")) != null;) Object.DestroyImmediate(fx);
        // A LevelRoad may be left behind by the screens; its object is destroyed if present.
        if (LevelRoad.instance) Object.DestroyImmediate(LevelRoad.instance.gameObject);
        PortMgr.portGame = oldPortGame;
        PortMgr.portSound = oldPortSound;
        LevelMgr.instance = oldLevelMgr;
        LevelPropsDate.instance = oldPropsDate;
        UIManager.instance = oldUIManager;
        BackBomUIInterface.instance = oldBackBom;
        UIBigWheelManager.instance = oldWheelManager;
        for (int i = 0; i < Recorded.Length; i++) GameDataManager.setVal(Recorded[i], recorded[i]);
        UILocalData.bigWheelTempCount = oldWheelCount;
        foreach (KeyValuePair<int, int> count in counts) DataItemCenter.SetItemCount(count.Key, count.Value);
        foreach (KeyValuePair<int, int> star in stars) DataItemCenter.SetLevelStar(star.Key, star.Value);
        foreach (KeyValuePair<int, int> level in levels) DataItemCenter.SetItemLevel(level.Key, level.Value);
        // A key that did not exist before the test is deleted, not set back to a value.
        foreach (KeyValuePair<string, string> pref in prefs)
            if (pref.Value == null) PlayerPrefs.DeleteKey(pref.Key);
            else PlayerPrefs.SetString(pref.Key, pref.Value);
        foreach (KeyValuePair<string, int> secret in secrets) HowinEncryption.SetPlayerPrefs(secret.Key, secret.Value);
    }

    // ---- the host's part: state kept and put back, the scene's objects, the run as it ended -------------------------

    GameObject Add(string name)
    {
        GameObject go = new GameObject(name);
        scene.Add(go);
        return go;
    }

    void Keep(params int[] ids)
    {
        // Keep records counts without setting them, for items a screen changes by itself.
        foreach (int id in ids)
            if (!counts.ContainsKey(id)) counts[id] = DataItemCenter.GetItemCount(id);
    }

    void SetCount(int id, int count)
    {
        Keep(id);
        DataItemCenter.SetItemCount(id, count);
    }

    void SetStar(int levelId, int star)
    {
        if (!stars.ContainsKey(levelId)) stars[levelId] = DataItemCenter.GetLevelStar(levelId);
        DataItemCenter.SetLevelStar(levelId, star);
    }

    void SetLevel(int id, int level)
    {
        if (!levels.ContainsKey(id)) levels[id] = DataItemCenter.GetItemLevel(id);
        DataItemCenter.SetItemLevel(id, level);
    }

    void KeepPrefs(params string[] keys)
    {
        foreach (string key in keys)
            if (!prefs.ContainsKey(key)) prefs[key] = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
    }

    void SetPref(string key, string value)
    {
        KeepPrefs(key);
        PlayerPrefs.SetString(key, value);
    }

    // the game's own saved flags (kept encrypted)
    void SetSecret(string key, int value)
    {
        // A missing encrypted pref is recorded as 0, the default read.
        if (!secrets.ContainsKey(key)) secrets[key] = HowinEncryption.GetPlayerPrefs(key, 0);
        HowinEncryption.SetPlayerPrefs(key, value);
    }

    // The game scene's UI root: the screens' prefabs, the toast, BackBomUIInterface (the level the level screen chose)
    GameObject UiRoot(int levelId, params GameObject[] views)
    {
        GameObject root = Add("UI Root");
        // The root is built inactive so the components' start-up runs at SetActive(true), after
        // the views and the alert are filled in.
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        manager.viewList = views;
        manager.alertObj = EngineHost.NewPrefab("Alert");
        manager.alertObj.AddComponent<UILabel>();
        manager.alertObj.AddComponent<AlertItem>();
        manager.alertPanel = Child<UIPanel>(root, "AlertPanel");
        Child<BackBomUIInterface>(root, "BackBomUIInterface");
        root.SetActive(true);
        // BackBomUIInterface.instance is read only after the root is active and its child has
        // started.
        BackBomUIInterface.instance.LevelId = levelId;
        return root;
    }

    // What LevelMgr holds when the run has ended: the level's data, its stars, coins picked up and score, the combo chain broken
    void RunEnded(int levelId, int starCount, int score, int gold = 0)
    {
        GameDataManager.setVal(G_DataType.currLvId, levelId);
        // The level row is loaded only while LevelMgr has none. A later call with another id keeps
        // the first row, which matches in every test here.
        if (levelMgr.currLevelVO == null) levelMgr.currLevelVO = DataCenter.GetDataLevel(levelId);
        // Each call builds fresh flags holding the stars, score and coins picked up, and an empty
        // combo. The logic shares the same level row and flags.
        levelMgr.levelFlags = new LevelFlags { starCount = starCount };
        levelMgr.scoreFlags = new LevelScoreFlags { levelScore = score };
        levelMgr.starFlags = new LevelStarFlags { goldCount = gold };
        levelMgr.comboFlags = new LevelComboFlags();
        levelMgr.gameLogic = new LevelGameLogic { levelVO = levelMgr.currLevelVO, levelFlags = levelMgr.levelFlags };
        levelMgr.isGameEnd = true;
    }

    static string Text(UILabel label) { return label.text; }

    // ---- prefabs, as the screens' prefabs hold them -----------------------------------------------------------------

    // digits shown as sprites: the first child's name gives the font ("num0" → "num")
    static UINum Num(GameObject parent, string name) { return Widgets.Num(parent, name, "num0"); }

    static string Digits(Component num)
    {
        // Each digit sprite's name loses its three-letter font prefix, and the rest are joined in
        // child order. For example, num6, num0, num0, num0 gives "6000".
        return string.Concat(Array.ConvertAll(num.GetComponentsInChildren<UISprite>(), s => s.spriteName.Substring(3)));
    }

    static T Off<T>(T behaviour) where T : Behaviour
    {
        // Tweens start off, so they run only when a screen plays them.
        behaviour.enabled = false;
        return behaviour;
    }

    static GameObject Template<T>(string name) where T : Component
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        prefab.AddComponent<T>();
        return prefab;
    }

    static T View<T>(string name) where T : Component
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        prefab.AddComponent<UIPanel>();
        return prefab.AddComponent<T>();
    }

    static EventDelegate Call(MonoBehaviour target, string method, params GameObject[] args)
    {
        EventDelegate call = new EventDelegate(target, method);
        // Arguments fill the delegate's parameters in order, so the method needs a parameter for
        // each object given.
        for (int i = 0; i < args.Length; i++) call.parameters[i].obj = args[i];
        return call;
    }

    static Animation Clips(GameObject go, params string[] names)
    {
        Animation animation = go.AddComponent<Animation>();
        // Each clip is one second long and added under its own name, so a test can check
        // ani[name].enabled.
        foreach (string name in names) animation.AddClip(EngineHost.NewAnimationClip(name, 1f), name);
        return animation;
    }

    // the landing chest: rolls in, rocks once down, opens
    static EndVChestItem Chest(GameObject chest)
    {
        GameObject box = Obj(chest, "box");
        EndVChestItem item = box.AddComponent<EndVChestItem>();
        // rollChest, rockChest and openChest name these clips for EndVChestItem.
        item.ani = Clips(box, "roll", "rock", "open");
        item.rollChest = "roll";
        item.rockChest = "rock";
        item.openChest = "open";
        return item;
    }

    // the upgrade push: button, word sprite, levels still to go
    static void PushButton(GameObject p, out GameObject upgrade, out GameObject strong, out GameObject levelNumObj,
        out UISprite word, out UINum levelNum, out GameObject evolveFx)
    {
        upgrade = Obj(p, "upgrade");
        strong = Obj(p, "wantStrong");
        word = Sprite(upgrade, "word");
        levelNumObj = Obj(upgrade, "levels");
        levelNum = Num(levelNumObj, "num");
        // evolveFx starts hidden; the defeat test expects it shown once the weapon can evolve.
        evolveFx = Obj(upgrade, "evolveFx", false);
    }

    static GameObject EndVictoryPrefab()
    {
        EndVictoryView v = View<EndVictoryView>("EndVictoryView");
        GameObject p = v.gameObject;
        // Stars and their particles come in threes; the stars start hidden.
        v.stars = new GameObject[3];
        v.starParticle = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            v.stars[i] = Obj(p, "star" + i, false);
            TweenScale pop = Off(v.stars[i].AddComponent<TweenScale>());
            pop.duration = 0.2f;
            // The pop tween's end calls the view's ShowAllStars.
            pop.onFinished.Add(new EventDelegate(v, "ShowAllStars"));
            v.starParticle[i] = Obj(p, "starFx" + i);
            v.starParticle[i].AddComponent<ParticleSystem>();
        }
        v.lastTween = new[] { Off(Child<TweenPosition>(p, "buttons")) };
        v.starsBackGround = Obj(p, "starsBg", false);
        v.backGroundKuang = Obj(p, "frame");
        v.backGroundParticle = Obj(p, "bgFx");
        v.backGroundParticle.AddComponent<ParticleSystem>();
        // Icon and count templates for the rewards; the normal and VIP rows space them 80 apart.
        v.rewardSprite = Template<UISprite>("reward");
        v.rewardLable = Template<UILabel>("rewardCount");
        v.vipRewardSprite = Template<UISprite>("vipReward");
        v.vipRewardLable = Template<UILabel>("vipRewardCount");
        v.normolParent = Obj(p, "normal").transform;
        v.normolTrans = Obj(v.normolParent.gameObject, "icons").transform;
        v.normolLableTrans = Obj(v.normolParent.gameObject, "counts").transform;
        v.vipParent = Obj(p, "vip").transform;
        v.vipTrans = Obj(v.vipParent.gameObject, "icons").transform;
        v.vipLableTrans = Obj(v.vipParent.gameObject, "counts").transform;
        v.rewardNormolDistance = v.rewardVipDistance = 80f;
        // The data panel and the four mode panels start hidden. The level's type picks the one
        // shown: time, race, collect or energy.
        v.datas = Obj(p, "datas", false);
        v.finalScoreNum = Num(v.datas, "score");
        v.shiJianSai = Obj(v.datas, "time", false);
        v.jingSuSai = Obj(v.datas, "race", false);
        v.shouJiSai = Obj(v.datas, "collect", false);
        v.nengLiangSai = Obj(v.datas, "energy", false);
        v.shijian = Num(v.shiJianSai, "n");
        v.rank = Num(v.jingSuSai, "n");
        v.shouJiCount = Num(v.shouJiSai, "n");
        v.distance = Num(v.nengLiangSai, "n");
        PushButton(p, out v.upgradeButton, out v.wantStrongButton, out v.levelNumObj, out v.btnSprite, out v.levelNum, out v.yellowEvoParticle);
        v.vipBtn = Obj(p, "vipButton");
        v.vipSprite = Sprite(v.vipBtn, "vipCard");
        v.buyVipLable = Child<UILabel>(v.vipBtn, "price");
        v.vipButtonLableSprite = Sprite(v.vipBtn, "word");
        v.chestZHE_ZHAO = Obj(p, "mask", false);
        v.chest = Obj(p, "chest", false);
        v.chestTWP = Off(v.chest.AddComponent<TweenPosition>());
        v.chestItem = Chest(v.chest);
        // Delay in seconds before the coin moment.
        v.showCoinDely = 0.5f;
        // The card panel sits under the victory view, hidden until the chest is gone.
        v.cardSystem = CardPanel(p).gameObject;
        return p;
    }

    // four face-down cards: a click opens one (its turn calls back at the side and at the end), then the rest
    static EndShowRewardCard CardPanel(GameObject parent)
    {
        GameObject system = Obj(parent, "cards", false);
        EndShowRewardCard cards = system.AddComponent<EndShowRewardCard>();
        cards.cardPanel = system;
        cards.card = new GameObject[4];
        cards.lightCardParticle = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject card = cards.card[i] = Obj(system, "card" + i);
            // Cards are 200 apart from x = -300, at -300, -100, 100 and 300.
            card.transform.localPosition = new Vector3(200f * i - 300f, 0f, 0f);
            card.AddComponent<BoxCollider>();
            Off(card.AddComponent<TweenPosition>());
            TweenRotation turn = Off(card.AddComponent<TweenRotation>());
            // The turn ends at 90° about y, with the card edge-on. onFinished then calls
            // ChangeFrontBackGround with the card's parts.
            turn.to = new Vector3(0f, 90f, 0f);
            GameObject front = Sprite(card, "front").gameObject, back = Sprite(card, "back").gameObject, gain = Sprite(card, "gain").gameObject;
            GameObject count = Obj(card, "count");
            GameObject digit = Sprite(count, "n", "num0").gameObject;
            count.AddComponent<UINum>();
            // A click calls OpenOneCard with the card, its front, back, gain sprite and count
            // digit, in the order the view's method takes them.
            card.AddComponent<UIButton>().onClick.Add(Call(cards, "OpenOneCard", card, front, back, gain, digit));
            turn.onFinished.Add(Call(cards, "ChangeFrontBackGround", card, front, back, gain, digit));
            cards.lightCardParticle[i] = Obj(card, "light");
        }
        cards.particleTouch = EngineHost.NewPrefab("touchFx");
        cards.getAllAndCloseBtn = Obj(system, "buttons", false);
        cards.getAllButton = Obj(cards.getAllAndCloseBtn, "getAll");
        cards.getAllButtonLableSprite = Sprite(cards.getAllButton, "word");
        cards.costSprite = Obj(system, "cost", false);
        cards.cardMovePoint = Obj(system, "bag").transform;
        // The cards fly to the bag, 300 below the centre; the card test checks that card 0 ends
        // there.
        cards.cardMovePoint.localPosition = new Vector3(0f, -300f, 0f);
        cards.cardSureBar = Obj(system, "sureBar", false);
        cards.itemSprite = Sprite(cards.cardSureBar, "item");
        GameObject barCount = Obj(cards.cardSureBar, "count");
        cards.countNum = Sprite(barCount, "n", "num0");
        barCount.AddComponent<UINum>();
        return cards;
    }

    static GameObject EndFailPrefab()
    {
        EndFailView v = View<EndFailView>("EndFailView");
        GameObject p = v.gameObject;
        v.stars = new[] { Obj(p, "star0", false), Obj(p, "star1", false), Obj(p, "star2", false) };
        v.missionInfo = Child<UILabel>(p, "missionInfo");
        v.shiJianSai = Obj(p, "time", false);
        v.jingSuSai = Obj(p, "race", false);
        v.shouJiSai = Obj(p, "collect", false);
        v.nengLiangSai = Obj(p, "energy", false);
        v.time = Num(v.shiJianSai, "n");
        v.rank = Num(v.jingSuSai, "n");
        v.shouJiCount = Num(v.shouJiSai, "n");
        v.distance = Num(v.nengLiangSai, "n");
        v.score = Num(p, "score");
        v.logo = Obj(p, "logo");
        Off(v.logo.AddComponent<TweenScale>());
        v.logoParticle = Obj(p, "logoFx", false);
        v.logoParticle.AddComponent<ParticleSystem>();
        v.lastTween = new[] { Off(Child<TweenPosition>(p, "buttons")) };
        v.missionTxtLab = Template<UILabel>("missionText");
        v.missionSpritelab = Template<LevelInfoViewMissionLabItem>("missionIcon");
        v.missionParent = Obj(p, "missions").transform;
        v.missionLab = new[] { Obj(p, "missionPos0"), Obj(p, "missionPos1") };
        PushButton(p, out v.upgradeButton, out v.wantStrongButton, out v.levelNumObj, out v.btnSprite, out v.levelNum, out v.yellowEvoParticle);
        return p;
    }

    static GameObject PhoneMoneyStartPrefab()
    {
        GetPhoneMoneyStartView v = View<GetPhoneMoneyStartView>("GetPhoneMoneyStartView");
        v.selfTrans = Obj(v.gameObject, "self").transform;
        v.upLevelButton = Obj(v.selfTrans.gameObject, "upLevel");
        return v.gameObject;
    }

    static GameObject PhoneMoneyEndPrefab()
    {
        GetPhoneMoneyEndView v = View<GetPhoneMoneyEndView>("GetPhoneMoneyEndView");
        GameObject p = v.gameObject;
        // The credit panel starts hidden, and the end test expects it shown once the credit is
        // collected.
        v.selfTrans = Obj(p, "self", false).transform;
        v.phoneMoneyLable = Child<UILabel>(v.selfTrans.gameObject, "phoneMoney");
        // {0} takes the credit won; the end test expects 5.
        v.phoneMoneyLableTxt = "本次获得话费{0}元";
        v.upLevelButton = Obj(v.selfTrans.gameObject, "upLevel");
        v.chestZHE_ZHAO = Obj(p, "mask", false);
        v.chest = Obj(p, "chest", false);
        v.chestTWP = Off(v.chest.AddComponent<TweenPosition>());
        v.chestItem = Chest(v.chest);
        v.phoneMoneyObj = Obj(p, "gotPhoneMoney", false);
        v.phoneMoneyObjLable = Child<UILabel>(v.phoneMoneyObj, "count");
        return p;
    }

    static GameObject PhoneMoneyGoOnPrefab()
    {
        GetPhoneMoneyActionAdvanceView v = View<GetPhoneMoneyActionAdvanceView>("GetPhoneMoneyActionAdvanceView");
        v.totalMoneyLable = Child<UILabel>(v.gameObject, "total");
        v.surplusTimesLable = Child<UILabel>(v.gameObject, "times");
        v.costSprite = Sprite(v.gameObject, "costIcon");
        v.costLable = Child<UILabel>(v.gameObject, "cost");
        // Cost sprite names for coin and diamond; the continue test expects the diamond one.
        v.costSpriteNameCoin = "coin";
        v.costSpriteNameDiamond = "diamond";
        v.goOnButton = Obj(v.gameObject, "goOn");
        return v.gameObject;
    }

    // the HUD with its phone-credit counter
    static GameObject GameViewPrefab()
    {
        // Builds on the HUD prefab from the HUD tests and adds the credit counter, hidden.
        GameObject p = HudTests.GameViewPrefab();
        GameView v = p.GetComponent<GameView>();
        v.HuaFeiObj = Obj(p, "phoneMoney", false);
        v.HuaFeiLable = Child<UILabel>(v.HuaFeiObj, "count");
        v.huaFeiTxt = "话费:{0}元";
        return p;
    }

    // the big wheel's star (dark and lit) and the star flying to it, loaded from Resources/UI
    static void WheelStarResources()
    {
        GameObject star = EngineHost.NewPrefab("FiveStar");
        Obj(star, "BlackFiveStar");
        Obj(star, "YellowFiveStar", false).AddComponent<Animation>();
        // Registered under the path the wheel loads it from. Lit looks under each FiveStar_i for
        // its YellowFiveStar.
        EngineHost.AddResource("UI/FiveStar", star);
        GameObject fly = EngineHost.NewPrefab("FlyStar");
        fly.SetActive(false);
        fly.AddComponent<UISprite>();
        fly.AddComponent<UIBigWheelFlyStar>();
        EngineHost.AddResource("UI/FlyStar", fly);
    }

    static GameObject WheelPrefab()
    {
        UIBigWheelMainPanel v = View<UIBigWheelMainPanel>("UIBigWheelMainPanel");
        GameObject p = v.gameObject;
        v.fivestarObj = Obj(p, "stars");
        v.HadThisItemLabel = Obj(p, "hadThis", false);
        v.StartButtonObj = Obj(p, "start");
        GameObject effects = Obj(p, "rewardFx");
        UIBigWheelRewardEffect fx = effects.AddComponent<UIBigWheelRewardEffect>();
        fx.bg_guang = Obj(effects, "glow");
        fx.bg_guang.AddComponent<Animation>().clip = EngineHost.NewAnimationClip("glow", 1f);
        fx.flashlight1 = Sprite(effects, "flash1");
        fx.flashlight1.gameObject.AddComponent<Animation>();
        fx.flashlight2 = Sprite(effects, "flash2");
        fx.flashlight2.gameObject.AddComponent<Animation>();
        // The prize's icon, name, count and effects; the tests read the name after each refresh
        // and win.
        v.m_RewardInfo = new RewardInfo { RewardItem = Sprite(p, "reward").transform, RewardName = Child<UILabel>(p, "rewardName"), NumLabel = Child<UILabel>(p, "rewardNum"), Effects = effects };
        v.m_CostInfo = new CostInfo { daibi_sprite = Sprite(p, "costIcon"), daibi_num = Child<UILabel>(p, "cost"), FreeLabel = Child<UILabel>(p, "free") };
        v.m_TopInfo = new TopInfo
        {
            daibiInfo_1 = new DaiBiInfo { daibi_sprite = Sprite(p, "coinIcon"), daibi_num = Child<UILabel>(p, "coins") },
            daibiInfo_2 = new DaiBiInfo { daibi_sprite = Sprite(p, "payIcon"), daibi_num = Child<UILabel>(p, "pays") },
        };
        v.m_PlayerInfo = new PlayerInfo { PlayInfoObj = Obj(p, "player", false) };
        v.m_PlayerInfo.playerId = Child<UILabel>(v.m_PlayerInfo.PlayInfoObj, "id");
        v.isUseRefresh = true;
        v.m_RefreshLine = new RefreshLine { RefreshLineObj = Obj(p, "refresh", false) };
        v.m_RefreshLine.refreshNum = Child<UILabel>(v.m_RefreshLine.RefreshLineObj, "price");
        // A refresh costs 500 coins; the wheel test sees 1000 go to 500.
        v.RefreshCostNum = 500;
        v.m_BroadCastPanel = new BroadCastPanel { BroadCastPanelObj = Obj(p, "broadcast", false) };
        v.m_BroadCastPanel.showInfo = Child<UILabel>(v.m_BroadCastPanel.BroadCastPanelObj, "text");
        v.WheelsObj = Obj(p, "wheel");
        // Eight slots, each with the star, sign and number sprites the wheel fills in.
        v.WheelList = new Wheel[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject slot = Obj(v.WheelsObj, "slot" + i);
            v.WheelList[i] = new Wheel { starsprite = Sprite(slot, "star"), signsprite = Sprite(slot, "sign"), numsprite = Sprite(slot, "num") };
        }
        v.BigWheelObj = Obj(p, "bigWheel");
        Clips(v.BigWheelObj, "bigWheelClick");
        v.AlertTipLabel = Child<UILabel>(p, "alert");
        v.timesLable = Child<UILabel>(p, "times");
        v.RotMaxSpeed = 30f;
        v.deltaTime = 1f;
        v.BigWheelDengSpeed = 5;
        v.FlyStarEffectPanel = Child<UIPanel>(p, "flyStars");
        // With these, the star-buying panel opens after the first spin in the wheel test.
        v.buyStarChance = 100;
        v.SetShowChanceNeedPlayTimes = 1;
        v.ChanceComeEffectObj = Obj(p, "chanceFx", false);
        return p;
    }

    static GameObject WheelHintPrefab()
    {
        UIBigWheelHintPanel v = View<UIBigWheelHintPanel>(UIPanelName.UIBigWheelHintPanel);
        v.FreeItemName1 = Child<UILabel>(v.gameObject, "name1");
        v.FreeItemName2 = Child<UILabel>(v.gameObject, "name2");
        v.FreeItemNum = Child<UILabel>(v.gameObject, "num");
        v.FreeItemSprite1 = Sprite(v.gameObject, "icon1");
        v.FreeItemSprite2 = Sprite(v.gameObject, "icon2");
        v.FreeItemSprite3 = Sprite(v.gameObject, "icon3");
        return v.gameObject;
    }

    static GameObject WheelBuyStarPrefab()
    {
        UIBigWheelBuyStarPanel v = View<UIBigWheelBuyStarPanel>(UIPanelName.UIBigWheelBuyStarPanel);
        v.BuyStarFiveStars = Obj(v.gameObject, "stars");
        v.priceNum = Child<UILabel>(v.gameObject, "price");
        v.buyButtonLableSprite = Sprite(v.gameObject, "word");
        return v.gameObject;
    }

    static GameObject WheelBigWinPrefab()
    {
        UIBigWheelBigWinPanel v = View<UIBigWheelBigWinPanel>(UIPanelName.UIBigWheelBigWinPanel);
        v.rewardItemSprite = Sprite(v.gameObject, "icon");
        v.rewardItemName = Child<UILabel>(v.gameObject, "name");
        v.HintLabel = Child<UILabel>(v.gameObject, "hint");
        return v.gameObject;
    }

    static bool[] Lit(GameObject stars)
    {
        bool[] lit = new bool[stars.transform.childCount];
        // The children must be named FiveStar_0 onward, each with a YellowFiveStar child whose
        // active state means lit.
        for (int i = 0; i < lit.Length; i++) lit[i] = stars.transform.Find("FiveStar_" + i).Find("YellowFiveStar").gameObject.activeSelf;
        return lit;
    }

    EndVictoryView OpenVictory(int levelId, int starCount, int score, int gold = 0)
    {
        // The ended run is set up before the root so the view finds it when it opens. Three frames
        // let it open and start.
        RunEnded(levelId, starCount, score, gold);
        UiRoot(levelId, EndVictoryPrefab());
        PortMgr.portUI.OpenView("EndVictoryView", "GameView");
        EngineHost.Step(3);
        return UIManager.FindOpenView("EndVictoryView").GetComponent<EndVictoryView>();
    }

    /// <summary>
    /// true takes in inactive children too, since the reward rows start hidden.
    /// </summary>
    static string[] Labels(Transform parent) { return Array.ConvertAll(parent.GetComponentsInChildren<UILabel>(true), Text); }

    static string[] Sprites(Transform parent) { return Array.ConvertAll(parent.GetComponentsInChildren<UISprite>(true), s => s.spriteName); }

    // ---- the tests -----------------------------------------------------------------------------------------------

    [Fact]
    public void AWonLevelShowsScoreStarsAndDropsOpensTheChestSellsVipAndGoingOnPaysTheDropsAndGoesToTheMenu()
    {
        // No VIP, 5000 coins, and weapon 1100 selected but not held.
        SetCount(DataItemID.vip, 0);
        SetCount(DataItemID.coin, 5000);
        SetCount(1100, 0);
        Keep(1000, DataItemID.diamond, DataItemID.physical);    // dropped, or the VIP's gifts
        GameDataManager.setVal(G_DataType.SELECT_WEAPON, 1100);
        SetSecret("SetFirstPlayGetWeapon", 0);                 // the first win
        SetStar(1, 2);                                          // LevelMgr.GameEnd saved the run's two stars
        // Level 1 is won with two stars and a score of 6000, with 49 coins picked up.
        EndVictoryView view = OpenVictory(1, 2, 6000, 49);

        // the level's drops at two stars, and what the next VIP tier would add
        Assert.False(view.normolParent.gameObject.activeSelf);
        string[] counts = Labels(view.normolLableTrans);
        Assert.Equal("item_2", Sprites(view.normolTrans)[0]);
        // Each count label is "x" followed by the number; the first drop is coins, somewhere
        // between 100 and 150.
        int coins = int.Parse(counts[0].Substring(1));
        Assert.InRange(coins, 100, 150);
        // The next VIP tier's gifts are shown before it is bought.
        Assert.Equal(new[] { "x60", "x1" }, Labels(view.vipParent));
        Assert.Equal("GoldVipReward", view.vipSprite.spriteName);
        Assert.Equal(6000, GameDataManager.getVali(G_DataType.LAST_SCORE));
        Assert.Equal(2, GameDataManager.getVali(G_DataType.LAST_STARS));

        // the stars' animation: each star pops and its tween's end brings the next, as many as the run won
        view.StartToShowStars();
        // One second covers the stars' 0.2 s pop tweens in turn.
        EngineHost.RunFor(1f);
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(view.stars, s => s.activeSelf));

        // the coins' moment: the first win gives the chosen weapon, the chest rolls in, the drops and score show
        Assert.True(view.normolParent.gameObject.activeSelf);
        Assert.Equal("6000", Digits(view.finalScoreNum));
        Assert.Equal(1, DataItemCenter.GetItemCount(1100));
        Assert.True(view.chestZHE_ZHAO.activeSelf);
        Assert.True(view.chestItem.ani["roll"].enabled);
        // Opening waits until the chest has landed.
        view.OpenChest();                                       // not down yet: it stays rolling
        Assert.False(view.chestItem.ani["open"].enabled);
        view.ChestDown();
        view.OpenChest();
        Assert.True(view.chestItem.ani["open"].enabled);
        // HideChest hides the chest and shows the cards.
        view.chestItem.HideChest();
        Assert.False(view.chest.activeSelf);
        Assert.True(view.cardSystem.activeSelf);

        // VIP: the charge refused changes nothing; paid, the tier's gifts are given and the next tier's shown
        int charges = Java.PaymentJoy.charges.Count;
        view.OnGetVipClick();
        // Charge 11 is requested; refused, item 803 is not given.
        Assert.Equal(new[] { 11 }, Java.PaymentJoy.charges.GetRange(charges, 1));
        Assert.Equal(0, DataItemCenter.GetItemCount(803));
        Java.PaymentJoy.AnswerNextChargePaid();
        view.OnGetVipClick();
        Assert.Equal(1, DataItemCenter.GetItemCount(803));
        // A frame after paying, the next tier is shown; the normal drops' counts are unchanged.
        EngineHost.Step();
        Assert.Equal("WhiteGoldVipReward", view.vipSprite.spriteName);
        Assert.Equal(new[] { "x80", "x1" }, Labels(view.vipParent));
        Assert.Equal(counts, Labels(view.normolLableTrans));

        // going on pays the coins picked up in the run and the drops, and goes back to the menu
        int before = DataItemCenter.GetItemCount(DataItemID.coin);
        // Going on adds the 49 picked up and the rolled coin drop, then points the loader at the
        // menu scene.
        view.OnGoOnClick();
        EngineHost.Step();
        Assert.Equal(before + 49 + coins, DataItemCenter.GetItemCount(DataItemID.coin));
        Assert.Null(UIManager.FindOpenView("EndVictoryView"));
        Assert.Equal(Loader.menuScene, Loader.GetLevel());
        // The menu scene loads within 500 frames.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500));
    }

    [Fact]
    public void ThePickedCardTurnsAndGivesItsItemOnceAndAllCardsArePaidThroughTheShop()
    {
        SetCount(1150, 1);                                      // level 1 is the furthest won: its first card is the fragment
        SetCount(DataItemID.vip, 0);
        SetCount(1000, 0);
        SetCount(DataItemID.coin, 0);
        SetCount(DataItemID.diamond, 0);
        SetCount(DataItemID.physical, 0);
        Keep(1200);                                             // what "all cards" sells
        SetSecret("SetFirstPlayGetWeapon", 1);
        // Level 1 is won with three stars and a score of 9000, with no coins picked up. The
        // first-win weapon was already given.
        EndVictoryView view = OpenVictory(1, 3, 9000);
        // One second passes before the chest's end is forced.
        EngineHost.RunFor(1f);
        view.chestItem.HideChest();                             // the chest's opening ends: the cards
        EndShowRewardCard cards = view.cardSystem.GetComponent<EndShowRewardCard>();
        EngineHost.Step();

        // the picked card turns to its side, shows the item, turns back, and the bar tells what was won
        GameObject picked = cards.card[1];
        // OnClick is sent as a tap would be. The item is given at once and every card's collider
        // is turned off, so no second card can be opened.
        picked.SendMessage("OnClick");
        Assert.Equal(1, DataItemCenter.GetItemCount(1000));
        Assert.All(cards.card, c => Assert.False(c.GetComponent<BoxCollider>().enabled));
        // 2.5 s covers the turn to the side and back.
        EngineHost.RunFor(2.5f);
        Assert.Equal("item1000", picked.transform.Find("gain").GetComponent<UISprite>().spriteName);
        Assert.Equal("P1", Digits(picked.transform.Find("count")));
        // The picked card has moved from index 1 to the last index of card.
        Assert.Same(picked, cards.card[3]);
        Assert.True(cards.cardSureBar.activeSelf);
        Assert.Equal("item1000", cards.itemSprite.spriteName);

        // the others turn up; "all cards" is a charge: refused, nothing more is given
        cards.OnClickButtonSureBar();
        // In 1.5 s the others turn up; the bar hides and the get-all buttons and the cost show.
        EngineHost.RunFor(1.5f);
        Assert.False(cards.cardSureBar.activeSelf);
        Assert.True(cards.getAllAndCloseBtn.activeSelf);
        Assert.True(cards.costSprite.activeSelf);
        string[] shown = Array.ConvertAll(cards.card, c => c.transform.Find("gain").GetComponent<UISprite>().spriteName);
        // The four faces in sorted order: the won 1000 and the other drops, 1, 2 and 240.
        Assert.Equal(new[] { "item1", "item1000", "item2", "item240" }, new SortedSet<string>(shown));
        int charges = Java.PaymentJoy.charges.Count;
        cards.GetAllCard();
        // Charge 4 is requested; refused, every count stays as it was.
        Assert.Equal(new[] { 4 }, Java.PaymentJoy.charges.GetRange(charges, 1));
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { DataItemCenter.GetItemCount(1000), DataItemCenter.GetItemCount(DataItemID.coin),
            DataItemCenter.GetItemCount(DataItemID.diamond), DataItemCenter.GetItemCount(DataItemID.physical) });
        Assert.True(cards.getAllButton.activeSelf);

        // paid: the three shown are given, the cards fly to the bag and the panel gives way to the push
        Java.PaymentJoy.AnswerNextChargePaid();
        cards.GetAllCard();
        // Paid: 200 coins, 5 diamonds and 5 physical are given, and 1000 stays at 1, so only the
        // three not yet won are paid.
        Assert.Equal(new[] { 1, 200, 5, 5 }, new[] { DataItemCenter.GetItemCount(1000), DataItemCenter.GetItemCount(DataItemID.coin),
            DataItemCenter.GetItemCount(DataItemID.diamond), DataItemCenter.GetItemCount(DataItemID.physical) });
        Assert.False(cards.getAllButton.activeSelf);
        // 1.1 s lets the cards reach the bag, and the panel and mask close.
        EngineHost.RunFor(1.1f);
        Assert.Equal(cards.cardMovePoint.localPosition, cards.card[0].transform.localPosition);
        Assert.False(view.cardSystem.activeSelf);
        Assert.False(view.chestZHE_ZHAO.activeSelf);
    }

    [Fact]
    public void ALostRaceShowsItsResultPushesTheNextUpgradeAndGoesBackToTheMenu()
    {
        // Role 100 is at level 2, snowboard 960 at 1, and weapon 1100 at 5 and held.
        GameDataManager.setVal(G_DataType.SELECT_PLAYER, 100);
        GameDataManager.setVal(G_DataType.SELECT_SNOWBOARD, 960);
        GameDataManager.setVal(G_DataType.SELECT_WEAPON, 1100);
        SetLevel(100, 2);
        SetLevel(960, 1);
        SetLevel(1100, 5);
        SetCount(1100, 1);
        // Level 2 is lost with no stars and a score of 1234.
        RunEnded(2, 0, 1234);
        UiRoot(2, EndFailPrefab());
        PortMgr.portUI.OpenView("EndFailView", "GameView");
        EngineHost.Step(3);
        EndFailView view = UIManager.FindOpenView("EndFailView").GetComponent<EndFailView>();

        // the race's panel: the goal, the score
        Assert.Equal("任务目标: ", view.missionInfo.text);
        Assert.True(view.jingSuSai.activeSelf);
        Assert.False(view.shiJianSai.activeSelf);
        Assert.Equal("星星要求", view.missionParent.GetComponentInChildren<UILabel>().text);
        Assert.Equal("1234", Digits(view.score));
        // The score is also saved as the last distance.
        Assert.Equal(1234, GameDataManager.getVali(G_DataType.HOP_DISTANCE_LAST_TIME));

        // the push: the role is 3 levels from the top; all at the top, the weapon can still evolve; then nothing
        Assert.True(view.upgradeButton.activeSelf);
        Assert.Equal("upgrade_word", view.btnSprite.spriteName);
        Assert.Equal("3", Digits(view.levelNum));
        SetLevel(100, 5);
        SetLevel(960, 5);
        view.gameObject.SetActive(false);                       // back from the upgrade screen
        view.gameObject.SetActive(true);
        Assert.Equal("EvolutionGreen", view.btnSprite.spriteName);
        Assert.True(view.yellowEvoParticle.activeSelf);
        Assert.False(view.levelNumObj.activeSelf);
        // Once the weapon is no longer held, nothing is left to push and the button hides.
        SetCount(1100, 0);
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        Assert.False(view.upgradeButton.activeSelf);

        view.OnGoOnClick();
        EngineHost.Step();
        Assert.Null(UIManager.FindOpenView("EndFailView"));
        Assert.Equal(0, GameDataManager.getVali(G_DataType.SELECT_WEAPON));    // the weapon no longer owned is put down
        Assert.Equal(Loader.menuScene, Loader.GetLevel());
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500));
    }

    [Fact]
    public void ThePhoneCreditGameStartsTheEventLevelSellsAContinueAndItsEndKeepsTheScoreAndShowsTheCredit()
    {
        // 7 credits beforehand, so the reset to 0 shows.
        SetCount(Commodity.GET_PHONE_MONEY, 7);
        SetCount(DataItemID.diamond, 10);
        Keep(100);                                              // the continue's purchase adds one (SDKBuy adds what it sells)

        // the level screen's phone-credit button: the credit counter starts at 0, the event level is set, the game loads
        UiRoot(0, PhoneMoneyStartPrefab());
        GetPhoneMoneyStartView start = UIManager.OpenView("GetPhoneMoneyStartView", "None").GetComponent<GetPhoneMoneyStartView>();
        EngineHost.Step();
        Assert.Equal(0, DataItemCenter.GetItemCount(Commodity.GET_PHONE_MONEY));
        // The button sets the event game type and event level 1001 on LevelMgr, and points the
        // loader at the game scene.
        start.OnClickLevelInPhoneMoneyGame();
        Assert.Equal(LevelGameType.LevelGameTypeEvent, PortMgr.portGame.LevelGetLevelGameType());
        Assert.Equal(1001, levelMgr.currLevelVO.levelId);
        Assert.Equal(Loader.gameScene, Loader.GetLevel());
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.gameScene, 500));

        // the game scene: the HUD counts the credit picked up
        GameObject ui = UiRoot(1001, GameViewPrefab(), PhoneMoneyGoOnPrefab(), PhoneMoneyEndPrefab());
        UIManager.OpenView(GameView.GameViewName);
        EngineHost.Step(2);
        LevelCollectVO[] credit = { new LevelCollectVO { type = LevelStarType.Recharge, curr = 5, total = 30 } };
        // The collect update runs for two frames. The HUD keeps the latest count, 5, and does not
        // add the two.
        for (int frame = 0; frame < 2; frame++, EngineHost.Step()) PortMgr.portUI.GameViewSetCollect(credit);   // the level's logic, each frame
        Assert.Equal(5, GameView.instance.GetHuaFeiCount());

        // the run is over: the level's logic pauses and offers to go on, for 20 diamonds; short, nothing happens; paid, it goes on
        RunEnded(1001, 1, 3000);
        PauseManager.Instance.SetPause(true);
        PortMgr.portUI.GameViewGameEndBuyView(LevelType.关卡手机充值);
        GetPhoneMoneyActionAdvanceView goOn = UIManager.FindOpenView("GetPhoneMoneyActionAdvanceView").GetComponent<GetPhoneMoneyActionAdvanceView>();
        // The labels show a total credit of 5, 2 continues left and a cost of 20.
        Assert.Equal(new[] { "5", "2", "20" }, new[] { goOn.totalMoneyLable.text, goOn.surplusTimesLable.text, goOn.costLable.text });
        Assert.Equal("diamond", goOn.costSprite.spriteName);
        goOn.OnClickGoOnGame();
        Assert.Same(goOn.gameObject, UIManager.GetFirstView());
        Assert.True(PauseManager.Pause);
        SetCount(DataItemID.diamond, 25);
        goOn.OnClickGoOnGame();
        // 25 − 20 leaves 5 diamonds, and the offer closes with the game unpaused.
        Assert.Equal(5, DataItemCenter.GetItemCount(DataItemID.diamond));
        Assert.Null(UIManager.FindOpenView("GetPhoneMoneyActionAdvanceView"));
        Assert.False(PauseManager.Pause);

        // the second time (one left), ending keeps the credit
        PauseManager.Instance.SetPause(true);
        PortMgr.portUI.GameViewGameEndBuyView(LevelType.关卡手机充值);
        goOn = UIManager.FindOpenView("GetPhoneMoneyActionAdvanceView").GetComponent<GetPhoneMoneyActionAdvanceView>();
        Assert.Equal("1", goOn.surplusTimesLable.text);
        goOn.OnClickEndGame();
        Assert.Equal(5, DataItemCenter.GetItemCount(Commodity.GET_PHONE_MONEY));
        Assert.Null(UIManager.FindOpenView("GetPhoneMoneyActionAdvanceView"));
        Assert.False(PauseManager.Pause);

        // the end: the score and stars kept, the chest lands and opens on the credit won
        PortMgr.portUI.OpenView("GetPhoneMoneyEndView", "GameView");
        EngineHost.Step(2);
        GetPhoneMoneyEndView end = GetPhoneMoneyEndView.instance;
        Assert.Equal("本次获得话费5元", end.phoneMoneyLable.text);
        // The end screen saves the score of 3000 and the 1 star as the level's win values.
        Assert.Equal(3000, GameDataManager.getVali(G_DataType.LEVEL_WIN_SCORE));
        Assert.Equal(1, GameDataManager.getVali(G_DataType.LEVEL_WIN_STARS));
        Assert.True(end.chestItem.ani["roll"].enabled);
        end.ChestDown();
        end.OpenChest();
        Assert.True(end.chestItem.ani["open"].enabled);
        end.chestItem.HideChest();
        Assert.False(end.chest.activeSelf);
        Assert.Equal("5", end.phoneMoneyObjLable.text);
        end.OnClickGetPhoneMoney();
        // Collecting the credit shows a toast under the alert panel and hides the credit panel.
        Assert.Contains("恭喜获得话费×5", Labels(ui.GetComponent<UIManager>().alertPanel.transform));
        Assert.False(end.phoneMoneyObj.activeSelf);
        Assert.True(end.selfTrans.gameObject.activeSelf);
        // OnClickEnd points the loader back at the menu scene.
        end.OnClickEnd();
        Assert.Equal(Loader.menuScene, Loader.GetLevel());
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500));
    }

    [Fact]
    public void TheBigWheelSpinsForItsCostLandsByTheChancesFillsItsStarsAndGivesItsPrize()
    {
        // The wheel writes these prefs, so they are saved for Dispose.
        KeepPrefs("BigWheel.curlevel", "BigWheel.curIndex", "BigWheelManager.1", "BigWheelManager.2", "BigWheelManager.0.Hint",
            "BigWheelCompetitionVersion.0");
        SetPref("BigWheelManager.0.Free", "0");                 // never spun
        SetCount(DataItemID.coin, 1000);
        SetCount(DataItemID.diamond, 0);
        SetCount(Commodity.GET_PHONE_MONEY, 0);
        SetCount(1000, 0);
        SetCount(300, 0);
        WheelStarResources();
        GameObject keeper = Add("UIBigWheelManager");           // kept across scenes; its configs load as it wakes
        // The manager is built inactive so isUseBroadCast and BroadCast_MaxTime are set before it
        // wakes.
        keeper.SetActive(false);
        UIBigWheelManager manager = keeper.AddComponent<UIBigWheelManager>();
        manager.isUseBroadCast = true;
        manager.BroadCast_MaxTime = 3;
        keeper.SetActive(true);
        UiRoot(0, PhoneMoneyStartPrefab(), WheelPrefab(), WheelHintPrefab(), WheelBuyStarPrefab(), WheelBigWinPrefab());
        GetPhoneMoneyStartView start = UIManager.OpenView("GetPhoneMoneyStartView", "None").GetComponent<GetPhoneMoneyStartView>();
        EngineHost.Step();

        // the phone-credit screen's wheel: the prize, the first spin free, the wheel's steps; the hint of the free item
        start.OnClick_ZhuanPan();
        // The wheel button hides the start screen's panel and opens the wheel: 10 spins left, the
        // base prize, a free first spin and no stars lit.
        Assert.False(start.selfTrans.gameObject.activeSelf);
        UIBigWheelMainPanel wheel = UIBigWheelMainPanel.instance;
        Assert.Equal("还剩：10次", wheel.timesLable.text);
        Assert.Equal("基础", wheel.m_RewardInfo.RewardName.text);
        Assert.True(wheel.m_CostInfo.FreeLabel.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, false, false, false }, Lit(wheel.fivestarObj));
        // [0..3] takes the first three slots' number sprites.
        Assert.Equal(new[] { "zhuanpan_font_red_1", "zhuanpan_font_green_1", "zhuanpan_font_red_2" },
            Array.ConvertAll(wheel.WheelList, w => w.numsprite.spriteName)[0..3]);
        Assert.Equal("zhuanpan_font_green_-", wheel.WheelList[1].signsprite.spriteName);
        UIBigWheelHintPanel hint = UIManager.FindOpenView(UIPanelName.UIBigWheelHintPanel).GetComponent<UIBigWheelHintPanel>();
        Assert.Equal(new[] { "免费抽卡", "10" }, new[] { hint.FreeItemName1.text, hint.FreeItemNum.text });
        hint.OnHintOKClick();
        Assert.Null(UIManager.FindOpenView(UIPanelName.UIBigWheelHintPanel));
        Assert.Equal("1", PlayerPrefs.GetString("BigWheelManager.0.Hint"));

        // a made-up winner is broadcast now and then
        EngineHost.RunFor(3f);
        Assert.True(wheel.m_BroadCastPanel.BroadCastPanelObj.activeSelf);
        Assert.Matches(@"^玩家：\*{7}\d{4}在话费赛转盘中获得了话费x10!$", wheel.m_BroadCastPanel.showInfo.text);

        // refreshing the prize for 500 coins: the competition's other wheel; a second press while the prize fades is ignored
        wheel.OnRefreshClick();
        wheel.OnRefreshClick();
        // Only one 500 is taken: 1000 to 500.
        Assert.Equal(500, DataItemCenter.GetItemCount(DataItemID.coin));
        EngineHost.RunFor(1f);
        Assert.Equal("碎片1", wheel.m_RewardInfo.RewardName.text);

        // the free spin: the first star's chances land on slot 2 (+2); a star may then be bought for 20 diamonds
        wheel.OnBigWheelStartClick();
        Assert.Equal(BigWheelState.Wheeling, wheel.bigWheelState);
        Assert.False(wheel.StartButtonObj.activeSelf);
        Assert.True(EngineHost.RunUntil(() => wheel.bigWheelState == BigWheelState.Wheelend, 500));
        // Slots sit 45° apart. Landing on slot 2 leaves a z rotation of −(337.5 − 45 × 2) =
        // −247.5°.
        Assert.InRange(Quaternion.Angle(Quaternion.Euler(0f, 0f, -(337.5f - 45f * 2)), wheel.WheelsObj.transform.localRotation), 0f, 0.01f);
        // Waits 2.1 s for the flying star.
        EngineHost.RunFor(2.1f);
        Assert.Equal(new[] { true, true, false, false, false }, Lit(wheel.fivestarObj));
        Assert.Equal("还剩：9次", wheel.timesLable.text);
        UIBigWheelBuyStarPanel buyStar = UIManager.FindOpenView(UIPanelName.UIBigWheelBuyStarPanel).GetComponent<UIBigWheelBuyStarPanel>();
        Assert.Equal("20", buyStar.priceNum.text);
        Assert.Equal(new[] { true, true, false, false, false }, Lit(buyStar.BuyStarFiveStars));
        buyStar.OnBuyStarOKClick();                             // no diamonds
        Assert.NotNull(UIManager.FindOpenView(UIPanelName.UIBigWheelBuyStarPanel));
        SetCount(DataItemID.diamond, 20);
        buyStar.OnBuyStarOKClick();
        Assert.Null(UIManager.FindOpenView(UIPanelName.UIBigWheelBuyStarPanel));
        // The 20 diamonds are spent and two more stars light, four of five.
        Assert.Equal(0, DataItemCenter.GetItemCount(DataItemID.diamond));
        EngineHost.RunFor(2f);
        Assert.Equal(new[] { true, true, true, true, false }, Lit(wheel.fivestarObj));

        // the next spin costs 1000 coins: short, coins are offered for money (refused); then the last star's chances
        // land on slot 0 (+1), the wheel is full: its prize is given and the big win shown
        Assert.Equal("1000", wheel.m_CostInfo.daibi_num.text);
        int charges = Java.PaymentJoy.charges.Count;
        wheel.OnBigWheelStartClick();
        // Short of coins, the wheel stays at Wheelstart and one charge is requested.
        Assert.Equal(BigWheelState.Wheelstart, wheel.bigWheelState);
        Assert.Equal(charges + 1, Java.PaymentJoy.charges.Count);
        SetCount(DataItemID.coin, 1500);
        wheel.OnBigWheelStartClick();
        // 1500 − 1000 leaves 500, and the spin goes ahead.
        Assert.Equal(500, DataItemCenter.GetItemCount(DataItemID.coin));
        Assert.True(EngineHost.RunUntil(() => wheel.bigWheelState == BigWheelState.Wheelend, 500));
        // The prize is given when the wheel stops: one of item 1000.
        Assert.Equal(1, DataItemCenter.GetItemCount(1000));
        EngineHost.RunFor(2.1f);
        UIBigWheelBigWinPanel bigWin = UIManager.FindOpenView(UIPanelName.UIBigWheelBigWinPanel).GetComponent<UIBigWheelBigWinPanel>();
        Assert.Equal("碎片1", bigWin.rewardItemName.text);
        Assert.False(bigWin.HintLabel.gameObject.activeSelf);
        bigWin.OnBigWinOKClick();
        EngineHost.Step();
        Assert.Null(UIManager.FindOpenView(UIPanelName.UIBigWheelBigWinPanel));
        // After the big win the stars are all unlit again.
        Assert.Equal(new[] { false, false, false, false, false }, Lit(wheel.fivestarObj));

        // back to the phone-credit screen
        wheel.OnBackClick();
        Assert.Null(UIManager.FindOpenView("UIBigWheelMainPanel"));
        Assert.True(start.selfTrans.gameObject.activeSelf);
        // Back on the start screen, its panel shows again with no click pending.
        Assert.Equal(GetPhoneMoneyStartClickType.NONE, start.clickType);
    }
}
