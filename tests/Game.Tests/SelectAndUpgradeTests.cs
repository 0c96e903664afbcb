/*
 * Tests the menu's equipment screens against a scene built in code on the engine host: choosing a
 * role, board and weapon, buying, upgrading, one-key offers, trials and first-gift fragments. The
 * constructor saves every piece of global state the tests touch and resets it to a first-game
 * state: item counts and levels, saved choices, UI local data, PlayerPrefs entries, singletons and
 * Resources entries. It then registers equipment prefabs, builds the UI root and the menu object,
 * and steps the host once. Dispose destroys both objects and restores each saved value. Wire fills
 * the screens' public widget fields through reflection, so each script finds the children it
 * reads. Each test drives button handlers and checks counts, levels, saved choices, charges
 * recorded by Java.PaymentJoy, and the sprites and labels shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Widgets;

// The menu scene with the equipment screens: the skier on show (MainMenuPlayer, built by CharBuilder from the body,
// board and weapon prefabs), the menu camera (MainPlayerSelect), PortGame, PortSound and the upgrade sparkle, and
// the UI root (UIManager with the screens' prefabs). The screens open by name as the menu opens them.
public class SelectAndUpgradeTests : IDisposable
{
    /// <summary>
    /// The ids whose count and level are saved, reset and restored. Ids from 100 up also get a
    /// prefab path by range: below 960 a body, below 1100 a board, otherwise a weapon. For example,
    /// 961 maps to "Character/Snowboard/prefab_961" and 1001 to "Character/Snowboard/prefab_1001".
    /// </summary>
    static readonly int[] Items = { 1, 2, 100, 101, 102, 103, 104, 960, 961, 962, 963, 964, 965, 966, 967, 968,
        1100, 1101, 1103, 1104, 1106, 1107, 1109, 1110, 1112, 1113, 1001 };
    /// <summary>
    /// Role, board, weapon in that order. The first test's last assert compares the saved values in
    /// this order with { 100, 960, weapon }.
    /// </summary>
    static readonly G_DataType[] Selections = { G_DataType.SELECT_PLAYER, G_DataType.SELECT_SNOWBOARD, G_DataType.SELECT_WEAPON };
    /// <summary>
    /// Pre-test values keyed by item id, written back one by one in Dispose.
    /// </summary>
    readonly Dictionary<int, int> counts = new Dictionary<int, int>(), levels = new Dictionary<int, int>();
    /// <summary>
    /// selections follows the order of Selections. viewPanels and viewIndexes are clones, so a test
    /// that changes the arrays in UILocalData cannot change what Dispose restores.
    /// </summary>
    readonly int[] selections = new int[3], viewPanels, viewIndexes;
    readonly int lastPanel;
    /// <summary>
    /// Raw PlayerPrefs strings; the "" default makes an unset key restore as an empty string.
    /// </summary>
    readonly string tried, record, firstGift;
    readonly bool firstMenu, clickable, randomRole, randomBoard, randomWeapon;
    /// <summary>
    /// Saved before the menu object is built and written back in Dispose, together with the
    /// singletons below.
    /// </summary>
    readonly IPortGame portGame;
    readonly IPortSound portSound;
    readonly TrySystem trySystem;
    readonly MainMenuPlayer player;
    readonly MainPlayerSelect camera;
    /// <summary>
    /// What each prefab path loaded from Resources before the test's prefab replaced it. Dispose
    /// hands each value back to EngineHost.AddResource, including a null where nothing loaded.
    /// </summary>
    readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
    readonly GameObject root, menu;

    public SelectAndUpgradeTests()
    {
        StartedGame.Ensure();
        foreach (int id in Items)
        {
            // Read before the overwrite below, so Dispose can put the value back.
            counts[id] = DataItemCenter.GetItemCount(id);
            levels[id] = DataItemCenter.GetItemLevel(id);
            // Every listed item, including item 2, whose count the purchases spend, starts at
            // count 0 except 100 and 960. That is why each purchase test first sets item 2 to the
            // amount it needs.
            DataItemCenter.SetItemCount(id, id == 100 || id == 960 ? 1 : 0);     // the first game's role and board
            DataItemCenter.SetItemLevel(id, 1);
        }
        // Saved before the three choices are forced: role 100, board 960, and weapon 0, which the
        // first test treats as no weapon chosen.
        for (int i = 0; i < 3; i++) selections[i] = GameDataManager.getVali(Selections[i]);
        GameDataManager.setVal(G_DataType.SELECT_PLAYER, 100);
        GameDataManager.setVal(G_DataType.SELECT_SNOWBOARD, 960);
        GameDataManager.setVal(G_DataType.SELECT_WEAPON, 0);
        // The select screen opens on the tab this value names; 1 makes it open on the role tab,
        // which the first test checks through selectTabSelectList[0].
        lastPanel = UILocalData.lastSelectPanel;
        viewPanels = (int[])UILocalData.curSelectViewPanel.Clone();
        viewIndexes = (int[])UILocalData.curSelectViewIndex.Clone();
        UILocalData.lastSelectPanel = 1;
        // Read before the overwrite at the next assignments; each is restored in Dispose.
        clickable = SelectView.isChangeClickable;
        randomRole = UILocalData.randomRole;
        randomBoard = UILocalData.randomSnowboard;
        randomWeapon = UILocalData.randomWeapon;
        SelectView.isChangeClickable = true;
        firstMenu = GameLocalData.firstMenuView;
        GameLocalData.firstMenuView = true;
        // Saved first, then TryWeapon is emptied so the trial tests start with no trial used; the
        // fourth test relies on the first StartTry succeeding.
        tried = HowinEncryption.GetPlayerPrefs("TryWeapon", "");
        record = HowinEncryption.GetPlayerPrefs("RecordTime", "");
        firstGift = PlayerPrefs.GetString("isGetFirstVip", "");
        HowinEncryption.SetPlayerPrefs("TryWeapon", "");                           // nothing tried yet
        trySystem = TrySystem.instance;
        // Cleared for the test; the saved instance is written back in Dispose.
        TrySystem.instance = null;
        portGame = PortMgr.portGame;
        portSound = PortMgr.portSound;

        // Items 1 and 2 get no prefab; only equipment ids from 100 up are registered.
        foreach (int id in Items.Where(id => id >= 100))
        {
            // For example, 102 gives "Character/Body/prefab_102" and 1100 gives
            // "Character/Weapon/prefab_1100".
            string path = "Character/" + (id < 960 ? "Body" : id < 1100 ? "Snowboard" : "Weapon") + "/prefab_" + id;
            resources[path] = Resources.Load(path);
            // Bodies and boards get the child objects that AvatarBody and AvatarSnowboard bind to;
            // a weapon is a bare named prefab, whose clone the tests find in the body's handL.
            EngineHost.AddResource(path, id < 960 ? BodyPrefab(id) : id < 1100 ? BoardPrefab(id) : EngineHost.NewPrefab("prefab_" + id));
        }
        // Saved before the menu's components are created, so Dispose can restore them.
        player = MainMenuPlayer.instance;
        camera = MainPlayerSelect.instance;

        // The root is built inactive so UIManager does not wake until viewList, alertObj and
        // alertPanel are set. Unity runs Awake only when the object becomes active, at
        // SetActive(true) below.
        root = new GameObject("UI Root");
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        // The prefabs UIManager opens by name. Each screen script's prefab name matches the name
        // the tests and screens pass to OpenView.
        manager.viewList = new[] { SelectViewPrefab(), UpgradeViewPrefab(), OneKeyViewPrefab(), OneKeyOverViewPrefab(),
            View<GetToBuyView>("GetToBuyView").gameObject, View<TryAdvanceView>("TryAdvanceView").gameObject, BuyTryPanelPrefab(), Prefab("LevelView"),
            ShopLotteryPushTests.FirstGiftPrefab() };
        // The alert prefab carries a label and an AlertItem; alerts go under the AlertPanel child.
        manager.alertObj = EngineHost.NewPrefab("Alert");
        manager.alertObj.AddComponent<UILabel>();
        manager.alertObj.AddComponent<AlertItem>();
        manager.alertPanel = Child<UIPanel>(root, "AlertPanel");
        root.SetActive(true);

        // Built inactive for the same reason as the UI root: every field below is set before any
        // of the menu's components wake.
        menu = new GameObject("Menu");
        menu.SetActive(false);
        menu.AddComponent<PortGame>();
        menu.AddComponent<PortSound>();
        GameObject builder = Obj(menu, "CharBuilder");
        // The resource holder gets a shadow prefab with a mesh and renderer before CharBuilder is
        // added beside it.
        CharBuildRes res = builder.AddComponent<CharBuildRes>();
        res.shadowPrefab = EngineHost.NewPrefab("Shadow");
        res.shadowPrefab.AddComponent<MeshFilter>().mesh = new Mesh();
        res.shadowPrefab.AddComponent<MeshRenderer>();
        builder.AddComponent<CharBuilder>();
        // The skier on show, with its body parent and the two change animations for body and
        // board.
        MainMenuPlayer skier = Child<MainMenuPlayer>(menu, "MainMenuPlayer");
        skier.bodyParent = Obj(skier.gameObject, "bodyParent").transform;
        skier.changeMovieBody = Child<MovieChange>(skier.gameObject, "changeBody");
        skier.changeMovieSnowboard = Child<MovieChange>(skier.gameObject, "changeSnowboard");
        // The camera animator; the upgrade test checks its state after the upgrade screen opens.
        Child<MainPlayerSelect>(menu, "MainPlayerSelect").cameraMovie = Child<Animator>(menu, "Camera");
        // The sparkle prefab that UpgradeParticle spawns.
        Child<UpgradeParticle>(menu, "UpgradeParticle").parPerfab = EngineHost.NewPrefab("Sparkle");
        menu.SetActive(true);
        // One host step after activation, so the new components run their first frame before any
        // test opens a screen.
        EngineHost.Step();
    }

    public void Dispose()
    {
        // The scene objects are destroyed and stepped first, so their teardown runs before the
        // saved values are written back and cannot overwrite them.
        Object.DestroyImmediate(root);
        Object.DestroyImmediate(menu);
        EngineHost.Step();
        foreach (int id in Items)
        {
            DataItemCenter.SetItemCount(id, counts[id]);
            DataItemCenter.SetItemLevel(id, levels[id]);
        }
        for (int i = 0; i < 3; i++) GameDataManager.setVal(Selections[i], selections[i]);
        UILocalData.lastSelectPanel = lastPanel;
        // The clones taken in the constructor replace the arrays the test may have changed.
        UILocalData.curSelectViewPanel = viewPanels;
        UILocalData.curSelectViewIndex = viewIndexes;
        SelectView.isChangeClickable = clickable;
        UILocalData.randomRole = randomRole;
        UILocalData.randomSnowboard = randomBoard;
        UILocalData.randomWeapon = randomWeapon;
        GameLocalData.firstMenuView = firstMenu;
        HowinEncryption.SetPlayerPrefs("TryWeapon", tried);
        HowinEncryption.SetPlayerPrefs("RecordTime", record);
        PlayerPrefs.SetString("isGetFirstVip", firstGift);
        TrySystem.instance = trySystem;
        PortMgr.portGame = portGame;
        PortMgr.portSound = portSound;
        MainMenuPlayer.instance = player;
        MainPlayerSelect.instance = camera;
        // Each path gets back what Resources held before, replacing the test prefab.
        foreach (KeyValuePair<string, Object> resource in resources) EngineHost.AddResource(resource.Key, resource.Value);
    }

    // ---- the host's part: the scene's prefabs ---------------------------------------------------------------

    // a screen's prefab: its panel, the script, and the script's widgets (Wire)
    static GameObject Prefab(string name)
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        prefab.AddComponent<UIPanel>();
        return prefab;
    }

    /// <summary>
    /// Adds the script to a new screen prefab with a panel, then wires its widgets.
    /// </summary>
    static T View<T>(string name) where T : Component
    {
        T view = Prefab(name).AddComponent<T>();
        Wire(view);
        return view;
    }

    // The widgets a script names that the prefab holds as its children, named after the fields: a plain object, a
    // component (a game script's own widgets wired the same way), a number with its digit sprite; lists and arrays
    // of three. Fields already set (not empty) are left as they are.
    static void Wire(Component script, bool inner = false)
    {
        // Only public instance fields are considered; private and static fields stay as the script
        // leaves them.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = f.GetValue(script);
            // A field already holding a value is skipped. An empty collection counts as unset, so
            // an array or list the script initialises empty still gets three widgets.
            if (value != null && !(value is System.Collections.ICollection set && set.Count == 0)) continue;
            Type type = f.FieldType;
            // The element type for an array or a List<T>. Other generic types give null and fall
            // through to Widget(type), which is false for them.
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null && Widget(element))
            {
                // Three widgets named after the field plus an index; a field "stars" gets children
                // "stars0", "stars1" and "stars2".
                Array items = Array.CreateInstance(element, 3);
                for (int i = 0; i < 3; i++) items.SetValue(Make(script.gameObject, f.Name + i, element, inner), i);
                // A List<T> is built through its constructor that takes a sequence, here the
                // filled array.
                f.SetValue(script, type.IsArray ? items : Activator.CreateInstance(type, items));
            }
            else if (Widget(type)) f.SetValue(script, Make(script.gameObject, f.Name, type, inner));
        }
    }

    /// <summary>
    /// A GameObject or any concrete Component type; abstract component types cannot be added to an
    /// object.
    /// </summary>
    static bool Widget(Type type) { return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract; }

    static object Make(GameObject parent, string name, Type type, bool inner)
    {
        // Each widget is a child object named after the field.
        GameObject go = Obj(parent, name);
        if (type == typeof(GameObject)) return go;
        // A UINum starts with one digit sprite "n0", the form Shown reads.
        if (type == typeof(UINum)) Child<UISprite>(go, "n").spriteName = "n0";
        // Looked up first because some component types, such as Transform, are already on every
        // GameObject and cannot be added again.
        Component c = go.GetComponent(type) ?? go.AddComponent(type);
        // A component from the game's own assembly gets its widgets wired too. It is wired with
        // inner set, so recursion stops at two levels.
        if (!inner && type.Assembly == typeof(SelectView).Assembly) Wire(c, true);
        return c;
    }

    /// <summary>
    /// A body prefab for one role id, with the anchor points AvatarBody binds to: offset, skeleton,
    /// shadow, board and both hands.
    /// </summary>
    static GameObject BodyPrefab(int role)
    {
        GameObject prefab = EngineHost.NewPrefab("prefab_" + role);
        prefab.AddComponent<Animator>();
        AvatarBody body = prefab.AddComponent<AvatarBody>();
        body.bodyOffset = Obj(prefab, "offset").transform;
        body.bodySkeleton = Obj(prefab, "Bip").transform;
        Obj(body.bodySkeleton.gameObject, "huaban_guge");
        body.shadowBindPoint = Obj(prefab, "shadow").transform;
        body.shadowFromPoint = Obj(prefab, "shadowFrom").transform;
        body.snowboardBindPoint = Obj(prefab, "board").transform;
        body.weaponLeftParent = Obj(prefab, "handL").transform;
        body.weaponRightParent = Obj(prefab, "handR").transform;
        // Only role 102 has an object in its show list; every other role gets an empty list.
        prefab.AddComponent<GameObjectShow>().showList = role == 102 ? new[] { Obj(prefab, "badge") } : new GameObject[0];
        // A marker child named after the role; ShownRole finds it to tell which body the skier
        // wears.
        Obj(prefab, "role" + role);
        return prefab;
    }

    /// <summary>
    /// A board prefab whose AvatarSnowboard mesh field points at a child with a MeshRenderer.
    /// </summary>
    static GameObject BoardPrefab(int board)
    {
        GameObject prefab = EngineHost.NewPrefab("prefab_" + board);
        prefab.AddComponent<AvatarSnowboard>().mesh = Child<MeshRenderer>(prefab, "mesh").gameObject;
        return prefab;
    }

    /// <summary>
    /// A list card prefab: the card script wired, without the UIPanel that screen prefabs get.
    /// </summary>
    static GameObject Card<T>(string name) where T : Component
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        Wire(prefab.AddComponent<T>());
        return prefab;
    }

    /// <summary>
    /// The select screen with its three card prefabs and the one-key offer's button, icons and end
    /// positions set before Wire.
    /// </summary>
    static GameObject SelectViewPrefab()
    {
        GameObject prefab = Prefab("SelectView");
        SelectView view = prefab.AddComponent<SelectView>();
        view.selectItemHeroPrefab = Card<SelectViewItemHero>("hero");
        // Starts hidden, so the fragment test's check that it is active shows the card turned it
        // on.
        view.selectItemHeroPrefab.GetComponent<SelectViewItemHero>().fragmentObj.SetActive(false);   // the new-fragment badge
        view.selectItemBoardPrefab = Card<SelectViewItemBoard>("board");
        view.selectItemWeaponPrefab = Card<SelectViewItemWeapon>("weapon");
        view.timeToShowOneKeyBuy = 5f;                                                 // the set's offer, after 5 s
        view.oneKeyActiveButton = Obj(prefab, "oneKeyActiveButton");                  // its two other items fly to their tabs
        // Two icon sprites, one under each of the button's left and right children.
        view.oneKeyActiveSprite = new[] { Sprite(Obj(view.oneKeyActiveButton, "left"), "icon"), Sprite(Obj(view.oneKeyActiveButton, "right"), "icon") };
        // Three end positions, all left at zero.
        view.allKeySpriteEndPosition = new Vector3[3];
        // Runs after the hand-set fields, which Wire then skips as already set; only the rest get
        // generated widgets.
        Wire(view);
        // selectShowItem and its gradeMark and name were created by Wire's inner pass; they get
        // the tweens the screen plays on them.
        foreach (GameObject tweened in new[] { view.selectShowItem.gradeMark.gameObject, view.selectShowItem.name.gameObject })
        {
            tweened.AddComponent<TweenPosition>();
            tweened.AddComponent<TweenAlpha>();
        }
        view.oneKeyActiveButton.AddComponent<TweenPosition>();
        return prefab;
    }

    // the stat panel: the item's stars (five) and numbers now and at the next level
    static upgradeItem StatPanel(GameObject parent)
    {
        // The star lists are set before Wire so they keep five entries instead of Wire's default
        // three.
        upgradeItem item = Child<upgradeItem>(parent, "item");
        item.m_starList = Enumerable.Range(0, 5).Select(i => Obj(item.gameObject, "star" + i)).ToList();
        item.m_starNextList = Enumerable.Range(0, 5).Select(i => Obj(item.gameObject, "starNext" + i)).ToList();
        Wire(item, true);
        return item;
    }

    /// <summary>
    /// The upgrade screen shares the stat panel layout with the two one-key screens below.
    /// </summary>
    static GameObject UpgradeViewPrefab()
    {
        GameObject prefab = Prefab("UpgradeView");
        UpgradeView view = prefab.AddComponent<UpgradeView>();
        // Set before Wire so Wire leaves the hand-built stat panel in place.
        view.m_item = StatPanel(prefab);
        Wire(view);
        return prefab;
    }

    internal static GameObject OneKeyViewPrefab()
    {
        GameObject prefab = Prefab("OneKeyView");
        OneKeyView view = prefab.AddComponent<OneKeyView>();
        view.m_item = StatPanel(prefab);
        Wire(view);
        return prefab;
    }

    static GameObject OneKeyOverViewPrefab()
    {
        GameObject prefab = Prefab("OneKeyOverView");
        OneKeyOverView view = prefab.AddComponent<OneKeyOverView>();
        view.m_item = StatPanel(prefab);
        Wire(view);
        // The three buttons made by Wire each tween themselves and get a sprite.
        foreach (UIButton button in new[] { view.roleButton, view.snowBoardButton, view.weaponButton })
        {
            button.tweenTarget = button.gameObject;
            button.gameObject.AddComponent<UISprite>();
        }
        return prefab;
    }

    static GameObject BuyTryPanelPrefab()
    {
        BuyTryPanelView view = View<BuyTryPanelView>("BuyTryPanelView");
        // "{0}" formats make the labels show the bare value, so the keep offer's cost label reads
        // "1000". The coin sprite name "15" is what the fourth test expects on buyTypeIconSprite.
        view.nameLableText = "{0}";
        view.discussLableText = "永久拥有";
        view.buyCostTxt = "{0}";
        view.coinSpriteName = "15";
        return view.gameObject;
    }

    // ---- what the screens show ---------------------------------------------------------------------------------

    /// <summary>The number a UINum shows (its digit sprites are "n0".."n9").</summary>
    static string Shown(UINum num) { return string.Concat(num.GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Substring(1))); }

    /// <summary>The role whose body the menu's skier wears.</summary>
    static int ShownRole() { return new[] { 100, 101, 102, 103, 104 }.Single(role => MainMenuPlayer.instance.body.transform.Find("role" + role)); }

    /// <summary>
    /// Opens the select screen as the menu does, with MenuView as the screen it came from. It steps
    /// once so the screen sets up, then returns the screen's instance.
    /// </summary>
    static SelectView OpenSelect()
    {
        PortMgr.portUI.OpenView("SelectView", "MenuView");
        EngineHost.Step();
        return SelectView.instance;
    }

    /// <summary>
    /// Only roles 100 and board 960 are owned and item 2 starts at 0. Each purchase is tried once
    /// short of the price and once with enough.
    /// </summary>
    [Fact]
    public void TheSelectScreenSavesTheChosenItemsBuysWithCoinsAndStartsOnlyWithAllThreeOwned()
    {
        SelectView select = OpenSelect();
        Assert.True(select.selectTabSelectList[0].activeSelf);
        Assert.Equal(5, select.itemList.Count);
        Assert.Equal("基础", select.selectShowItem.name.text);
        Assert.Equal("upgrade_word", select.m_BuyGrade.spriteName);                     // owned: the green button upgrades
        // Picks the card for role 101 from the five role cards.
        SelectViewItemHero hawaii = select.itemList.Select(card => card.GetComponent<SelectViewItemHero>()).Single(card => card.getID() == 101);
        Assert.Equal("goumai", hawaii.m_buyAndUpgrade.spriteName);
        Assert.Equal("15", hawaii.m_paySpecies.spriteName);                           // 1000 coins (pay config 2)
        Assert.Equal("1000", Shown(hawaii.m_pirce));

        select.OnClickRightButton();                                                  // the next role: saved and shown
        Assert.Equal(101, GameDataManager.getVali(G_DataType.CUR_ROLE));
        Assert.Equal("夏威夷", select.selectShowItem.name.text);
        Assert.Equal(101, ShownRole());
        Assert.Equal("goumai", select.m_BuyGrade.spriteName);
        Assert.Equal("item_2", select.m_CoinAndDiamond.spriteName);
        Assert.Equal("1000", Shown(select.m_CoinAndDiamondNum));

        // One coin short of the 1000 price.
        DataItemCenter.SetItemCount(2, 999);
        select.onClickupdate();                                                       // refused: 999 coins
        Assert.Equal(0, DataItemCenter.GetItemCount(101));
        Assert.Equal(999, DataItemCenter.GetItemCount(2));
        // 1500 coins minus the 1000 price leaves the 500 checked below.
        DataItemCenter.SetItemCount(2, 1500);
        select.onClickupdate();
        Assert.Equal(1, DataItemCenter.GetItemCount(101));
        Assert.Equal(500, DataItemCenter.GetItemCount(2));
        Assert.Equal("upgrade_word", select.m_BuyGrade.spriteName);
        Assert.Equal("upgrade_word", hawaii.m_buyAndUpgrade.spriteName);
        // Moves back to role 100, so the start below uses the owned first role.
        select.OnClickLeftButton();
        Assert.Equal(100, GameDataManager.getVali(G_DataType.CUR_ROLE));

        select.OnClickSelectTab(3);                                                   // no weapon chosen yet: one is picked
        int weapon = GameDataManager.getVali(G_DataType.CUR_WEAPON);
        Assert.True(select.selectTabSelectList[2].activeSelf);
        Assert.Equal(5, select.itemList.Count);                                       // one card per weapon line
        Assert.Equal(DataCenter.GetDataWeapon(weapon).name, select.selectShowItem.name.text);
        // The chosen weapon's model is cloned as the first child of the body's left hand.
        Assert.Equal("prefab_" + weapon + "(Clone)", MainMenuPlayer.instance.body.transform.Find("handL").GetChild(0).name);

        select.OnClickStart();                                                        // the weapon is not owned
        // Starting with an unowned weapon opens the buy offer instead of LevelView.
        GetToBuyView offer = UIManager.FindOpenView("GetToBuyView").GetComponent<GetToBuyView>();
        Assert.Equal(DataCenter.GetDataWeapon(weapon).name, offer.m_name.text);
        Assert.Equal("购买需要1000金币", offer.buyAdLable.text);
        Assert.Null(UIManager.FindOpenView("LevelView"));
        // One step before buying, so the offer finishes opening.
        EngineHost.Step();
        offer.OnClickBuy();                                                           // refused: 500 coins
        Assert.Equal(0, DataItemCenter.GetItemCount(weapon));
        // After a refused buy, the offer is still the screen on top.
        Assert.Same(offer.gameObject, UIManager.GetFirstView());
        DataItemCenter.SetItemCount(2, 1000);
        offer.OnClickBuy();                                                           // bought: the start goes on
        // Two steps let the offer close and LevelView open.
        EngineHost.Step(2);
        Assert.Equal(1, DataItemCenter.GetItemCount(weapon));
        Assert.Equal(0, DataItemCenter.GetItemCount(2));
        Assert.Null(UIManager.FindOpenView("GetToBuyView"));
        Assert.NotNull(UIManager.FindOpenView("LevelView"));
        Assert.Null(UIManager.FindOpenView("SelectView"));
        // The saved choices are the first role, the first board and the weapon picked on the tab.
        Assert.Equal(new[] { 100, 960, weapon }, Selections.Select(s => GameDataManager.getVali(s)));
    }

    [Fact]
    public void TheSuitOfferedWithAnUnownedRoleChargesItsPriceAndWhenPaidGivesTheRoleItsBoardAndItsWeapon()
    {
        // The chosen role is set before the screen opens, so it opens on unowned role 103.
        GameDataManager.setVal(G_DataType.SELECT_PLAYER, 103);
        SelectView select = OpenSelect();
        EngineHost.RunFor(5.1f);                                                      // the set's offer, after 5 s
        Assert.True(select.oneKeyActiveButton.activeSelf);
        Assert.Equal("购买需要20元", select.oneKeyBuyLable.text);
        // The count before this test, so Skip isolates the charges made here.
        int charges = Java.PaymentJoy.charges.Count;
        select.BuyOneKeyBuy();                                                        // billing answers unpaid
        // An unpaid answer gives none of the role, board or weapon.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { 103, 966, 1109 }.Select(DataItemCenter.GetItemCount));
        Java.PaymentJoy.AnswerNextChargePaid();
        select.BuyOneKeyBuy();
        // Each attempt records a charge of 25, the unpaid one included.
        Assert.Equal(new[] { 25, 25 }, Java.PaymentJoy.charges.Skip(charges));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 103, 966, 1109 }.Select(DataItemCenter.GetItemCount));
        // The offer's button hides once the set is owned.
        Assert.False(select.oneKeyActiveButton.activeSelf);
    }

    // the stat panel's numbers now and at the next level, and its stars
    static string[] Stats(upgradeItem item)
    {
        // Steps first so the panel shows the latest level. The result is current first number,
        // current second number, next-level first number, next-level second number, and active
        // stars with "*". For example, { "1", "3", "1", "4", "1*" } at level 1.
        EngineHost.Step();
        return new[] { Shown(item.m_fistNum), Shown(item.m_secondNum), Shown(item.m_fistNumNext), Shown(item.m_secondNumNext),
            item.m_starList.Count(s => s.activeSelf) + "*" };
    }

    /// <summary>
    /// Role 100 at level 1 and no coins. Each upgrade path is tried refused, then paid, and the
    /// level and the panel are checked.
    /// </summary>
    [Fact]
    public void UpgradingRaisesTheShownItemALevelForItsPriceOrToMaxEvolvesTheWeaponAndARefusedPaymentChangesNothing()
    {
        OpenSelect().onClickupdate();                                                 // the owned role's green button
        // Two steps let the select screen close and the upgrade screen open.
        EngineHost.Step(2);
        UpgradeView upgrade = UpgradeView.instance;
        Assert.Null(UIManager.FindOpenView("SelectView"));
        Assert.True(MainPlayerSelect.instance.cameraMovie.GetCurrentAnimatorStateInfo(0).IsName("Movie_Camera_UpgradeEnter"));
        Assert.Equal("基础", upgrade.m_item.m_nameList[0].text);
        Assert.Equal(new[] { "生命", "起步加速" }, new[] { upgrade.m_item.m_firstTile.text, upgrade.m_item.m_secondTitle.text });
        Assert.Equal(new[] { "1", "3", "1", "4", "1*" }, Stats(upgrade.m_item));       // roleLevel 1001 and 1002
        Assert.Equal(new[] { "upgrade_word", "item_2" }, new[] { upgrade.m_payInfo.spriteName, upgrade.m_payKind.spriteName });
        Assert.Equal("1000", Shown(upgrade.m_upgradeMoney));                          // level 2: pay config 2

        // One coin short of the level-2 price, so nothing changes, including the panel.
        DataItemCenter.SetItemCount(2, 999);
        upgrade.UseUpGradeButton();                                                   // refused
        Assert.Equal(1, DataItemCenter.GetItemLevel(100));
        Assert.Equal(999, DataItemCenter.GetItemCount(2));
        Assert.Equal(new[] { "1", "3", "1", "4", "1*" }, Stats(upgrade.m_item));
        DataItemCenter.SetItemCount(2, 1000);
        // Exactly 1000 coins pays for level 2 and leaves 0.
        upgrade.UseUpGradeButton();
        Assert.Equal(2, DataItemCenter.GetItemLevel(100));
        Assert.Equal(0, DataItemCenter.GetItemCount(2));
        Assert.Equal(new[] { "1", "4", "2", "5", "2*" }, Stats(upgrade.m_item));
        Assert.Equal("item_1", upgrade.m_payKind.spriteName);                         // level 3: 20 diamonds
        Assert.Equal("20", Shown(upgrade.m_upgradeMoney));

        // The count before the one-key charge, so Skip isolates it.
        int charges = Java.PaymentJoy.charges.Count;
        upgrade.UseOneKeyUpgrade();                                                   // 10 yuan, billing answers unpaid
        // A single charge of 10 is recorded and the level stays at 2.
        Assert.Equal(new[] { 10 }, Java.PaymentJoy.charges.Skip(charges));
        Assert.Equal(2, DataItemCenter.GetItemLevel(100));
        Java.PaymentJoy.AnswerNextChargePaid();
        upgrade.UseOneKeyUpgrade();
        // A paid one-key upgrade moves the role from level 2 straight to 5.
        Assert.Equal(5, DataItemCenter.GetItemLevel(100));
        Assert.Equal("2", Stats(upgrade.m_item)[0]);
        Assert.Equal("5*", Stats(upgrade.m_item)[4]);
        // At level 5 the panel shows its continue marker and hides the next-level part; the pay
        // sprite and the one-key button change as well.
        Assert.True(upgrade.m_item.m_toBeContinue.activeSelf);
        Assert.False(upgrade.m_item.m_nextLevel.activeSelf);
        Assert.Equal("yimanji", upgrade.m_payInfo.spriteName);
        Assert.False(upgrade.m_oneKey.activeSelf);

        // the weapon at level 5 evolves into the next of its line, bought as that one's first level
        DataItemCenter.SetItemCount(1100, 1);
        // The weapon is owned at level 5, the top, so the panel offers the next weapon of its line
        // instead of a level.
        DataItemCenter.SetItemLevel(1100, 5);
        GameDataManager.setVal(G_DataType.CUR_WEAPON, 1100);
        UIManager.OpenView("UpgradeView", "SelectView");
        // 3 is the weapon tab, as with lastSelectPanel elsewhere in these tests.
        upgrade.initPanel(3, 1100);
        Assert.Equal(new[] { "武器1100", "武器1101" }, upgrade.m_item.m_nameList.Take(2).Select(l => l.text));
        // Stats steps on each call, so the two reads come from separate frames.
        Assert.Equal(new[] { "35", "25" }, new[] { Stats(upgrade.m_item)[0], Stats(upgrade.m_item)[2] });
        Assert.Equal("EvolutionGreen", upgrade.m_payInfo.spriteName);
        Assert.Equal("1000", Shown(upgrade.m_upgradeMoney));
        upgrade.UseUpGradeButton();                                                   // refused: no coins
        Assert.Equal(0, DataItemCenter.GetItemCount(1101));
        Assert.Equal(1100, GameDataManager.getVali(G_DataType.CUR_WEAPON));
        DataItemCenter.SetItemCount(2, 1000);
        // With 1000 coins the evolution gives one 1101, makes it the chosen weapon and puts its
        // model in the left hand.
        upgrade.UseUpGradeButton();
        Assert.Equal(1, DataItemCenter.GetItemCount(1101));
        Assert.Equal(1101, GameDataManager.getVali(G_DataType.CUR_WEAPON));
        Assert.Equal("武器1101", upgrade.m_item.m_nameList[0].text);
        Assert.Equal("prefab_1101(Clone)", MainMenuPlayer.instance.body.transform.Find("handL").GetChild(0).name);

        // the same after a level: the push's one-key screen for the board, and the end of run's for a role
        UIManager.CloseView("UpgradeView");
        // The one-key screen opens with "None" as the screen it came from.
        UIManager.OpenView(OneKeyView.keyView, "None");
        OneKeyView oneKey = OneKeyView.instance;
        oneKey.initView(960);
        // Three steps let the screen open and fill in.
        EngineHost.Step(3);
        // The upgrade count sprite shows the levels left to 5: "updateNum-4" at level 1, then
        // "updateNum-3" at level 2 after the paid upgrade below.
        Assert.Equal(new[] { "滑板1", "updateNum-4", "item_2" }, new[] { oneKey.m_item.m_nameList[0].text, oneKey.m_upgradeNum.spriteName, oneKey.m_payKind.spriteName });
        oneKey.OnClickUpgrade();                                                      // refused: no coins
        Assert.Equal(1, DataItemCenter.GetItemLevel(960));
        DataItemCenter.SetItemCount(2, 1000);
        oneKey.OnClickUpgrade();
        Assert.Equal(2, DataItemCenter.GetItemLevel(960));
        Assert.Equal("updateNum-3", oneKey.m_upgradeNum.spriteName);
        // The unpaid one-key charge leaves level 2.
        oneKey.OnClickOneKey();                                                       // unpaid
        Assert.Equal(2, DataItemCenter.GetItemLevel(960));
        Java.PaymentJoy.AnswerNextChargePaid();
        oneKey.OnClickOneKey();
        Assert.Equal(5, DataItemCenter.GetItemLevel(960));
        // At level 5 the max marker shows in place of the upgrade button.
        Assert.True(oneKey.levelMaxButton.activeSelf);
        Assert.False(oneKey.upgradeButton.activeSelf);

        // Role 101 is owned before the end-of-run screen is shown for it.
        DataItemCenter.SetItemCount(101, 1);
        UIManager.OpenView(OneKeyOverView.keyView, "None");
        OneKeyOverView over = OneKeyOverView.instance;
        over.initView(101, 0);
        EngineHost.Step(3);
        Assert.Equal(new[] { "夏威夷", "updateNum-4" }, new[] { over.m_item.m_nameList[0].text, over.m_upgradeNum.spriteName });
        over.OnClickUpgrade();                                                        // refused: no coins
        Assert.Equal(1, DataItemCenter.GetItemLevel(101));
        DataItemCenter.SetItemCount(2, 1000);
        over.OnClickUpgrade();
        Assert.Equal(2, DataItemCenter.GetItemLevel(101));
        Assert.Equal("updateNum-3", over.m_upgradeNum.spriteName);
        // Closing and stepping three times removes the screen from the open views.
        over.OnClickClose();
        EngineHost.Step(3);
        Assert.Null(UIManager.FindOpenView(OneKeyOverView.keyView));
    }

    /// <summary>
    /// The trial uses the weapon tab with 1103 chosen but not owned.
    /// </summary>
    [Fact]
    public void ATrialIsGivenOnceCountsDownLetsTheRunStartEndsWhenItsTimeIsUpAndTheItemCanBeBoughtToKeep()
    {
        GameDataManager.setVal(G_DataType.CUR_WEAPON, 1103);
        UILocalData.lastSelectPanel = 3;
        // The trial length is read in hours and converted to seconds.
        Assert.True(TrySystem.instance.StartTry(1103, DataItemCenter.GetTrialWeaponTime() * 3600));   // as TryPanelView's button
        // A second trial is refused while one has been used, and stays refused after the first
        // ends.
        Assert.False(TrySystem.instance.StartTry(1106, 3600));                                       // one trial only
        Assert.False(TrySystem.instance.CheckCanStartTry(1106));

        SelectView select = OpenSelect();                                             // the trial's panel comes with it
        EngineHost.Step();
        TryAdvanceView trial = TryAdvanceView.instance;
        Assert.Equal("武器1103", trial.nameLable.text);
        Assert.Equal("sj-weapon-1103", trial.itemSprite.spriteName);
        Assert.Equal("购买需要1000金币", trial.buyRmbLable.text);
        // The remaining time is the full trial, or a few seconds under it if the clock has moved
        // on.
        Assert.Matches("^剩余时间:(12时0分0秒|11时59分[0-9]+秒)$", trial.timeLable.text);          // on the device's clock
        trial.OnClickBuy();                                                           // refused: no coins
        Assert.Equal(0, DataItemCenter.GetItemCount(1103));
        // A refused buy leaves the trial running and its panel open.
        Assert.True(TrySystem.instance.ContinueTry());
        Assert.Same(trial.gameObject, UIManager.FindOpenView("TryAdvanceView"));

        // The start goes to LevelView because the weapon is on trial, and both offers stay closed.
        select.OnClickStart();                                                        // not owned, but on trial
        EngineHost.Step(2);
        Assert.NotNull(UIManager.FindOpenView("LevelView"));
        Assert.Null(UIManager.FindOpenView("GetToBuyView"));
        Assert.Null(UIManager.FindOpenView("TryAdvanceView"));

        // LevelView is closed and the select screen reopened, which brings the trial panel back.
        UIManager.CloseView("LevelView");                                             // back on the select screen
        select = OpenSelect();
        EngineHost.Step();
        trial = TryAdvanceView.instance;
        Assert.NotNull(UIManager.FindOpenView("TryAdvanceView"));
        // twelve hours later (the trial counts on the device's clock from its saved start)
        DateTime start = DateTime.Now.AddHours(-12);
        // The saved record is the start time in this pattern, an underscore, and the trial length
        // in seconds. Moving the start back 12 hours uses up the trial.
        DataItemCenter.SetLastTimeRecord(start.ToString("yyyy_M_d_H_m_s") + "_" + DataItemCenter.GetTrialWeaponTime() * 3600);
        // Starting now finds the trial ended: the countdown reads zero, the trial panel closes,
        // and the buy offer opens instead of LevelView.
        select.OnClickStart();
        EngineHost.Step(2);
        Assert.Equal("剩余时间:0时0分0秒", trial.timeLable.text);
        Assert.Null(UIManager.FindOpenView("TryAdvanceView"));
        Assert.False(TrySystem.instance.ContinueTry());
        Assert.Equal("武器1103", UIManager.FindOpenView("GetToBuyView").GetComponent<GetToBuyView>().m_name.text);
        Assert.Null(UIManager.FindOpenView("LevelView"));
        Assert.False(TrySystem.instance.CheckCanStartTry(1106));

        // the offer to keep it
        BuyTryPanelView keep = UIManager.OpenView("BuyTryPanelView", "SelectView").GetComponent<BuyTryPanelView>();
        // Fills the keep offer from the tried weapon's data.
        keep.SetTryItem(1103);
        Assert.Equal(new[] { "武器1103", "1000", "购买需要1000金币" }, new[] { keep.nameLable.text, keep.buyCostLable.text, keep.buyWeaponLable.text });
        Assert.Equal("15", keep.buyTypeIconSprite.spriteName);
        // No coins are given yet, so the buy is refused and the offer stays open.
        keep.OnClickBuy();                                                            // refused: no coins
        Assert.Equal(0, DataItemCenter.GetItemCount(1103));
        Assert.Same(keep.gameObject, UIManager.FindOpenView("BuyTryPanelView"));
        DataItemCenter.SetItemCount(2, 1000);
        // With 1000 coins the weapon is bought and the offer closes.
        keep.OnClickBuy();
        Assert.Equal(1, DataItemCenter.GetItemCount(1103));
        Assert.Null(UIManager.FindOpenView("BuyTryPanelView"));
        // The select screen, still on the weapon tab, now shows the owned item's upgrade button.
        Assert.Equal("upgrade_word", select.m_BuyGrade.spriteName);                   // owned now on the weapon tab
    }

    [Fact]
    public void BuyingTheTriedWeaponOnItsTrialPanelLeavesOneAndEndsTheTrial()
    {
        // A one-hour trial of 1109 on the weapon tab, so the trial panel opens with the select
        // screen.
        GameDataManager.setVal(G_DataType.CUR_WEAPON, 1109);
        UILocalData.lastSelectPanel = 3;
        Assert.True(TrySystem.instance.StartTry(1109, 3600));
        OpenSelect();
        EngineHost.Step();
        DataItemCenter.SetItemCount(2, 1000);
        TryAdvanceView.instance.OnClickBuy();                                         // 1000 coins
        Assert.Equal(1, DataItemCenter.GetItemCount(1109));
        Assert.Equal(0, DataItemCenter.GetItemCount(2));
        // Buying the tried weapon ends its trial.
        Assert.False(TrySystem.instance.ContinueTry());
    }

    [Fact]
    public void FragmentsFromAPaidFirstGiftShowAsNewOnTheirRolesCard()
    {
        UILocalData.ClearFragment(1001);                                              // none of Hawaii's new yet
        // The first-gift screen is opened directly by its name.
        FirstGiftView gift = UIManager.OpenView(FirstGiftView.Name).GetComponent<FirstGiftView>();
        // The next charge answers paid, so the gift's confirm completes.
        Java.PaymentJoy.AnswerNextChargePaid();
        gift.OnConfirm();                                                             // two of fragment 1001
        SelectViewItemHero hawaii = OpenSelect().itemList.Select(card => card.GetComponent<SelectViewItemHero>()).Single(card => card.getID() == 101);
        // The role 101 card shows its new-fragment badge with the count of two.
        Assert.True(hawaii.fragmentObj.activeSelf);
        Assert.Equal("2", hawaii.fragmentLable.text);
    }
}
