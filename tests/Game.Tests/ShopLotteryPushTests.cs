/*
 * Drives the menu's shop, VIP, first-gift, CD-key, lottery, talk-push, emphasis and time-push
 * screens through their own handlers, and checks what each screen shows, charges and grants. xUnit
 * makes a new instance for each Fact. The constructor snapshots the item counts, item 240's level
 * and the PlayerPrefs keys the tests touch, then wires a hand-built UI root from the prefab
 * builders; Dispose destroys the root and writes the snapshot back. Billing records each charge
 * code in Java.PaymentJoy.charges and answers unpaid unless AnswerNextChargePaid came just before,
 * so most purchases are tried refused first and then paid. Shown, Alerts, Sum, Owned and
 * AssertGranted turn on-screen numbers and owned counts into values the asserts compare.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Widgets;

// The menu scene's UI root (UIManager with the shop, VIP, gift, CD-key, lottery and push screens' prefabs, the toast,
// BackBomUIInterface that loads the lottery config); the screens are opened by name and driven by their own handlers.
public class ShopLotteryPushTests : IDisposable
{
    /// <summary>
    /// Every id a test sets or a screen here can grant, so Dispose can put each count back whatever
    /// the tests changed.
    /// </summary>
    static readonly int[] items = { 1, 2, 240, 803, 808, 820, 1001, 1160 };   // the lottery config gives 1, 2, 240, 808, 820
    /// <summary>
    /// Kept as strings with null marking a key that was absent, so Dispose deletes it rather than
    /// leaving an empty value behind.
    /// </summary>
    static readonly string[] prefs = { "isGetFirstVip", LotteryView.vipLotteryCointkey, "last_vip_level", "LastGetVipLotteryTime" };
    /// <summary>
    /// Read and restored with GetInt, kept apart from the string prefs for that reason.
    /// </summary>
    static readonly string[] intPrefs = { "NormalLotteryIndex", "LotteryIndex" };
    readonly GameObject root;
    readonly UIManager manager;
    readonly Dictionary<int, int> counts = new Dictionary<int, int>();
    readonly Dictionary<string, string> saved = new Dictionary<string, string>();
    readonly Dictionary<string, int?> savedInts = new Dictionary<string, int?>();
    /// <summary>
    /// Item 240's level is saved on its own because the top VIP tier raises it, and the first test
    /// asserts it reaches 2.
    /// </summary>
    readonly int energyLevel;

    public ShopLotteryPushTests()
    {
        // Runs before the snapshot, so the saved counts and prefs are the ones the tests start
        // from.
        StartedGame.Ensure();
        foreach (int id in items) counts[id] = DataItemCenter.GetItemCount(id);
        // HasKey separates a missing key from one holding an empty string; both would read as ""
        // otherwise.
        foreach (string key in prefs) saved[key] = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, "") : null;
        foreach (string key in intPrefs) savedInts[key] = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, 0) : (int?)null;
        energyLevel = DataItemCenter.GetItemLevel(240);
        root = new GameObject("UI Root");
        // The root stays inactive while components are added, so their Awake runs only once every
        // field below is wired.
        root.SetActive(false);
        manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        // OpenView and FindOpenView look screens up by name in this list, so every screen a test
        // opens must have its prefab here.
        manager.viewList = new[] { ShopViewPrefab(), VipViewPrefab(), FirstGiftPrefab(), ExchangePrefab(), LotteryPrefab(), LotteryRewardPrefab(),
            TalkPanelPrefab(), EmphasisControlViewPrefab(), EmphasisViewPrefab(), PackagePushPrefab() };
        // The alert prefab carries the UILabel whose text Alerts() later reads back.
        manager.alertObj = EngineHost.NewPrefab("Alert");
        manager.alertObj.AddComponent<UILabel>();
        manager.alertObj.AddComponent<AlertItem>();
        // Alerts are placed under this panel; Alerts() collects labels only from here.
        manager.alertPanel = Child<UIPanel>(root, "AlertPanel");
        Child<BackBomUIInterface>(root, "BackBomUIInterface");
        Child<EmphasisControl>(root, "EmphasisControl");
        // Activating runs Awake and OnEnable on the wired components; the Step then runs a frame
        // so Start and the first Update have happened before a test begins.
        root.SetActive(true);
        EngineHost.Step();
    }

    public void Dispose()
    {
        // The UI goes first, so no screen is still live when the counts and prefs are written
        // back.
        Object.DestroyImmediate(root);
        foreach (KeyValuePair<int, int> count in counts) DataItemCenter.SetItemCount(count.Key, count.Value);
        DataItemCenter.SetItemLevel(240, energyLevel);
        foreach (KeyValuePair<string, string> pref in saved)
        {
            // A null snapshot means the key did not exist before the test, so it is removed rather
            // than set.
            if (pref.Value == null) PlayerPrefs.DeleteKey(pref.Key);
            else PlayerPrefs.SetString(pref.Key, pref.Value);
        }
        foreach (KeyValuePair<string, int?> pref in savedInts)
        {
            if (pref.Value == null) PlayerPrefs.DeleteKey(pref.Key);
            else PlayerPrefs.SetInt(pref.Key, pref.Value.Value);
        }
    }

    // the number a UINum shows, read from its digit sprites
    static string Shown(UINum num)
    {
        // Each digit sprite's name without its first character is appended in child order; a child
        // whose name is one letter followed by "3", then one followed by "0", reads as "30".
        string digits = "";
        foreach (Transform t in num.transform) digits += t.GetComponent<UISprite>().spriteName.Substring(1);
        return digits;
    }

    /// <summary>
    /// Gathers the text of every label under the alert panel in hierarchy order, so the last entry
    /// is the newest alert the tests check.
    /// </summary>
    List<string> Alerts()
    {
        List<string> texts = new List<string>();
        foreach (UILabel label in manager.alertPanel.GetComponentsInChildren<UILabel>()) texts.Add(label.text);
        return texts;
    }

    /// <summary>
    /// Makes a named prefab with a UIPanel and the view component T, handing the component out so
    /// the caller can wire its fields before returning the prefab.
    /// </summary>
    static GameObject View<T>(string name, out T view) where T : Component
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        prefab.AddComponent<UIPanel>();
        view = prefab.AddComponent<T>();
        return prefab;
    }

    static GameObject ShopViewPrefab()
    {
        GameObject p = View("ShopView", out ShopView v);
        // Order matters: the first test reads these three as items 240, 2 and 1 respectively.
        v.m_numList = new List<UINum> { Num(p, "physical"), Num(p, "coin"), Num(p, "diamond") };
        v.leftButton = Obj(p, "left");
        v.rightButton = Obj(p, "right");
        v.targetSpringView = Child<SpringPanel>(p, "pages");
        v.buyCoin5000Lable = Child<UILabel>(p, "coin5000");
        v.buyCoin20000Lable = Child<UILabel>(p, "coin20000");
        v.diamond20Lable = Child<UILabel>(p, "diamond20");
        v.diamond70Lable = Child<UILabel>(p, "diamond70");
        v.diamond180Lable = Child<UILabel>(p, "diamond180");
        v.diamond600Lable = Child<UILabel>(p, "diamond600");
        return p;
    }

    /// <summary>
    /// One VipViewItem with two gain slots; its tween calls CanDestoryObj when it finishes, which
    /// lets the first test expect a single item after the 0.3 s slide.
    /// </summary>
    static GameObject VipViewPrefab()
    {
        GameObject p = View("VipView", out VipView v);
        v.m_VIP = Child<UISprite>(p, "vip");
        v.m_button = Child<UIButton>(p, "button");
        v.m_buttonLabel = Child<UISprite>(v.m_button.gameObject, "word");
        v.v1Text = new[] { "V1" };
        v.v2Text = new[] { "V2" };
        v.v3Text = new[] { "V3" };
        v.buyDscLable = Child<UILabel>(p, "price");
        v.headTwp = Child<TweenPosition>(p, "head");
        // Disabled so the head tween does not play until the view starts it.
        v.headTwp.enabled = false;
        v.initTrans = Obj(p, "initPos").transform;
        GameObject item = Obj(p, "item");
        v.viewItemObj = item.AddComponent<VipViewItem>();
        v.viewItemObj.vipLables = new[] { Child<UILabel>(item, "info") };
        v.viewItemObj.vipGainSprite = new[] { Child<UISprite>(item, "gain0"), Child<UISprite>(item, "gain1") };
        v.viewItemObj.vipGainLable = new[] { Child<UILabel>(item, "count0"), Child<UILabel>(item, "count1") };
        v.viewItemObj.viewItemTwp = item.AddComponent<TweenPosition>();
        v.viewItemObj.viewItemTwp.enabled = false;
        v.viewItemObj.viewItemTwp.duration = 0.3f;
        // Only once this slide-out finishes is the old gift item removed.
        v.viewItemObj.viewItemTwp.onFinished.Add(new EventDelegate(v.viewItemObj, "CanDestoryObj"));
        v.viewItemObj.rightPos = new Vector3(600, 0, 0);
        v.viewItemObj.leftPos = new Vector3(-600, 0, 0);
        return p;
    }

    /// <summary>
    /// Internal so other test classes can register the same gift screen; the paid gift adds 2 of
    /// item 1001, which the first test checks.
    /// </summary>
    internal static GameObject FirstGiftPrefab()
    {
        GameObject p = View(FirstGiftView.Name, out FirstGiftView v);
        v.fragmentsId = new[] { 1001 };
        v.fragmentsCount = new[] { 2 };
        v.buyRmbLable = Child<UILabel>(p, "price");
        return p;
    }

    static GameObject ExchangePrefab()
    {
        GameObject p = View(ExchangeView.Name, out ExchangeView v);
        v.inputConten = Child<UIInput>(p, "input");
        return p;
    }

    static GameObject LotteryPrefab()
    {
        GameObject p = View(LotteryView.Name, out LotteryView v);
        v.normalPrice = Child<UILabel>(p, "normalPrice");
        v.superPrice = Child<UILabel>(p, "superPrice");
        v.normalSprite = Child<UISprite>(p, "normal");
        v.diamondObj = Obj(p, "diamond");
        // Each count number is a child of its own object, so hiding diamondObj hides its number
        // too.
        v.diamondCountNum = Num(v.diamondObj, "count");
        v.coinCountObj = Obj(p, "coin");
        v.coinCountNum = Num(v.coinCountObj, "count");
        return p;
    }

    static GameObject LotteryRewardPrefab()
    {
        // The reward item prefab is built first and given to the reward view as itemPrefab; the
        // view copies it under rewardParent once per reward shown.
        GameObject item = EngineHost.NewPrefab("LotteryItem");
        LotteryItem lotteryItem = item.AddComponent<LotteryItem>();
        lotteryItem.itemSprite = Child<UISprite>(item, "icon");
        lotteryItem.itemCount = Num(item, "count");
        lotteryItem.effect1 = EngineHost.NewPrefab("effect");
        GameObject p = View(LotteryRewardView.Name, out LotteryRewardView v);
        v.itemPrefab = item;
        v.rewardParent = Obj(p, "rewards").transform;
        // again10 is shown after a ten-spin draw and again1 after a single one, as the lottery
        // test asserts.
        v.superButton = Obj(p, "again10");
        v.normalButton = Obj(p, "again1");
        return p;
    }

    /// <summary>
    /// The talk panel's button calls CallBack when clicked; its text, image, hand and panel start
    /// hidden until a talk shows them.
    /// </summary>
    static GameObject TalkPanelPrefab()
    {
        GameObject p = View("TalkPanel", out TalkPanel v);
        GameObject parts = Obj(p, "parts");
        parts.SetActive(false);
        v.panelLable = Child<UILabel>(parts, "text");
        v.panelSprite = Child<UISprite>(parts, "image");
        v.panelButton = Child<UIButton>(parts, "button");
        v.panelButton.tweenTarget = Child<UISprite>(v.panelButton.gameObject, "icon").gameObject;
        v.panelButton.onClick.Add(new EventDelegate(v, "CallBack"));
        v.blackGround = Child<UISprite>(parts, "black").gameObject;
        v.selfTrans = Obj(p, "panel").transform;
        // The speech panel starts hidden; the push test checks a talk makes it active.
        v.selfTrans.gameObject.SetActive(false);
        v.nameLable = Child<UILabel>(Obj(v.selfTrans.gameObject, "name"), "label");
        v.triangle = Obj(v.selfTrans.gameObject, "next");
        v.triangle.SetActive(false);
        v.downGround = Obj(p, "down");
        v.topGround = Obj(p, "top");
        GameObject hand = Obj(p, "hand");
        hand.SetActive(false);
        v.handSprite = Child<UISprite>(hand, "sprite");
        v.upHand = "hand_up";
        v.downHand = "hand_down";
        // One letter each 0.1 s and a hand sprite change each 0.5 s; the push test's frame counts
        // and waits are sized to these.
        v.printTime = 0.1f;
        v.autoCloseTime = 30f;
        v.changeHandTime = 0.5f;
        v.panelPositionVO = new GameSitePosVO[9];
        // Each of the nine position entries puts the panel at x = its index, so the panel's
        // localPosition tells which entry a talk used: 6 for the first talk, 5 for the second.
        for (int i = 0; i < 9; i++)
            v.panelPositionVO[i] = new GameSitePosVO
            {
                selfPosition = new Vector3(i, 0, 0),
                lablePos = new[] { new TalkPanelAttVO { pos = new[] { new Vector3(40, 20, 0) } } },
                buttonPos = new[] { new TalkPanelAttVO { pos = new[] { new Vector3(0, -80, 0) } } },
                spritePos = new TalkPanelAttVO[0],
                particlePos = new TalkPanelAttVO[0],
            };
        return p;
    }

    /// <summary>
    /// Just a panel; the emphasis test expects the copied button to be parented under this view.
    /// </summary>
    static GameObject EmphasisControlViewPrefab()
    {
        GameObject p = EngineHost.NewPrefab("EmphasisControlView");
        p.AddComponent<UIPanel>();
        return p;
    }

    static GameObject EmphasisViewPrefab()
    {
        GameObject p = View("EmphasisView", out EmphasisView v);
        v.backGround = Obj(p, "black");
        GameObject names = Obj(p, "names");
        names.SetActive(false);
        v.pointUp = Child<UISprite>(names, "up");
        v.pointUp.spriteName = "hand_up";
        v.pointDown = Child<UISprite>(names, "down");
        v.pointDown.spriteName = "hand_down";
        GameObject point = Obj(p, "point");
        point.SetActive(false);
        v.curPoint = Child<UISprite>(point, "sprite");
        v.curPoint.spriteName = "hand_up";
        // The emphasis test samples ten frames and expects both hand sprites among them, so these
        // timings must keep the hand changing within that span.
        v.times = 4;
        v.pointPointTime = 0.2f;
        return p;
    }

    static GameObject PackagePushPrefab()
    {
        GameObject p = View(PackagePushView.Name, out PackagePushView v);
        v.content = Child<UISprite>(p, "content");
        v.tipContent = Child<UILabel>(p, "tip");
        return p;
    }

    [Fact]
    public void ShopAndVipPacksAreChargedRefusedUntilPaidTheFirstGiftOnceAndACdKeyIsRefused()
    {
        // Known starting counts make the later sums exact: 30 of item 240, 1200 coins (item 2), 15
        // diamonds (item 1), VIP item 803 at 0.
        DataItemCenter.SetItemCount(240, 30);
        DataItemCenter.SetItemCount(2, 1200);
        DataItemCenter.SetItemCount(1, 15);
        DataItemCenter.SetItemCount(803, 0);
        // Charges recorded before this point are skipped by the GetRange checks below.
        int charges = Java.PaymentJoy.charges.Count;

        ShopView shop = UIManager.OpenView("ShopView", "LevelView").GetComponent<ShopView>();
        EngineHost.Step();
        // Read in the prefab's order: items 240, 2 and 1.
        Assert.Equal(new[] { "30", "1200", "15" }, shop.m_numList.ConvertAll(Shown));
        Assert.Equal("购买需要2元", shop.buyCoin5000Lable.text);
        Assert.Equal("购买需要30元", shop.diamond600Lable.text);

        shop.BuyCoin(5000);                                                 // billing answers unpaid
        Assert.Equal(1200, DataItemCenter.GetItemCount(2));
        // Only the next charge is answered paid, so this is called again before every purchase
        // meant to succeed.
        Java.PaymentJoy.AnswerNextChargePaid();
        shop.BuyCoin(5000);
        Java.PaymentJoy.AnswerNextChargePaid();
        shop.BuyDiamond(70);
        // The refused charge is recorded too, which is why three codes appear for two paid buys.
        Assert.Equal(new[] { 13, 13, 16 }, Java.PaymentJoy.charges.GetRange(charges, 3));
        // 1200 + 5000 = 6200 coins and 15 + 70 = 85 diamonds; the refused first buy added nothing.
        Assert.Equal(6200, DataItemCenter.GetItemCount(2));
        Assert.Equal(85, DataItemCenter.GetItemCount(1));
        EngineHost.Step();
        Assert.Equal(new[] { "30", "6200", "85" }, shop.m_numList.ConvertAll(Shown));
        // Only the two paid buys raised an alert.
        Assert.Equal(new[] { "金币+5000", "钻石+70" }, Alerts());
        shop.OnClickReturn();
        // Two frames let the close finish before the view is looked up.
        EngineHost.Step(2);
        Assert.Null(UIManager.FindOpenView("ShopView"));

        // VIP: the next tier's gift is shown; a paid tier grants it, the top tier also endless energy
        VipView vip = UIManager.OpenView("VipView", "LevelView").GetComponent<VipView>();
        EngineHost.Step();
        // The gift amounts come from the view's own daily-gift data, so the test holds no copies
        // of them.
        DataDailyGiftItem[] v1 = vip.daliyGift.everyDayGetItemV1, v3 = vip.daliyGift.everyDayGetItemV3;
        Assert.Equal(new[] { "vip-huang-jin", "下一级VIP需要10元", "×" + v1[0].count, "V1" },
            new[] { vip.m_VIP.spriteName, vip.buyDscLable.text, vip.viewItemObj.vipGainLable[0].text, vip.viewItemObj.vipLables[0].text });
        // Refused: item 803 stays at 0 and nothing is granted.
        vip.chargeForVIP();
        Assert.Equal(0, DataItemCenter.GetItemCount(803));
        Java.PaymentJoy.AnswerNextChargePaid();
        // Paid: item 803 goes to 1 and the first tier's coins and energy (item 240) are added.
        vip.chargeForVIP();
        Assert.Equal(1, DataItemCenter.GetItemCount(803));
        Assert.Equal(6200 + v1[0].count, DataItemCenter.GetItemCount(2));
        Assert.Equal(30 + v1[1].count, DataItemCenter.GetItemCount(240));
        Assert.Equal("baijin", vip.m_VIP.spriteName);
        Assert.Contains("恭喜你获得:金币×" + v1[0].count + "\n体力×" + v1[1].count + "\n", Alerts());
        EngineHost.RunFor(1f);                                              // the old gift slides out and goes
        Assert.Single(vip.GetComponentsInChildren<VipViewItem>());
        // Jumping to 2 makes the next paid charge reach the top tier, 3.
        DataItemCenter.SetItemCount(803, 2);
        Java.PaymentJoy.AnswerNextChargePaid();
        vip.chargeForVIP();
        Assert.Equal(3, DataItemCenter.GetItemCount(803));
        // The top tier adds its diamonds; its coins are added as well, which the final sum of this
        // test accounts for.
        Assert.Equal(85 + v3[1].count, DataItemCenter.GetItemCount(1));
        Assert.Equal(2, DataItemCenter.GetItemLevel(240));
        Assert.Contains("无限体力\n", Alerts()[Alerts().Count - 1]);
        // At the top tier the charge button is disabled and the view closes within two frames.
        Assert.False(vip.m_button.enabled);
        EngineHost.Step(2);
        Assert.Null(UIManager.FindOpenView("VipView"));
        // Three shop charges followed by three VIP charges, one of them refused.
        Assert.Equal(new[] { 13, 13, 16, 11, 11, 11 }, Java.PaymentJoy.charges.GetRange(charges, 6));

        // the first gift: refused, then paid once; the menu hides its button after that
        FirstGiftView gift = UIManager.OpenView(FirstGiftView.Name).GetComponent<FirstGiftView>();
        EngineHost.Step();
        Assert.Equal("首充大礼包需要1元", gift.buyRmbLable.text);
        // Refused: the gift stays open, the pref stays unset and item 1001 is unchanged.
        gift.OnConfirm();
        Assert.Same(gift.gameObject, UIManager.GetFirstView());
        Assert.NotEqual("true", PlayerPrefs.GetString("isGetFirstVip", ""));
        Assert.Equal(counts[1001], DataItemCenter.GetItemCount(1001));
        Java.PaymentJoy.AnswerNextChargePaid();
        gift.OnConfirm();
        Assert.Equal(counts[1001] + 2, DataItemCenter.GetItemCount(1001));    // its fragments
        Assert.Null(UIManager.FindOpenView(FirstGiftView.Name));
        // Once this pref is "true", the menu hides the gift's button.
        Assert.Equal("true", PlayerPrefs.GetString("isGetFirstVip", ""));
        Assert.Equal(12, Java.PaymentJoy.charges[Java.PaymentJoy.charges.Count - 1]);

        // a CD key: none typed is asked for; one typed goes to the SDK, which refuses it
        ExchangeView exchange = UIManager.OpenView(ExchangeView.Name).GetComponent<ExchangeView>();
        // With nothing typed, an alert asks for a key and the exchange screen stays open.
        exchange.Submit();
        Assert.Equal("请输入兑换码", Alerts()[Alerts().Count - 1]);
        Assert.Same(exchange.gameObject, UIManager.GetFirstView());
        exchange.inputConten.value = "HX2016";
        exchange.Submit();
        // A typed key closes the screen; the refusal grants nothing, so the coins and diamonds
        // equal what the VIP tiers left.
        Assert.Null(UIManager.GetFirstView());
        Assert.Equal(new[] { 6200 + v1[0].count + v3[0].count, 85 + v3[1].count },
            new[] { DataItemCenter.GetItemCount(2), DataItemCenter.GetItemCount(1) });
    }

    // what the rewards shown add up to, item by item
    static Dictionary<int, int> Sum(List<ItemUI> rewards)
    {
        Dictionary<int, int> sum = new Dictionary<int, int>();
        foreach (ItemUI r in rewards) sum[r.itemId] = (sum.TryGetValue(r.itemId, out int n) ? n : 0) + r.count;
        return sum;
    }

    /// <summary>
    /// Counts of the five items the lottery config can grant, for before-and-after comparison.
    /// </summary>
    static Dictionary<int, int> Owned()
    {
        Dictionary<int, int> owned = new Dictionary<int, int>();
        foreach (int id in new[] { 1, 2, 240, 808, 820 }) owned[id] = DataItemCenter.GetItemCount(id);
        return owned;
    }

    /// <summary>
    /// For each of those items, checks now = before + won − spent, with coins taken from item 2 and
    /// diamonds from item 1; 2500 coins, a 2000-coin spin and 300 coins won must leave 800.
    /// </summary>
    static void AssertGranted(Dictionary<int, int> before, List<ItemUI> rewards, int coins, int diamonds)
    {
        Dictionary<int, int> sum = Sum(rewards), now = Owned();
        foreach (int id in now.Keys)
            Assert.Equal(before[id] + (sum.TryGetValue(id, out int n) ? n : 0) - (id == 2 ? coins : id == 1 ? diamonds : 0), now[id]);
    }

    static LotteryView OpenLottery()
    {
        LotteryView lottery = UIManager.OpenView(LotteryView.Name, "LevelView").GetComponent<LotteryView>();
        lottery.SetFromPanel("None");                                       // LevelView.OnClickLottoryButton
        EngineHost.Step();
        return lottery;
    }

    [Fact]
    public void AVipSpinsFreeOnceADayThenOneSpinCostsCoinsAndTenCostDiamondsAndTheDrawnRewardsAreGrantedAndShown()
    {
        // Item 803 at 1 makes the player a VIP; clearing the two prefs gives today's free spin and
        // starts normal draws at the config's first entry.
        DataItemCenter.SetItemCount(803, 1);
        PlayerPrefs.DeleteKey("last_vip_level");
        PlayerPrefs.DeleteKey("NormalLotteryIndex");
        DataItemCenter.SetItemCount(2, 2500);
        DataItemCenter.SetItemCount(1, 150);
        // Entries are comma-separated, each split by '_' into item id, lowest count, a bound one
        // above the highest count, and sprite name, as the asserts below read them.
        string[] config = BackBomUIInterface.instance.lotterySuperConfig[5].Content.Split(',');

        LotteryView lottery = OpenLottery();
        Assert.Equal("duobao_mianfei", lottery.normalSprite.spriteName);
        Assert.Equal("2", Shown(lottery.coinCountNum));                    // the free spin and 2500 coins' one
        // 150 diamonds cover one 140-diamond ten-spin.
        Assert.Equal("1", Shown(lottery.diamondCountNum));
        Dictionary<int, int> before = Owned();
        lottery.OnNormalClick();                                            // free
        LotteryRewardView shown = UIManager.FindOpenView(LotteryRewardView.Name).GetComponent<LotteryRewardView>();
        // One spin shows exactly one reward.
        ItemUI won = Assert.Single(shown.rewardItems);
        string[] row = config[0].Split('_');                                // the normal row's first reward
        Assert.Equal(int.Parse(row[0]), won.itemId);
        // The upper bound is exclusive, so a count ranges from row[1] up to row[2] − 1.
        Assert.InRange(won.count, int.Parse(row[1]), int.Parse(row[2]) - 1);
        AssertGranted(before, shown.rewardItems, 0, 0);
        // After a single spin only the again1 button shows.
        Assert.Equal(new[] { false, true }, new[] { shown.superButton.activeSelf, shown.normalButton.activeSelf });
        LotteryItem item = shown.rewardParent.GetComponentInChildren<LotteryItem>();
        Assert.Equal(row[3], item.itemSprite.spriteName);
        Assert.Equal(won.count.ToString(), Shown(item.itemCount));
        // With the free spin used, the button turns to the paid sprite.
        Assert.Equal("duobao_ptdb", lottery.normalSprite.spriteName);
        shown.OnClose();
        lottery.OnClose();
        EngineHost.Step();

        lottery = OpenLottery();                                            // the same day: no second free spin
        Assert.Equal("duobao_ptdb", lottery.normalSprite.spriteName);
        // One coin short of the 2000 a spin costs.
        DataItemCenter.SetItemCount(2, 1999);
        lottery.OnNormalClick();                                            // 2000 coins a spin: refused
        Assert.Null(UIManager.FindOpenView(LotteryRewardView.Name));
        Assert.Equal(1999, DataItemCenter.GetItemCount(2));
        DataItemCenter.SetItemCount(2, 2500);
        before = Owned();
        lottery.OnNormalClick();
        shown = UIManager.FindOpenView(LotteryRewardView.Name).GetComponent<LotteryRewardView>();
        // The second normal draw uses the config's second entry: each normal spin moves to the
        // next entry.
        Assert.Equal(int.Parse(config[1].Split('_')[0]), Assert.Single(shown.rewardItems).itemId);
        AssertGranted(before, shown.rewardItems, 2000, 0);
        shown.OnClose();

        before = Owned();
        lottery.OnSuperClick();                                             // ten spins for 140 diamonds
        shown = UIManager.FindOpenView(LotteryRewardView.Name).GetComponent<LotteryRewardView>();
        Assert.Equal(10, shown.rewardItems.Count);
        AssertGranted(before, shown.rewardItems, 0, 140);
        // After ten spins only the again10 button shows.
        Assert.Equal(new[] { true, false }, new[] { shown.superButton.activeSelf, shown.normalButton.activeSelf });
        EngineHost.RunFor(3f);                                              // the rewards come up one by one
        Assert.Equal(10, shown.rewardParent.childCount);
        shown.OnClose();
        // 150 − 140 leaves 10 diamonds, under the 140 needed, so nothing is drawn and the diamond
        // count is hidden.
        lottery.OnSuperClick();                                             // 10 diamonds left: refused
        Assert.Null(UIManager.FindOpenView(LotteryRewardView.Name));
        Assert.False(lottery.diamondObj.activeSelf);
    }

    /// <summary>
    /// The talk's text is in the first of its content labels.
    /// </summary>
    static UILabel Text(TalkPanel talk) { return talk.textContentLable[0]; }

    [Fact]
    public void APushRowsTalksOneAfterAnotherWithTypingTapsAndTheHandAButtonIsEmphasisedAndAPushSellsTime()
    {
        DataItemCenter.SetItemCount(808, 0);
        PushManager.StartPush(6, DataPushGameSite.FIVESTAR, DataPushPlayTimesType.ALL);   // EndVictoryView, 3 stars
        TalkPanel talk = UIManager.FindOpenView("TalkPanel").GetComponent<TalkPanel>();
        // Entry 6 of the prefab's positions, each set at x = its index, was used.
        Assert.Equal(new Vector3(6, 0, 0), talk.selfTrans.localPosition);  // 左下
        Assert.True(talk.selfTrans.gameObject.activeSelf);
        // A "black(Clone)" object under the root is present while the talk runs and is gone once
        // the push ends.
        Assert.NotNull(root.transform.Find("black(Clone)"));
        Assert.Equal("教练", talk.nameLable.text);
        Assert.Equal("", Text(talk).text);
        // Twelve frames type only part of the text, so the check allows any non-empty prefix
        // shorter than the full nine characters.
        EngineHost.Step(12);                                                // typed a letter every 0.1 s
        string typed = Text(talk).text;
        Assert.True(typed.Length > 0 && typed.Length < 9 && "三星通过，了不起！".StartsWith(typed), typed);
        // The next-arrow appears only once the whole text is shown.
        Assert.False(talk.triangle.activeSelf);
        EngineHost.TouchScreen(new Vector2(10, 10));                        // a tap shows it all
        EngineHost.Step(3);
        Assert.Equal("三星通过，了不起！", Text(talk).text);
        Assert.True(talk.triangle.activeSelf);
        // The gift comes only when the talk is tapped past, not when its text finishes.
        Assert.Equal(0, DataItemCenter.GetItemCount(808));
        EngineHost.TouchScreen(new Vector2(10, 10));                        // the next tap goes on: a gift, the next talk
        EngineHost.Step(3);
        // Unity's overloaded == reports a destroyed object as null, so this shows the first panel
        // was destroyed; Assert.Null would not use that overload.
        Assert.True(talk == null);
        // Tapping past the first talk granted 2 of item 808 before the second talk opened.
        Assert.Equal(2, DataItemCenter.GetItemCount(808));
        talk = UIManager.FindOpenView("TalkPanel").GetComponent<TalkPanel>();
        Assert.Equal(new Vector3(5, 0, 0), talk.selfTrans.localPosition);  // 右
        UIButton button = talk.selfTrans.GetComponentInChildren<UIButton>();
        Assert.Equal("shijian", button.tweenTarget.GetComponent<UISprite>().spriteName);
        // Two seconds is long enough to type the whole second text.
        EngineHost.RunFor(2f);
        Assert.Equal("时间冻结送给你", Text(talk).text);
        Assert.True(talk.handSprite.transform.parent.gameObject.activeSelf);   // the hand points at the button
        Assert.Equal(button.transform.position, talk.handSprite.transform.parent.position);
        string hand = talk.handSprite.spriteName;
        // 0.6 s passes the 0.5 s hand change time, so the hand sprite must have switched.
        EngineHost.RunFor(0.6f);
        Assert.NotEqual(hand, talk.handSprite.spriteName);
        EngineHost.TouchScreen(new Vector2(10, 10));                        // taps don't close it: only its button
        EngineHost.Step(3);
        Assert.Same(talk.gameObject, UIManager.FindOpenView("TalkPanel"));
        // Sends OnClick to the button as a click would, which runs its CallBack and ends the push.
        button.gameObject.SendMessage("OnClick");
        EngineHost.Step();
        Assert.Null(UIManager.GetFirstView());
        Assert.Null(root.transform.Find("black(Clone)"));

        // a button emphasised: a copy above the dark screen, the hand tapping at it; its function then ends it
        GameObject shopButton = Obj(root, "shopButton");
        shopButton.transform.localPosition = new Vector3(120, -200, 0);
        shopButton.AddComponent<UISprite>().spriteName = "shop";
        int pressed = 0;
        // The callback counts presses and clears isShow itself; the test then checks both emphasis
        // views have closed.
        EmphasisControl.instance.OpenEmphasisView(shopButton, () => { pressed++; EmphasisControl.instance.isShow = false; });
        GameObject cover = UIManager.FindOpenView("EmphasisControlView");
        EmphasisView emphasis = UIManager.FindOpenView("EmphasisView").GetComponent<EmphasisView>();
        // The emphasised copy sits under the cover view, above the dark background.
        Assert.Same(cover.transform, emphasis.wantButton.transform.parent);
        Assert.Equal("shop", emphasis.wantButton.GetComponent<UISprite>().spriteName);
        Assert.Equal(shopButton.transform.position, emphasis.wantButton.transform.position);
        Assert.Equal(new Vector3(120, -200, 0), emphasis.curPoint.transform.parent.localPosition);
        Assert.True(emphasis.curPoint.transform.parent.gameObject.activeSelf);
        List<string> points = new List<string>();
        // Ten frames are sampled so the hand's alternation between up and down can be seen.
        for (int i = 0; i < 10; i++) { EngineHost.Step(); points.Add(emphasis.curPoint.spriteName); }
        Assert.Contains("hand_down", points);
        Assert.Contains("hand_up", points);
        emphasis.DoFunc();
        Assert.Equal(1, pressed);
        EngineHost.Step(2);
        Assert.Null(UIManager.FindOpenView("EmphasisView"));
        Assert.Null(UIManager.FindOpenView("EmphasisControlView"));
        // The original button stays active; only the copy was shown over the cover.
        Assert.True(shopButton.activeSelf);

        // a time push in a timed level: refused by billing, then paid; the level's time is full again
        IPortGame portGame = PortMgr.portGame;
        LevelMgr levelMgr = LevelMgr.instance;
        float star = GameDataManager.getValf(G_DataType.GAME_STAR);
        GameObject game = new GameObject("Game");
        try
        {
            // Adding these components sets PortMgr.portGame and LevelMgr.instance to them; the
            // finally block restores the previous ones.
            game.AddComponent<PortGame>();
            game.AddComponent<LevelMgr>();
            LevelGameLogic run = new LevelGameLogic();
            run.levelVO = DataCenter.GetDataLevel(1);
            run.levelFlags = new LevelFlags();
            run.levelFlags.gameTimeCurr = 50f;
            LevelMgr.instance.gameLogic = run;
            // The game is paused first so the test can check that only the paid push unpauses it.
            PauseManager.Instance.SetPause(true);
            PackagePushView push = UIManager.OpenView(PackagePushView.Name).GetComponent<PackagePushView>();
            push.Refresh(PackagePushType.time);
            Assert.Equal("就快获得三星了，立刻补满时间继续前进吧！", push.tipContent.text);
            int charges = Java.PaymentJoy.charges.Count;
            // Refused: the push stays open, the time value stays 50 and the game stays paused.
            push.OnConfirmClick();
            Assert.Same(push.gameObject, UIManager.GetFirstView());
            Assert.Equal(50f, run.levelFlags.gameTimeCurr);
            Assert.True(PauseManager.Pause);
            Java.PaymentJoy.AnswerNextChargePaid();
            push.OnConfirmClick();
            // Both tries record the same charge code.
            Assert.Equal(new[] { 29, 29 }, Java.PaymentJoy.charges.GetRange(charges, 2));
            Assert.Null(UIManager.FindOpenView(PackagePushView.Name));
            // From the 2 granted during the talk, the paid push brings item 808 to 12.
            Assert.Equal(12, DataItemCenter.GetItemCount(808));
            Assert.Equal(0f, run.levelFlags.gameTimeCurr);
            // The paid push also raises GAME_STAR by one and unpauses the game.
            Assert.Equal(star + 1, GameDataManager.getValf(G_DataType.GAME_STAR));
            Assert.False(PauseManager.Pause);
        }
        finally
        {
            // Runs even when an assert fails, so the pause, the star value and the replaced
            // instances never leak into other tests.
            if (PauseManager.Pause) PauseManager.Instance.SetPause(false);
            GameDataManager.setVal(G_DataType.GAME_STAR, star);
            Object.DestroyImmediate(game);
            PortMgr.portGame = portGame;
            LevelMgr.instance = levelMgr;
        }
    }
}
