/*
 * Drives the offers shown when a run runs out of time or energy, and the mid-run weapon purchase,
 * against a UI root built from in-game screen prefabs made in code. The constructor saves every
 * global value the tests change: the ports, LevelMgr, item counts, the free-gift flag, the level,
 * the selected weapon, the trial flag and one weapon price. Dispose unpauses and then puts each
 * one back. Counts are changed only through SetCount, so the first old value of each id is the one
 * restored. StartRun installs the level logic the offers read, and OfferEndBuy pauses the game and
 * opens an offer the way the run's end does.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Widgets;

// The game scene's UI root (UIManager with the in-game screens' prefabs, BackBomUIInterface) and the run's side the
// offers reach: a PortGame and the LevelMgr with its level logic, as the game scene holds them.
public class EndOfRunOfferTests : System.IDisposable
{
    /// <summary>
    /// root holds the UI and game holds PortGame and LevelMgr; Dispose destroys both.
    /// </summary>
    readonly GameObject root, game;
    /// <summary>
    /// portGame and levelMgr hold the singletons these components replace, so Dispose can restore
    /// them.
    /// </summary>
    readonly IPortGame portGame;
    readonly LevelMgr levelMgr;
    /// <summary>
    /// Maps an item id to its count before the first SetCount on it.
    /// </summary>
    readonly Dictionary<int, int> counts = new Dictionary<int, int>();
    readonly int freeGift, level, weapon, weaponPrice;
    readonly string tried;
    readonly DataWeaponLevelVO weaponLevel;

    public EndOfRunOfferTests()
    {
        StartedGame.Ensure();
        portGame = PortMgr.portGame;
        levelMgr = LevelMgr.instance;
        freeGift = DataItemCenter.GetFirstBuy("freeGift", 0);
        level = GameDataManager.getVali(G_DataType.Game_Level);
        weapon = GameDataManager.getVali(G_DataType.R_Weapon);
        tried = HowinEncryption.GetPlayerPrefs("TryWeapon", "");
        // Row 11001's price is changed by the weapon test, so the row and its price are kept for
        // Dispose.
        weaponLevel = DataCenter.GetDataWeaponLevel(11001);
        weaponPrice = weaponLevel.price;
        root = new GameObject("UI Root");
        // The root is built inactive so the components' start-up runs only at SetActive(true),
        // after the view list, the alert prefab and the alert panel are filled in.
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        // These are the views UIManager can open by name, each built by a prefab method below.
        manager.viewList = new[] { GameViewPrefab(), TimeViewPrefab(), OilViewPrefab(), GiftViewPrefab(), BuyWeaponPrefab(), TryPanelPrefab() };
        manager.alertObj = EngineHost.NewPrefab("Alert");
        manager.alertObj.AddComponent<UILabel>();
        manager.alertObj.AddComponent<AlertItem>();
        manager.alertPanel = Child<UIPanel>(root, "AlertPanel");
        Child<BackBomUIInterface>(root, "BackBomUIInterface");
        root.SetActive(true);
        game = new GameObject("Game");
        game.AddComponent<PortGame>();
        game.AddComponent<LevelMgr>();
        // One frame lets the new UI and game components run their start-up before any test opens a
        // view.
        EngineHost.Step();
    }

    public void Dispose()
    {
        // A failing test can leave the game paused. Unpausing first keeps the pause flag and time
        // scale right for the next test.
        if (PauseManager.Pause) PauseManager.Instance.SetPause(false);
        Object.DestroyImmediate(root);
        Object.DestroyImmediate(game);
        PortMgr.portGame = portGame;
        LevelMgr.instance = levelMgr;
        // counts holds each id's value from before the test, however many times the test set it.
        foreach (KeyValuePair<int, int> count in counts) DataItemCenter.SetItemCount(count.Key, count.Value);
        DataItemCenter.SetFirstBuy("freeGift", freeGift);
        GameDataManager.setVal(G_DataType.Game_Level, level);
        GameDataManager.setVal(G_DataType.R_Weapon, weapon);
        HowinEncryption.SetPlayerPrefs("TryWeapon", tried);
        weaponLevel.price = weaponPrice;
    }

    void SetCount(int id, int count)
    {
        // Only the first old count per id is saved, so a second SetCount on the same id still
        // restores the original.
        if (!counts.ContainsKey(id)) counts[id] = DataItemCenter.GetItemCount(id);
        DataItemCenter.SetItemCount(id, count);
    }

    // LevelMgr.StartGame's level logic for the chosen level, with the state the offers read
    static LevelGameLogic StartRun(int levelId, float time)
    {
        // The saved current level must match the logic's level row, because the offers read both.
        GameDataManager.setVal(G_DataType.Game_Level, levelId);
        LevelGameLogic run = new LevelGameLogic();
        run.levelVO = DataCenter.GetDataLevel(levelId);
        run.levelFlags = new LevelFlags();
        // gameTimeCurr is the run's time so far; offers that buy time lower it, as the first test
        // shows.
        run.levelFlags.gameTimeCurr = time;
        // The logic goes on the LevelMgr made in the constructor, where the offers look for it.
        LevelMgr.instance.gameLogic = run;
        return run;
    }

    // LevelGameLogic.GameEndBuyView: the game pauses and the offer opens
    static T OfferEndBuy<T>(LevelType endType, string viewName) where T : Component
    {
        // Pause first, as the run does, then open the offer for this end type through the UI port.
        // One frame lets the view open before FindOpenView looks it up.
        PauseManager.Instance.SetPause(true);
        PortMgr.portUI.GameViewGameEndBuyView(endType);
        EngineHost.Step();
        // FindOpenView gives null when nothing of that name is open, so a missing offer fails
        // here.
        return UIManager.FindOpenView(viewName).GetComponent<T>();
    }

    static GameObject GameViewPrefab()
    {
        // Fills every reference GameView reads, each a child named for its role. The sprite arrays
        // hold a single entry each.
        GameObject prefab = EngineHost.NewPrefab("GameView");
        prefab.AddComponent<UIPanel>();
        GameView view = prefab.AddComponent<GameView>();
        view.speedSprArr = new[] { Sprite(prefab, "speed", "speed0") };
        view.timeSprArr = new[] { Sprite(prefab, "time", "time0") };
        view.roundCurr = Sprite(prefab, "round", "round0");
        view.roundTotal = Sprite(prefab, "rounds", "round0");
        view.speedSpr = Child<UISprite>(prefab, "speedBar");
        view.m_role = Child<UISprite>(prefab, "role");
        view.m_rankName = Obj(prefab, "rankName");
        view.m_time = Obj(prefab, "clock");
        view.m_road = Obj(prefab, "road");
        view.m_timeglass = Obj(prefab, "timeglass");
        view.m_starsProgress = Obj(prefab, "stars");
        view.skill_skillIcon = Child<UISprite>(prefab, "skillIcon");
        view.skill_hero = Child<UITexture>(prefab, "hero");
        // Four textures fill skill_heroTexture's four entries.
        view.skill_heroTexture = new List<Texture2D> { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
        view.attackWeaponIcon = Child<UISprite>(prefab, "weapon");
        view.repeatSprintList = new[] { "shit", "hungry", "purify", "coffin", "bomb" };
        view.weaponUpgradeButton = Obj(prefab, "upgrade");
        view.oneKeyUpgradeLable = Child<UILabel>(prefab, "upgradePrice");
        view.weaponUpgradeLable = Child<UILabel>(prefab, "upgradeWord");
        view.speedupItemObj = Obj(prefab, "speedup");
        view.speedupItemLab = Child<UILabel>(view.speedupItemObj, "count");
        view.speedupActiveList = new GameViewSpeedupActiveVO[0];
        // A linear 0-to-1 curve over repeatTime 0.5 s drives the repeat tips.
        view.repeatCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        view.repeatTime = 0.5f;
        view.repeatTipSrc = Obj(prefab, "repeatTip");
        // The tip template carries a RepeatTipItem; the first test reads its icon after a time
        // item is used.
        view.repeatTipSrc.AddComponent<RepeatTipItem>().icon = Child<UISprite>(view.repeatTipSrc, "icon");
        return prefab;
    }

    static GameObject TimeViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("TimeView");
        prefab.AddComponent<UIPanel>();
        TimeView view = prefab.AddComponent<TimeView>();
        view.frameSpriteForTime = Child<UISprite>(prefab, "frame");
        view.timesSprite = Child<UISprite>(prefab, "item");
        view.countLable = Child<UILabel>(prefab, "count");
        view.useButton = Obj(prefab, "use");
        view.hand = Obj(prefab, "hand");
        view.handSprite = view.hand.AddComponent<UISprite>();
        // The three names are the sprites of time items 808, 809 and 810. timesSprite shows
        // whichever item is offered, which is how the test tells which one it is.
        view.timeSpriteName = "item_808";
        view.time1SpriteName = "item_809";
        view.time2SpriteName = "item_810";
        return prefab;
    }

    static GameObject OilViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("OilView");
        prefab.AddComponent<UIPanel>();
        OilView view = prefab.AddComponent<OilView>();
        view.frameSpriteForTime = Child<UISprite>(prefab, "frame");
        view.oilSprite = Child<UISprite>(prefab, "item");
        view.countLable = Child<UILabel>(prefab, "count");
        view.useButton = Obj(prefab, "use");
        view.hand = Obj(prefab, "hand");
        view.handSprite = view.hand.AddComponent<UISprite>();
        // These name the sprites of oil items 820, 821 and 822; oilSprite shows the one offered.
        view.greenOilSpriteName = "item_820";
        view.blueOilSpriteName = "item_821";
        view.redOilSpriteName = "item_822";
        return prefab;
    }

    static GameObject GiftViewPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("GiftView");
        prefab.AddComponent<UIPanel>();
        GiftView view = prefab.AddComponent<GiftView>();
        // There are three slots for the gift's items. The first test finds a GiftViewItem under
        // the first slot.
        view.giftTrans = new[] { Obj(prefab, "pos0").transform, Obj(prefab, "pos1").transform, Obj(prefab, "pos2").transform };
        GameObject item = Obj(prefab, "giftItem");
        view.giftItem = item.AddComponent<GiftViewItem>();
        view.giftItem.giftSelf = item;
        view.giftItem.giftSprite = Child<UISprite>(item, "icon");
        view.giftItem.giftCountLable = Child<UILabel>(item, "count");
        // The item template stays inactive; only what ends up in the slots is shown.
        item.SetActive(false);
        view.priceLable = Child<UILabel>(prefab, "price");
        view.buyLable = Child<UILabel>(prefab, "buyPrice");
        view.titleSprite = Child<UISprite>(prefab, "title");
        view.buttonLableSprite = Child<UISprite>(prefab, "buttonWord");
        // There is one title sprite per gift kind: free, oil and time. The tests expect the free
        // one for the time offer and the oil one for the energy offer.
        view.freeGiftSpriteTitleName = "gift_free";
        view.oilGiftSpriteTitleName = "gift_oil";
        view.timeGiftSpriteTitleName = "gift_time";
        return prefab;
    }

    static GameObject BuyWeaponPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("GameBuyWeapon");
        prefab.AddComponent<UIPanel>();
        GameBuyWeaponView view = prefab.AddComponent<GameBuyWeaponView>();
        view.weaponIcon = Obj(prefab, "weapon");
        view.buttonLableSprite = Child<UISprite>(prefab, "buttonWord");
        view.buyWeaponLable = Child<UILabel>(prefab, "price");
        view.costSprite = Child<UISprite>(prefab, "costIcon");
        view.costLable = Child<UILabel>(prefab, "cost");
        return prefab;
    }

    static GameObject TryPanelPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("TryPanelView");
        prefab.AddComponent<UIPanel>();
        TryPanelView view = prefab.AddComponent<TryPanelView>();
        view.itemIcon = Obj(prefab, "weapon");
        view.nameLable = Child<UILabel>(prefab, "name");
        // These are format strings: {0} takes the weapon's name and {1} the hours. The weapon test
        // expects "免费试用武器1100 12小时".
        view.nameLableText = "免费试用{0} {1}小时";
        view.discussLable = Child<UILabel>(prefab, "discuss");
        view.discussLableText = "试用期{0}小时";
        return prefab;
    }

    [Fact]
    public void OutOfTimeAnItemOrTheGiftBuysTimeAndOutOfEnergyDecliningEndsTheRun()
    {
        // A first-buy value of 0 makes the next gift the first-purchase gift, priced at 0.1 yuan
        // below.
        DataItemCenter.SetFirstBuy("freeGift", 0);
        // Level 1 with 30 s already used.
        LevelGameLogic run = StartRun(1, 30f);          // 限时关卡: the first star's 30 s are up
        // The HUD is opened so the repeat tip shown after a time item is used can be checked.
        GameView gameView = UIManager.OpenView(GameView.GameViewName).GetComponent<GameView>();
        // The player holds one each of 808 and 809 and no 810.
        SetCount(808, 1);
        SetCount(809, 1);
        SetCount(810, 0);

        TimeView time = OfferEndBuy<TimeView>(LevelType.Time, "TimeView");
        Assert.True(PauseManager.Pause);
        Assert.Equal("item_809", time.timesSprite.spriteName);              // the better item offered first
        Assert.Equal("当前拥有1个", time.countLable.text);
        // Going on spends one 809; 808 is left untouched.
        time.OnClickGoOn();
        Assert.Equal(new[] { 1, 0 }, new[] { DataItemCenter.GetItemCount(808), DataItemCenter.GetItemCount(809) });
        Assert.Equal(15f, run.levelFlags.gameTimeCurr);                     // 809 gives back 15 s
        Assert.False(PauseManager.Pause);
        Assert.Null(UIManager.FindOpenView("TimeView"));
        Assert.Equal("shijian2", gameView.repeatTipSrc.GetComponent<RepeatTipItem>().icon.spriteName);

        // no time items: the first gift (0.1 yuan), refused by billing, then paid
        SetCount(808, 0);
        // Time is set back to 30 s so the next amount given back can be measured from the same
        // start.
        run.levelFlags.gameTimeCurr = 30f;
        time = OfferEndBuy<TimeView>(LevelType.Time, "TimeView");
        Assert.Equal("当前拥有0个", time.countLable.text);
        // With no time item held, going on hides the time view and opens the gift view over it.
        time.OnClickGoOn();
        GiftView gift = UIManager.FindOpenView("GiftView").GetComponent<GiftView>();
        Assert.False(time.gameObject.activeSelf);
        Assert.Equal("gift_free", gift.titleSprite.spriteName);
        Assert.Equal("0.1元", gift.priceLable.text);
        Assert.Equal("购买当前礼包需要0.1元", gift.buyLable.text);
        GiftViewItem shown = gift.giftTrans[0].GetComponentInChildren<GiftViewItem>();
        Assert.Equal(new[] { "item_808", "×2" }, new[] { shown.giftSprite.spriteName, shown.giftCountLable.text });
        // charges records each billing request. The count taken before lets the test read only the
        // new request, id 26.
        int charges = Java.PaymentJoy.charges.Count;
        // The billing's answer is refused, so nothing is granted, no time is given back, and the
        // gift stays the top view with the game paused.
        gift.OnClickSure();
        Assert.Equal(new[] { 26 }, Java.PaymentJoy.charges.GetRange(charges, 1));
        Assert.Same(gift.gameObject, UIManager.GetFirstView());
        Assert.Equal(0, DataItemCenter.GetItemCount(808));
        Assert.Equal(30f, run.levelFlags.gameTimeCurr);
        Assert.True(PauseManager.Pause);

        // The next charge is answered as paid, so the same click now grants the gift.
        Java.PaymentJoy.AnswerNextChargePaid();
        gift.OnClickSure();
        Assert.Null(UIManager.FindOpenView("GiftView"));
        Assert.Null(UIManager.FindOpenView("TimeView"));
        Assert.Equal(1, DataItemCenter.GetItemCount(808));                  // 2 granted, 1 used
        // One 808 takes 30 s back to 20 s, and both offers close and the game unpauses.
        Assert.Equal(20f, run.levelFlags.gameTimeCurr);
        Assert.False(PauseManager.Pause);
        // The alert lists what was granted.
        Assert.Equal("恭喜你获得:\n时间冻结×2\n", UIManager.instance.alertPanel.GetComponentInChildren<UILabel>().text);

        // out of energy with no oils: the gift (2 yuan now) is closed, the countdown goes on and runs out
        run = StartRun(3, 12f);
        SetCount(820, 0);
        SetCount(821, 0);
        SetCount(822, 0);
        // The oil offered first is 820, and 0 are held.
        OilView oil = OfferEndBuy<OilView>(LevelType.Energy, "OilView");
        Assert.Equal("item_820", oil.oilSprite.spriteName);
        Assert.Equal("当前拥有0个", oil.countLable.text);
        // With no oil held, going on opens the oil gift at its second price, since the first
        // purchase was made above.
        oil.OnClickGoOn();
        gift = UIManager.FindOpenView("GiftView").GetComponent<GiftView>();
        Assert.Equal("gift_oil", gift.titleSprite.spriteName);
        Assert.Equal("2元", gift.priceLable.text);
        EngineHost.Step(150);                                               // 3 s looking at the gift: the countdown waits
        gift.OnClickReturn();
        Assert.Null(UIManager.FindOpenView("GiftView"));
        Assert.True(oil.gameObject.activeSelf);
        EngineHost.Step(50);                                                // 1 s of real time: the game stays paused
        // Half the bar is left after that second, so the 150 frames spent in the gift view did not
        // count.
        Assert.Equal(0.5f, oil.frameSpriteForTime.fillAmount, 2);
        Assert.True(PauseManager.Pause);
        // At 50 frames a second, 51 more frames pass the end of the countdown. The offer closes,
        // the game unpauses with timeScale back to 1, and the run's time stays at 12 s.
        EngineHost.Step(51);
        Assert.Null(UIManager.FindOpenView("OilView"));
        Assert.False(PauseManager.Pause);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(12f, run.levelFlags.gameTimeCurr);
    }

    [Fact]
    public void AnEnergyStarLevelOutOfEnergyOffersTheOilAsAnEnergyLevelDoes()
    {
        // Level 5 is an EnergyStar level. Running out of energy there opens the same OilView and
        // pauses the game.
        StartRun(5, 12f);
        OilView oil = OfferEndBuy<OilView>(LevelType.EnergyStar, "OilView");
        Assert.True(oil.gameObject.activeSelf);
        Assert.True(PauseManager.Pause);
    }

    [Fact]
    public void MidRunTheWeaponIsBoughtWithCoinsOrRefusedAndClosingOffersTheTrial()
    {
        weaponLevel.price = 2;              // the table's price 600 is no pay-config id: the row as meant, 1000 coins
        // An empty TryWeapon value counts as no trial taken yet.
        HowinEncryption.SetPlayerPrefs("TryWeapon", "");
        // No weapon is selected and 1100 is not held.
        GameDataManager.setVal(G_DataType.R_Weapon, 0);
        SetCount(1100, 0);
        // 999 coins is one short of the 1000 price.
        SetCount((int)ItemID.COIN, 999);
        // The game is paused by hand, as the attack button does when no weapon is held.
        PortMgr.portGame.PauseManager_SetPause(true);                       // GameView.OnClickAttack with no weapon
        // GetTrialWeaponId gives 1100 here, the weapon the view then shows.
        PortMgr.portUI.GameViewBuyWeapon(DataItemCenter.GetTrialWeaponId());
        GameBuyWeaponView buy = UIManager.FindOpenView("GameBuyWeapon").GetComponent<GameBuyWeaponView>();
        Assert.Equal(1100, buy.weaponId);
        Assert.Equal("1000", buy.costLable.text);
        Assert.Equal(buy.coinSpriteName, buy.costSprite.spriteName);
        Assert.Equal("购买需要1000金币", buy.buyWeaponLable.text);
        // Exactly one child is put under weaponIcon.
        Assert.Single(buy.weaponIcon.transform);

        buy.OnBuy();                                                        // 999 coins: refused
        Assert.Same(buy.gameObject, UIManager.GetFirstView());
        Assert.Equal(0, DataItemCenter.GetItemCount(1100));
        Assert.Equal(999, DataItemCenter.GetItemCount((int)ItemID.COIN));
        buy.OnClose();                                                      // never tried: the trial is offered
        Assert.Null(UIManager.FindOpenView("GameBuyWeapon"));
        // Closing the buy view opens the trial panel, and the game stays paused.
        TryPanelView trial = UIManager.FindOpenView("TryPanelView").GetComponent<TryPanelView>();
        Assert.Equal("免费试用武器1100 12小时", trial.nameLable.text);
        Assert.True(PauseManager.Pause);

        // With 1500 coins the same offer goes through. 1000 are paid and 500 left, the weapon is
        // owned and selected, the view closes and the game unpauses.
        SetCount((int)ItemID.COIN, 1500);
        PortMgr.portUI.GameViewBuyWeapon(1100);
        buy = UIManager.FindOpenView("GameBuyWeapon").GetComponent<GameBuyWeaponView>();
        buy.OnBuy();
        Assert.Null(UIManager.FindOpenView("GameBuyWeapon"));
        Assert.Equal(1, DataItemCenter.GetItemCount(1100));
        Assert.Equal(500, DataItemCenter.GetItemCount((int)ItemID.COIN));
        Assert.Equal(1100, GameDataManager.getVali(G_DataType.R_Weapon));
        Assert.False(PauseManager.Pause);
    }
}
