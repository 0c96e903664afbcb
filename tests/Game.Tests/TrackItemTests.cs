using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The items of a run's road, in RunTests' game scene (with the scene's lights and its UI opening the HUD): the level's
// road prefab lists the items' prefabs (built here as the prefabs hold them) and its segments, which place them (the
// shipped road1's chunks with this file's items, saved as the level editor saves a segment); ItemFactory and ItemPool
// make them as the track adds each chunk. The skier reaches them on its own; the engine's part, the trigger and
// collider messages of the skier's CharacterController, is sent by Ride.
public class TrackItemTests : IDisposable
{
    const string RoadName = "trackItems";
    const float Lane = 3f, Height = -1f;     // the skier's line down road1, and its centre's height
    readonly RunTests run;
    readonly LevelRoad levelRoad;
    readonly string[] oldRoads;
    readonly RoadVO[] oldRoadInds;
    readonly GameObject[] oldItems;
    readonly IPortUI oldPortUI;
    readonly UIManager oldUIManager;
    readonly int oldBullet;
    DataLevelVO lapsLevel;
    int oldLaps;
    /// <summary>
    /// The trigger colliders the skier is inside now. Ride sends the enter on adding one and the
    /// exit on removing it.
    /// </summary>
    readonly HashSet<Collider> touching = new HashSet<Collider>();
    PlayerAvatar player;

    /// <summary>
    /// The level road prefab, the port, the UI manager and the saved bullet are shared by the one
    /// game every test runs in. They are kept here so Dispose can put them back.
    /// </summary>
    public TrackItemTests()
    {
        run = new RunTests();           // the menu's level objects, the game scene and the skier's prefabs
        levelRoad = ((GameObject)Resources.Load("LevelRoad/LevelRoad2")).GetComponent<LevelRoad>();
        oldRoads = levelRoad.roadNameData;
        oldRoadInds = levelRoad.roadIndData;
        oldItems = levelRoad.itemData;
        oldPortUI = PortMgr.portUI;
        oldUIManager = UIManager.instance;
        oldBullet = GameDataManager.getVali(G_DataType.CHAR_BULLET, false);
        // Subscribed before the run starts, so the HUD is added when the game scene loads.
        EngineHost.SceneLoaded += AddHud;
    }

    public void Dispose()
    {
        // Unsubscribed first, so no later scene load adds a HUD.
        EngineHost.SceneLoaded -= AddHud;
        run.Dispose();
        levelRoad.roadNameData = oldRoads;
        levelRoad.roadIndData = oldRoadInds;
        levelRoad.itemData = oldItems;
        PortMgr.portUI = oldPortUI;
        UIManager.instance = oldUIManager;
        GameDataManager.setVal(G_DataType.CHAR_BULLET, oldBullet);
        // Only the laps test sets lapsLevel. Otherwise the level's lap count is left alone.
        if (lapsLevel != null) lapsLevel.levelRoundTotal = oldLaps;
    }

    // the game scene's lights, and its UI object opening the HUD first
    static void AddHud(string scene)
    {
        if (scene != Loader.gameScene) return;
        new GameObject("LightingManager").AddComponent<LightingManager>();
        // "UI" is the object StartedGame.Ensure made with a PortUI.
        UIManager manager = GameObject.Find("UI").AddComponent<UIManager>();
        manager.initView = GameView.GameViewName;
        GameObject hud = HudTests.GameViewPrefab();
        GameView view = hud.GetComponent<GameView>();
        view.tryPanelObj = Widgets.Child<Transform>(hud, "tryPanel").gameObject;     // the weapon on trial's panel
        view.tryTimeLable = Widgets.Child<UILabel>(view.tryPanelObj, "time");
        view.buyTryLableWord = Widgets.Child<UILabel>(view.tryPanelObj, "buy");
        // The trial panel starts hidden.
        view.tryPanelObj.SetActive(false);
        view.phoneCardSpriteName = new[] { "card2", "card4", "card10" };               // the phone cards' pictures
        // The penguin tags are added at the end of the prefab's list, and the car tags three
        // places after them.
        view.scoreTag = new List<string>(view.scoreTag) { "penguin1", "penguin5", "penguin10", "car1", "car5", "car10" }.ToArray();
        // 12 and 15 are where these tags land only if the prefab's scoreTag held 12 entries before
        // them.
        view.scoreStartInd = new List<int>(view.scoreStartInd) { 12, 15 }.ToArray();   // score tips of penguins, cars
        manager.viewList = new[] { hud };
    }

    // the level's road: its item prefabs, and its segments one after the other, each road1's four 100 m chunks
    // holding the items of its chunks (chunk 4 is the second segment's first)
    void Ship(GameObject[] prefabs, params SegmentItemReference[] items)
    {
        int segments = 1;
        // The last chunk sets how many segments are needed: chunk 6 gives 6 / 4 + 1 = 2 segments.
        // With no items there is still one segment.
        foreach (SegmentItemReference item in items) segments = Mathf.Max(segments, item.chunkNumber / 4 + 1);
        levelRoad.roadNameData = new string[segments];
        levelRoad.roadIndData = new RoadVO[segments];
        for (int i = 0; i < segments; i++)
        {
            // Each segment gets its own road1, since its itemsSets is replaced below.
            SegmentSequence road = (SegmentSequence)DataSerializer.Deserialize(Resources.Load<TextAsset>("Segments/road1").bytes, SegmentFactory.Instance);
            List<SegmentItemReference> own = new List<SegmentItemReference>();
            foreach (SegmentItemReference item in items)
                if (item.chunkNumber / 4 == i)
                {
                    // The caller's reference is copied because it is checked again for each later
                    // segment. Changing its chunk number in place would drop it: chunk 5 would
                    // become 1, and 1 / 4 is 0, not 1.
                    SegmentItemReference copy = (SegmentItemReference)item.Clone();
                    // The chunk within its segment: chunk 6 is segment 1's chunk 2.
                    copy.chunkNumber %= 4;
                    own.Add(copy);
                }
            road.itemsSets = new[] { new SegmentItemsSet { items = own.ToArray() } };
            string name = RoadName + i;
            // The resource path matches the name stored in roadNameData, e.g.
            // "Segments/trackItems0".
            EngineHost.AddResource("Segments/" + name, new TextAsset(name, DataSerializer.Serialize(road, SegmentFactory.Instance)));
            levelRoad.roadNameData[i] = name;
            levelRoad.roadIndData[i] = new RoadVO { roadNameInd = i };
        }
        levelRoad.itemData = prefabs;
    }

    // an item on the skier's line, a fraction of the way down a chunk, with parameters as the editor saves them
    static SegmentItemReference At(string id, int chunk, float distance, float x = Lane, string parameters = null)
    {
        return new SegmentItemReference { itemId = id, chunkNumber = chunk, trackDistance = distance, positionOffset = new Vector3(x, Height, 0f), parameters = parameters };
    }

    /// <summary>
    /// The distance down the road: Z(2, 0.5f) = 200 + 50 = 250 m.
    /// </summary>
    static float Z(int chunk, float distance) { return chunk * 100f + distance * 100f; }

    // the editor's saved parameters of an item: the named values its Serialize reads
    static string Parameters(Action<DataSerializer> write) { return StringUtil.EncodeTo64(DataSerializer.Serialize(new Saved(write))); }

    sealed class Saved : IDataSerializable
    {
        readonly Action<DataSerializer> write;
        public Saved(Action<DataSerializer> write) { this.write = write; }
        public void Serialize(DataSerializer dataSerializer) { write(dataSerializer); }
    }

    // an item prefab hit through a collider: the item, its collider child (a trigger unless said) listed in its
    // colliders, and a model with its material
    static GameObject Solid<T>(string id, Vector3 size, Action<T, GameObject> setup = null, string colliderName = "box", bool trigger = true) where T : BaseItem
    {
        GameObject prefab = EngineHost.NewPrefab(id);
        T item = prefab.AddComponent<T>();
        item.itemId = id;
        item.particleSystems = new ParticleSystem[0];
        item.editableTransforms = new Transform[0];
        BoxCollider box = Widgets.Child<BoxCollider>(prefab, colliderName);
        box.size = size;
        box.isTrigger = trigger;
        item.colliders = new Collider[] { box };
        Widgets.Child<MeshRenderer>(prefab, "model").sharedMaterial = new Material();
        // The setup runs last, so it sees the item's collider and model already set.
        setup?.Invoke(item, prefab);
        return prefab;
    }

    // a pickup prefab as RunTests builds it (its receiver on the pickup layer), with its inspector values
    static GameObject Pickup<T>(string id, Action<T> setup = null) where T : ItemPickup
    {
        GameObject prefab = RunTests.Item<T>(id);
        setup?.Invoke(prefab.GetComponent<T>());
        return prefab;
    }

    // a collectible that comes back: its model, which it hides while away, and its inspector values
    static GameObject Repeat<T>(string id, Action<T> setup) where T : ItemRepeat
    {
        GameObject prefab = EngineHost.NewPrefab(id);
        T item = prefab.AddComponent<T>();
        item.itemId = id;
        item.particleSystems = new ParticleSystem[0];
        item.colliders = new Collider[0];
        item.editableTransforms = new Transform[0];
        item.model = Widgets.Child<MeshRenderer>(prefab, "model").transform;
        // Hiding the model while away lets the tests read activeSelf to tell whether the item is
        // back.
        item.hideTrList = new[] { item.model };
        setup(item);
        return prefab;
    }

    /// <summary>
    /// A child the prefab already has under that name is reused before going to Widgets.Child.
    /// </summary>
    static Transform Part(GameObject prefab, string name) { return prefab.transform.Find(name) ?? Widgets.Child<Transform>(prefab, name); }

    // the item of the road placed at z (the track's items are at their chunk's place)
    static T Placed<T>(string id, float z) where T : BaseItem
    {
        foreach (T item in Object.FindObjectsOfType<T>())
            if (item.itemId == id && Mathf.Abs(item.trans.position.z - z) < 1f) return item;
        return null;
    }

    // the HUD's tips flying now: their pictures
    static List<string> Tips()
    {
        List<string> shown = new List<string>();
        // GetComponentsInChildren skips inactive objects, so only the tips now showing are listed.
        foreach (RepeatTipItem tip in GameView.instance.GetComponentsInChildren<RepeatTipItem>()) shown.Add(tip.icon.spriteName);
        return shown;
    }

    void Start()
    {
        player = RunTests.StartRun();
        PortMgr.portGame.VersusStartEnd();
    }

    // frames run; the skier's controller touches the item colliders it overlaps as the engine would tell it: a
    // trigger's OnTriggerEnter once on entering (to the skier and the trigger) and OnTriggerExit on leaving, a solid
    // collider's OnControllerColliderHit on each move into it
    bool Ride(Func<bool> until, int maxFrames = 1500)
    {
        CharacterController body = player.GetComponent<CharacterController>();
        for (int frame = 0; frame < maxFrames; frame++)
        {
            EngineHost.Step();
            foreach (BaseItem item in Object.FindObjectsOfType<BaseItem>())
                foreach (Collider c in item.GetComponentsInChildren<Collider>())
                {
                    // A disabled collider or controller counts as outside, so turning colliders
                    // off sends the exit.
                    bool inside = c.enabled && body.enabled && body.bounds.Intersects(c.bounds);
                    if (inside && !c.isTrigger)
                        player.gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(c, player.trans.position), SendMessageOptions.DontRequireReceiver);
                    else if (inside && touching.Add(c))
                    {
                        player.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
                        c.gameObject.SendMessage("OnTriggerEnter", body, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (!inside && touching.Remove(c))
                    {
                        player.gameObject.SendMessage("OnTriggerExit", c, SendMessageOptions.DontRequireReceiver);
                        c.gameObject.SendMessage("OnTriggerExit", body, SendMessageOptions.DontRequireReceiver);
                    }
                }
            // The condition is checked after the frame's messages, so it sees what they changed.
            // After maxFrames the result is false, and the tests assert it.
            if (until()) return true;
        }
        return false;
    }

    bool RideTo(float z) { return Ride(() => player.trans.position.z >= z); }

    [Fact]
    public void PickupsAndPadsChangeTheSkiersCountersAndFlagsOnce()
    {
        Vector3 pad = new Vector3(6f, 2f, 1f);
        Ship(new[]
            {
                Pickup<ItemSkully>("coin"), Pickup<ItemPoints>("banana", item => item.pointType = ItemRepeatType.banana),
                Pickup<ItemShield>("shield"), Pickup<ItemBuck>("buck"), Pickup<ItemTreasure>("treasure"), Pickup<ItemNitro>("nitro"),
                Pickup<ItemLife>("life"),
                Solid<ItemSpeedUp>("speedUp", pad, (item, p) =>
                {
                    item.speedUpType = SpeedUpType.SPEED_SHIFT;
                    item.isExitStop = true;
                    // The exit forwarder on the box tells the pad when the skier leaves it; with
                    // isExitStop the speed-up ends then.
                    p.transform.Find("box").gameObject.AddComponent<ItemTriggerExit>().item = item;
                }),
                Solid<ItemSpeedDown>("speedDown", pad, (item, p) => item.speedDownType = SpeedDownType.BORDER),
                Solid<ItemAccelerator>("accelerator", pad),
                Solid<ItemFuel>("fuel", new Vector3(2f, 2f, 2f), (item, p) => item.model = p.transform.Find("model")),
                Solid<ItemWarp>("warp", pad),
            },
            At("coin", 0, 0.3f), At("banana", 0, 0.5f), At("shield", 0, 0.7f), At("buck", 0, 0.9f),
            At("treasure", 1, 0.2f), At("life", 1, 0.4f), At("nitro", 1, 0.7f),
            At("speedUp", 2, 0.2f), At("speedDown", 2, 0.5f), At("accelerator", 2, 0.8f), At("fuel", 3, 0.3f), At("warp", 4, 0.2f));
        Start();
        AvatarFlags flags = player.flags;
        LevelStarFlags stars = LevelMgr.instance.starFlags;
        int life = flags.life;
        ItemLife lifePickup = Placed<ItemLife>("life", Z(1, 0.4f));
        ItemFuel fuel = Placed<ItemFuel>("fuel", Z(3, 0.3f));

        // pickups, each taken as the skier passes it: a coin, a fruit, a shield, a buck, a treasure of ten coins, the
        // life (which gives nothing), nitro
        Assert.True(RideTo(Z(0, 0.3f) + 2f));
        Assert.Equal(1, flags.collectedCoins);
        Assert.Equal(1, stars.goldCount);
        Assert.True(RideTo(Z(0, 0.5f) + 2f));
        Assert.Equal(1, stars.bananaCount);
        Assert.True(RideTo(Z(0, 0.7f) + 2f));
        Assert.Equal(1, flags.collectedShields);
        Assert.True(RideTo(Z(0, 0.9f) + 2f));
        Assert.Equal(1, flags.collectedBucks);
        Assert.True(RideTo(Z(1, 0.2f) + 2f));
        Assert.Equal(1 + 10, flags.collectedCoins);
        // The life pickup changes no counter, so the ride waits for it to go back to the pool.
        Assert.True(Ride(() => lifePickup.inPool, 100));
        Assert.Equal(life, flags.life);
        Assert.True(RideTo(Z(1, 0.7f) + 2f));
        Assert.Equal(25f, flags.nitroFuel);
        // once each: nothing more counted while the skier went on
        Assert.Equal(new[] { 1, 1, 1, 1, 11 }, new[] { stars.goldCount, stars.bananaCount, flags.collectedShields, flags.collectedBucks, flags.collectedCoins });

        // pads: a speed pad speeds the skier up while it is on it; a slow pad marks it slowed; an accelerator sprints
        // it for its five seconds
        Assert.True(Ride(() => flags.speedUpType != SpeedUpType.NONE));
        Assert.Equal(SpeedUpType.SPEED_SHIFT, flags.speedUpType);
        // Leaving the 1 m deep pad ends the speed-up within a few frames.
        Assert.True(Ride(() => flags.speedUpType == SpeedUpType.NONE, 5));
        Assert.True(RideTo(Z(2, 0.5f) + 1f));
        Assert.Equal(SpeedDownType.BORDER, flags.speedDownType);
        Assert.True(RideTo(Z(2, 0.8f) + 1f));
        Assert.Equal(SpeedUpType.SPRINTING, flags.speedUpType);
        // The five seconds count down from the touch, so a few frames have already passed.
        Assert.InRange(flags.acceleratorTime, 4.8f, 5f);
        Assert.True(Ride(() => player.avatarStateMachine.GetCurrentState() == ActionCode.Sprinting, 5));

        // an energy can: +20 energy on the frame the skier reaches it (less that frame's drain), then gone a second
        float energy = flags.energy;
        // The drain lowers energy every frame, so the last value before the rise is kept. The ride
        // stops on the first frame energy goes up.
        Assert.True(Ride(() => { bool filled = flags.energy > energy; if (!filled) energy = flags.energy; return filled; }));
        // Expected energy is that value plus 20 less one frame's drain, energyLoseSpeed ×
        // deltaTime, to three decimals.
        Assert.Equal(energy + 20f - player.attributes.energyLoseSpeed * Time.deltaTime, flags.energy, 3);
        Assert.False(fuel.model.gameObject.activeSelf || fuel.CollidersEnabled);
        energy = flags.energy;
        Assert.True(Ride(() => fuel.model.gameObject.activeSelf, 60));
        // While the can was away, energy kept draining, and its colliders come back with its
        // model.
        Assert.True(flags.energy < energy && fuel.CollidersEnabled);

        // a warp gate: the skier warps for its early-start time
        Assert.True(Ride(() => flags.warpHit));
        Assert.InRange(player.trans.position.z, Z(4, 0.2f) - 2f, Z(4, 0.2f) + 2f);
        Assert.Equal(player.attributes.EarlyStartDuration, flags.warpTime);
        float warped = Time.time;
        Assert.True(Ride(() => !flags.isWarp, 300));
        Assert.True(flags.exitWarp);
        // The warp lasts the early-start duration, checked to one decimal.
        Assert.Equal(player.attributes.EarlyStartDuration, Time.time - warped, 1);
    }

    [Fact]
    public void TheMagnetPullsInThePickupsWithinItsRadiusUntilItRunsOut()
    {
        // aside is 3 − 10 = −7, 10 m across from the skier's line at x = 3.
        const float aside = Lane - 10f;          // 10 m off the skier's line: out of reach of its bare hands (2 m)
        Ship(new[] { Pickup<ItemSkully>("coin"), Pickup<ItemPlayerMagnet>("magnet") },
            At("coin", 0, 0.25f, aside), At("magnet", 0, 0.5f), At("coin", 0, 0.8f, aside), At("coin", 3, 0.5f, aside));
        Start();
        LevelStarFlags stars = LevelMgr.instance.starFlags;
        ItemSkully before = Placed<ItemSkully>("coin", Z(0, 0.25f)), pulled = Placed<ItemSkully>("coin", Z(0, 0.8f));

        Assert.True(RideTo(Z(0, 0.25f) + 5f));
        Assert.Equal(0, stars.goldCount);
        Assert.True(RideTo(Z(0, 0.5f) + 2f));
        Assert.Equal(20f, player.magnet.MagentRadius);

        // the coin aside comes within the magnet's reach: taken, it flies to the skier and is put back in the pool
        Assert.True(Ride(() => stars.goldCount == 1, 100));
        float distance = Vector3.Distance(pulled.trans.position, player.trans.position);
        // When taken, the coin is within the 20 m radius but can be no nearer than its 10 m
        // offset, less some slack.
        Assert.InRange(distance, 9f, 21f);
        Assert.True(Ride(() => !pulled.gameObject.activeSelf, 50));
        Assert.True(Vector3.Distance(pulled.trans.position, player.trans.position) < 1f);
        // The coin passed before the magnet was never pulled.
        Assert.True(before.gameObject.activeInHierarchy);

        // four seconds on, the magnet is off: the last coin aside is passed by
        ItemSkully last = Placed<ItemSkully>("coin", Z(3, 0.5f));
        Assert.True(RideTo(Z(3, 0.5f) + 5f));
        Assert.True(last.gameObject.activeInHierarchy);
        Assert.Equal(2f, player.magnet.MagentRadius);
        Assert.Equal(1, stars.goldCount);
        Assert.Equal(1, player.flags.collectedCoins);
    }

    [Fact]
    public void CollectiblesShowTheirTipAndComeBackAndSpawnersScatterTheirItems()
    {
        // A spawner's parameters: five of the given item, 10 m apart, 0.15 s between them.
        string spawn(string id) => Parameters(data =>
        {
            int count = 5;
            float gap = 10f, every = 0.15f;
            data.Serialize("nextItemsId", ref id);
            data.Serialize("itemsToSpawn", ref count);
            data.Serialize("distanceBetweenItems", ref gap);
            data.Serialize("timeBetweenSpawns", ref every);
        });
        Ship(new[]
            {
                Repeat<ItemRepeatCollect>("bananaBox", item => item.repeatType = ItemRepeatType.banana),
                Repeat<ItemRepeatFuel>("fuelBox", item => item.hasUIMove = false),
                Repeat<ItemRepeatWeapon>("weaponBox", item => item.repeatType = ItemRepeatType.shit),
                Repeat<ItemPhoneCost>("phoneCard", item => item.repeatType = ItemRepeatType.phoneCard),
                Pickup<ItemSkully>("coin"), Pickup<ItemPoints>("banana", item => item.pointType = ItemRepeatType.banana),
                Pickup<ItemSpawnerSkully>("coinSpawner"), Pickup<ItemSpawnerPoints>("fruitSpawner"),
            },
            At("bananaBox", 0, 0.3f), At("phoneCard", 1, 0f), At("weaponBox", 1, 0.4f), At("weaponBox", 1, 0.7f),
            At("fuelBox", 2, 0.2f), At("coinSpawner", 2, 0.6f, Lane, spawn("coin")), At("fruitSpawner", 3, 0.3f, Lane, spawn("banana")));
        // With no weapon held, the box's pickup sets the saved bullet to 1100. Dispose restores
        // the old value.
        GameDataManager.setVal(G_DataType.CHAR_BULLET, 0);      // no weapon picked up yet
        Start();
        AvatarFlags flags = player.flags;
        LevelStarFlags stars = LevelMgr.instance.starFlags;

        // a banana box: a fruit for the level, its picture flies to the HUD, the box is away for its second
        ItemRepeat box = Placed<ItemRepeat>("bananaBox", Z(0, 0.3f));
        Assert.True(Ride(() => stars.bananaCount == 1));
        float taken = Time.time;
        Assert.Equal(new List<string> { "banana" }, Tips());
        Assert.False(box.model.gameObject.activeSelf);
        Assert.True(Ride(() => box.model.gameObject.activeSelf, 100));
        // The box returns after its showTimeGap, to one decimal.
        Assert.Equal(box.showTimeGap, Time.time - taken, 1);
        Assert.Equal(1, stars.bananaCount);

        // a phone card: the skier's phone credit, the card of its value flies to the HUD
        Assert.True(Ride(() => flags.phoneCost == 4));
        // A credit of 4 shows the "card4" picture set in AddHud.
        Assert.Contains("card4", Tips());

        // a weapon box: the weapon is picked up; the next one is passed by, staying there
        Assert.True(Ride(() => GameDataManager.getVali(G_DataType.CHAR_BULLET, false) == 1100));
        Assert.Contains("shit", Tips());
        Assert.True(RideTo(Z(1, 0.7f) + 2f));
        Assert.True(Placed<ItemRepeat>("weaponBox", Z(1, 0.7f)).model.gameObject.activeSelf);

        // an energy box: +20 energy, no tip
        float energy = flags.energy;
        Assert.True(Ride(() => { bool filled = flags.energy > energy; if (!filled) energy = flags.energy; return filled; }));
        Assert.Equal(energy + 20f - player.attributes.energyLoseSpeed * Time.deltaTime, flags.energy, 3);

        // a spawner: taken, it lays its five items one by one ahead of the skier, who picks them up, and is gone
        int coins = flags.collectedCoins;
        ItemSpawner spawner = Placed<ItemSpawner>("coinSpawner", Z(2, 0.6f));
        Assert.True(RideTo(Z(2, 0.6f) + 2f));
        // Taking the coin spawner counts one coin itself, before the five it lays.
        Assert.Equal(coins + 1, flags.collectedCoins);
        Assert.True(Ride(() => flags.collectedCoins == coins + 1 + 5, 200));
        Assert.False(spawner.gameObject.activeSelf);
        int fruit = stars.bananaCount;
        Assert.True(RideTo(Z(3, 0.3f) + 2f));
        Assert.True(Ride(() => stars.bananaCount == fruit + 5, 200));
        // The fruit spawner adds no coins.
        Assert.Equal(coins + 1 + 5, flags.collectedCoins);
    }

    [Fact]
    public void TheSkierKnocksPlatformsAwayWhileSprintingAndBreaksBreakablesBombsAndPenguins()
    {
        Ship(new[]
            {
                Solid<ItemPlatformStatic>("wall", new Vector3(6f, 2f, 1f), colliderName: "SelfBox", trigger: false),
                Solid<ItemPlatformMove>("car", new Vector3(4f, 2f, 2f), (item, p) =>
                {
                    item.itemMoveType = ItemPlatformMoveType.Car;
                    // The car is knocked away only while the skier's speed-up is one of these.
                    item.speedupList = new[] { SpeedUpType.VERSUS_START, SpeedUpType.SPRINTING };
                    item.model = Part(p, "carModel");
                    item.endTr = Part(p, "carEnd");
                    item.anim = p.AddComponent<Animator>();
                }, "SelfBox", false),
                Solid<ItemBreakable>("crate", new Vector3(2f, 2f, 2f), trigger: false),
                Solid<ItemBomb>("bomb", new Vector3(1f, 1f, 1f), (item, p) => item.model = p.transform.Find("model").gameObject),
                Solid<ItemTrapPenguin>("penguin", new Vector3(1f, 2f, 1f), (item, p) =>
                {
                    item.penguinAnimator = Part(p, "body").gameObject.AddComponent<PenguinAnimation>();
                    item.penguinAnimator.xCurve = item.penguinAnimator.yCurve = item.penguinAnimator.zCurve = new AnimationCurve();
                    item.penguinAnimator.jumpCurve = item.penguinAnimator.turnCurve = new AnimationCurve();
                }, trigger: false),
            },
            At("wall", 0, 0.4f), At("car", 0, 0.8f), At("crate", 2, 0.2f), At("bomb", 2, 0.5f), At("penguin", 3, 0.2f));
        Start();
        LevelScoreFlags score = LevelMgr.instance.scoreFlags;

        // sprinting off the start, the skier sends the wall and the car flying: they go back to the pool a second on
        ItemPlatformStatic wall = Placed<ItemPlatformStatic>("wall", Z(0, 0.4f));
        ItemPlatformMove car = Placed<ItemPlatformMove>("car", Z(0, 0.8f));
        Assert.True(Ride(() => !wall.CollidersEnabled));
        // The skier is still sprinting off the start when it hits the wall.
        Assert.Equal(ActionCode.Sprinting, player.avatarStateMachine.GetCurrentState());
        Vector3 hit = wall.trans.position;
        Assert.True(Ride(() => !wall.gameObject.activeSelf, 60));
        Assert.True(wall.inPool);
        // The wall flew more than 5 m ahead and upward before going to the pool.
        Assert.True(wall.trans.position.z > hit.z + 5f && wall.trans.position.y > hit.y);
        Assert.True(Ride(() => !car.CollidersEnabled));
        Assert.Equal(1000, score.levelScore);
        Assert.True(Ride(() => car.inPool, 60));
        Assert.NotEqual(ActionCode.HitWall, player.avatarStateMachine.GetCurrentState());

        // sliding on: a crate breaks (back to the pool) and takes 40% of the skier's speed
        ItemBreakable crate = Placed<ItemBreakable>("crate", Z(2, 0.2f));
        ItemBomb bomb = Placed<ItemBomb>("bomb", Z(2, 0.5f));
        ItemTrapPenguin penguin = Placed<ItemTrapPenguin>("penguin", Z(3, 0.2f));
        float speed = 0f;
        // The speed is sampled every frame until the crate breaks, so it holds the last speed
        // before the hit.
        Assert.True(Ride(() => { bool broken = crate.inPool; if (!broken) speed = player.physics.GetEngineSpeed(); return broken; }));
        // Keeping 60% of the speed means 40% was lost; the range allows ±0.05.
        Assert.InRange(player.physics.GetEngineSpeed() / speed, 0.55f, 0.65f);

        // a bomb touched goes off the track, the skier sliding on
        Assert.True(Ride(() => bomb.inPool));
        Assert.Equal(ActionCode.Sliding, player.avatarStateMachine.GetCurrentState());

        // a penguin is knocked flying, counted and scored, the skier pushed aside; it lies there four seconds
        Assert.True(Ride(() => player.flags.hitedPenguins == 1));
        Assert.Equal(1, player.flags.hitedPenguinsCombo);
        // The penguin adds 1000 to the 1000 already scored for the car.
        Assert.Equal(2000, score.levelScore);
        Assert.Equal(1f, Mathf.Abs(player.flags.sideImpactSpeed), 1);
        // The penguin flies at 1.5 times the skier's speed vector plus 10 upward.
        Assert.True(penguin.GetComponent<Rigidbody>().velocity == player.physics.GetSpeedVec() * 1.5f + Vector3.up * 10f);
        Assert.True(Ride(() => penguin.inPool, 250));
        Assert.Equal(1, player.flags.hitedPenguins);
    }

    [Fact]
    public void TrapsThrowTheSlidingSkierSpringWhenReachedAndLavaMarksItsDeath()
    {
        Vector3 wide = new Vector3(6f, 2f, 1f);
        Ship(new[]
            {
                Solid<ItemTrapGuillotine>("guillotine", wide, (item, p) =>
                {
                    item.guillotine = Part(p, "blade");
                    item.rope = Part(p, "rope");
                    item.hitPoint = Part(p, "hitPoint");
                    // The trap's own box both activates it and hits the skier.
                    item.activatingColliders = item.colliders;
                }),
                Solid<ItemTrapImpalerMat>("impaler", new Vector3(6f, 2f, 4f), (item, p) =>
                {
                    item.spikes = new[] { Part(p, "spikes0"), Part(p, "spikes1") };
                    // The spikes rise by 2, the height checked below.
                    item.deltaPositionY = 2f;
                    item.activatingColliders = item.colliders;
                }),
                Solid<ItemTrapEskimoSpear>("eskimo", Vector3.one, (item, p) =>
                {
                    item.eskimoTransform = Part(p, "eskimo");
                    item.eskimoAnimator = item.eskimoTransform.gameObject.AddComponent<Animator>();
                    SpearController launcher = Part(p, "launcher").gameObject.AddComponent<SpearController>();
                    Spear spear = Widgets.Child<Spear>(launcher.gameObject, "spear");
                    spear.rb = launcher.spearRigidBody = spear.gameObject.AddComponent<Rigidbody>();
                    spear.model = Part(spear.gameObject, "spearModel");
                    spear.spearTrail = spear.gameObject.AddComponent<StretchableBySpeed>();
                    spear.spearTrail.trail = Part(spear.gameObject, "trail").gameObject;
                    launcher.spear = spear;
                    item.spearController = launcher;
                }),
                Solid<ItemTrapSaw>("saw", wide, (item, p) => item.saw = Part(p, "blade")),
                Solid<ItemPlatformStatic>("wall", wide, colliderName: "SelfBox", trigger: false),
                Solid<ItemTrapJaw>("jaw", wide, (item, p) => { item.leftJaw = Part(p, "left"); item.rightJaw = Part(p, "right"); }),
                Solid<ItemTrapPendulum>("pendulum", wide, (item, p) => item.pendulum = Part(p, "arm")),
                Solid<ItemTrapSpiker>("spikes", wide, (item, p) => item.spikes = Part(p, "spikes")),
                Solid<ItemTrapWreckBall>("wreckBall", wide, (item, p) => item.ball = Part(p, "ball")),
                Solid<ItemSlideTrap>("slideTrap", wide, (item, p) => item.model = Part(p, "slider"), "slideBox"),
                Solid<ItemTrapPenguinBomb>("penguinBomb", Vector3.one),
                Solid<ItemTrapLava>("lava", new Vector3(6f, 2f, 4f), (item, p) => { item.itemType = ItemType.Hole; item.deathType = AvatarDeathType.Lava; }),
            },
            At("impaler", 0, 0.3f), At("guillotine", 0, 0.6f), At("eskimo", 1, 0.5f, Lane + 8f), At("saw", 1, 0.9f),
            At("wall", 2, 0f), At("jaw", 2, 0.6f), At("pendulum", 3, 0.2f), At("spikes", 3, 0.8f), At("wreckBall", 4, 0.4f),
            At("slideTrap", 5, 0f), At("penguinBomb", 5, 0.6f), At("lava", 6, 0.3f));
        Start();
        ActionCode State() => player.avatarStateMachine.GetCurrentState();
        ItemTrapGuillotine guillotine = Placed<ItemTrapGuillotine>("guillotine", Z(0, 0.6f));
        ItemTrapImpalerMat impaler = Placed<ItemTrapImpalerMat>("impaler", Z(0, 0.3f));
        ItemTrapEskimoSpear eskimo = Placed<ItemTrapEskimoSpear>("eskimo", Z(1, 0.5f));

        // crossing the impaler's trigger raises its spikes, which stay two seconds and sink again; crossing the
        // guillotine's lets its blade fall
        Assert.True(Ride(() => impaler.Activated));
        // The spikes reach the raised height of deltaPositionY.
        Assert.True(Ride(() => impaler.spikes[0].localPosition.y == 2f, 10));
        Assert.True(Ride(() => guillotine.Activated));
        Assert.True(Ride(() => guillotine.guillotine.localPosition.y < -10f, 10));
        Assert.True(Ride(() => !impaler.Activated, 200));
        Assert.Equal(0f, impaler.spikes[1].localPosition.y);

        // the eskimo (8 m to the side) aims at the skier coming and throws its spear across at it; the skier being
        // faster than the spear, the spear flies back or ahead by how near its random throwing distance lets it come
        Spear spear = eskimo.spearController.spear;
        Assert.True(Ride(() => spear.trans.parent == null));
        Assert.True(spear.spearTrail.trail.activeSelf);
        Assert.Equal(45f, spear.rb.velocity.magnitude, 2);
        // The spear flies toward −x, the skier's side, and is ahead of the skier.
        Assert.True(spear.rb.velocity.x < 0f && (player.trans.position - spear.trans.position).z < 0f);

        // the saw is passed by; the wall, jaw, pendulum, spikes, wrecking ball, slide trap and penguin bomb each throw
        // the sliding skier
        Assert.True(RideTo(Z(1, 0.9f) + 2f));
        Assert.NotEqual(ActionCode.HitWall, State());
        // The z of each hazard from the wall to the penguin bomb, in the order the skier reaches
        // them.
        foreach (float z in new[] { Z(2, 0f), Z(2, 0.6f), Z(3, 0.2f), Z(3, 0.8f), Z(4, 0.4f), Z(5, 0f), Z(5, 0.6f) })
        {
            ItemSlideTrap slide = Placed<ItemSlideTrap>("slideTrap", z);
            ItemTrapPenguinBomb bomb = Placed<ItemTrapPenguinBomb>("penguinBomb", z);
            Assert.Equal(ActionCode.Sliding, State());
            Assert.True(Ride(() => State() == ActionCode.HitWall));
            // The skier is thrown within 3 m of the hazard.
            Assert.InRange(player.trans.position.z, z - 3f, z + 3f);
            // Placed finds the slide trap and the bomb only at their own z, so each check runs
            // once.
            if (slide) Assert.True(Ride(() => slide.model.localPosition.x < -0.5f, 50));   // its blade slides across
            if (bomb) Assert.True(bomb.inPool);                                              // the penguin bomb went off
            Assert.True(Ride(() => State() == ActionCode.Sliding, 500));
        }

        // lava: the skier is marked to die by lava, its death camera set above the track
        ItemTrapLava lava = Placed<ItemTrapLava>("lava", Z(6, 0.3f));
        Assert.True(Ride(() => player.flags.touchedByLava));
        Assert.Equal(AvatarDeathType.Lava, player.flags.deathType);
        // The death camera's height is the gap from the lava to the ground hit below the skier,
        // plus 4.
        Assert.Equal(Mathf.Abs(lava.trans.position.y - player.physics.lastChunkBelowHitInfo.hitPoint.y) + 4f, player.flags.deathCamVerticalInitialDistance, 3);
    }

    // a rail the level editor laid along the track: its path's points (the curve runs from the second to the last but
    // one), relative to the item
    static SegmentItemReferenceRail Rail(string id, int chunk, float distance, float length)
    {
        SegmentItemReferenceRail rail = new SegmentItemReferenceRail { itemId = id, chunkNumber = chunk, trackDistance = distance, positionOffset = new Vector3(Lane, Height, 0f) };
        // Five points; the curve runs over the middle three. A 60 m rail gives 0, 30 and 60 m,
        // with −10 and 70 as the ends outside it.
        rail.path = Array.ConvertAll(new[] { -10f, 0f, length / 2f, length, length + 10f },
            z => new SegmentItemReferenceRailPoint { position = new Vector3(0f, 0f, z), rotation = Quaternion.identity });
        return rail;
    }

    [Fact]
    public void TouchingARailStartsAGrindAlongItThatEndsAtItsEnd()
    {
        GameObject railPrefab = EngineHost.NewPrefab("rail");
        // The item is tagged "Rail".
        railPrefab.tag = "Rail";
        railPrefab.AddComponent<MeshFilter>();
        railPrefab.AddComponent<MeshRenderer>();
        MeshCollider railCollider = railPrefab.AddComponent<MeshCollider>();
        RailNew railItem = railPrefab.AddComponent<RailNew>();
        railItem.itemId = "rail";
        railItem.railMaterial = new Material();
        railItem.particleSystems = new ParticleSystem[0];
        railItem.colliders = new Collider[] { railCollider };
        railItem.editableTransforms = new Transform[0];
        GameObject autoPrefab = EngineHost.NewPrefab("autoRoad");
        RailAutoRoad autoItem = autoPrefab.AddComponent<RailAutoRoad>();
        autoItem.itemId = "autoRoad";
        autoItem.particleSystems = new ParticleSystem[0];
        autoItem.colliders = new Collider[0];
        autoItem.editableTransforms = new Transform[0];
        autoItem.spline = Widgets.Child<SplineController>(autoPrefab, "spline");
        Ship(new[] { railPrefab, autoPrefab }, Rail("autoRoad", 1, 0.5f, 40f), Rail("rail", 2, 0.2f, 60f));
        Start();
        ActionCode State() => player.avatarStateMachine.GetCurrentState();

        // the auto road's spline is laid through its path
        RailAutoRoad auto = Placed<RailAutoRoad>("autoRoad", Z(1, 0.5f));
        Assert.Equal(5, auto.spline.mTransforms.Length);
        // The auto road's spline starts at the path's first point, 10 m back from the item.
        Assert.True(auto.spline.getPointAtTime(0f) == auto.trans.position + new Vector3(0f, 0f, -10f));

        // the rail is built along its path: a 60 m curve, its mesh (of the path's 20 steps) the collider the skier
        // runs into
        RailNew rail = Placed<RailNew>("rail", Z(2, 0.2f));
        Assert.Equal(60f, rail.spline.lengthTotal, 1);
        Assert.Same(rail.GetComponent<MeshFilter>().sharedMesh, rail.GetComponent<MeshCollider>().sharedMesh);
        // 80 vertices: 20 sections of four corners each.
        Assert.Equal(4 * 20, rail.GetComponent<MeshCollider>().sharedMesh.vertices.Length);     // 20 sections of 4 corners

        // touching it, the skier grinds along it, riding on top of it
        Assert.True(Ride(() => State() == ActionCode.Grinding));
        Assert.True(rail.GetComponent<MeshCollider>().isTrigger);
        Assert.Equal(60f, player.flags.railHitTotalDistance, 1);
        Assert.True(Ride(() => player.trans.position.z > rail.trans.position.z + 30f, 200));
        Assert.Equal(ActionCode.Grinding, State());
        Assert.Equal(rail.trans.position.x, player.trans.position.x, 3);
        // The skier rides 1 m above the rail's centre plus half the rail's mesh height.
        Assert.Equal(rail.trans.position.y + 1f + rail.GetMeshHeight() * 0.5f, player.trans.position.y, 3);

        // at its end the grind is over: the skier slides on
        Assert.True(Ride(() => State() != ActionCode.Grinding, 200));
        Assert.Equal(ActionCode.Sliding, State());
        // The grind ends near the rail's 60 m end; the range allows for the frame it ends on.
        Assert.InRange(player.trans.position.z, rail.trans.position.z + 59f, rail.trans.position.z + 64f);
    }

    [Fact]
    public void ShiftPadsTurnTheSkierAPosterPushesTheLessonOnAndTheRoadsEndCountsTheLaps()
    {
        string shift(ItemPlayerShiftType type) => Parameters(data => data.Serialize("type", ref type));
        // The pads are 34 m wide, so the skier crosses them wherever it is across the track.
        Vector3 across = new Vector3(34f, 4f, 1f);
        Ship(new[]
            {
                Solid<ItemPlayerShift>("shift", across), Solid<ItemPushChange>("poster", across), Solid<ItemRoadEnd>("roadEnd", across),
            },
            At("shift", 0, 0.5f, Lane, shift(ItemPlayerShiftType.LEFT)), At("shift", 1, 0.2f, Lane, shift(ItemPlayerShiftType.NONE)),
            At("poster", 1, 0.6f), At("roadEnd", 3, 0.9f));
        Start();
        AvatarFlags flags = player.flags;
        GameView hud = GameView.instance;
        // Dispose puts the lap count back from oldLaps.
        lapsLevel = LevelMgr.instance.currLevelVO;      // the level raced over two laps
        oldLaps = lapsLevel.levelRoundTotal;
        lapsLevel.levelRoundTotal = 2;
        // the level's lesson, as its push rows set it: on a poster's touch, push 701 (pause the game)
        PortMgr.portGame.PlayerCallPushSetTeach(true);
        PortMgr.portGame.PlayerCallPushSetHitPush(701);

        // a left shift pad turns the skier's body left by a fifth of its speed (30 degrees at most); an end pad back
        Assert.True(Ride(() => flags.isAutoRoadRot));
        // A fifth of the speed, at most 30 degrees: a speed of 100 gives −20, and 200 gives −30.
        float target = -Mathf.Min(30f, player.physics.GetEngineSpeed() * 0.2f);
        Assert.True(Ride(() => flags.shiftAngle == target, 100));
        Assert.True(flags.shiftQuat == Quaternion.AngleAxis(target, Vector3.up));
        Assert.True(Ride(() => !flags.isAutoRoadRot));
        Assert.True(Ride(() => flags.shiftAngle == 0f, 100));

        // the poster starts the lesson's push: the game pauses until the lesson goes on
        Assert.True(Ride(() => PauseManager.Pause));
        Assert.Equal(0f, Time.timeScale);
        PortMgr.portGame.PlayerCallPushSetPause(false);
        PortMgr.portGame.PlayerCallPushSetTeach(false);
        // With pause and teach both cleared, time runs at full speed again.
        Assert.Equal(1f, Time.timeScale);

        // the road's end: a lap counted, the HUD's round 2 of 2, the last round shown
        Assert.Equal("round-big-1", hud.roundCurr.spriteName);
        Assert.False(hud.lastRoundObj.activeSelf);
        Assert.True(Ride(() => flags.levelRoundCount == 1));
        Assert.True(hud.lastRoundObj.activeSelf);
        Assert.True(Ride(() => hud.roundCurr.spriteName == "round-big-2", 5));
        Assert.Equal("round-small-2", hud.roundTotal.spriteName);
        Assert.Equal(VersusState.versus, VersusMgr.instance.GetState());

        // the second ends the skier's race
        Assert.True(Ride(() => flags.levelRoundCount == 2));
        Assert.True(Ride(() => VersusMgr.instance.GetState() == VersusState.end, 10));
        Assert.Equal(ActionCode.VersusFinished, player.avatarStateMachine.GetCurrentState());
        Assert.True(LevelMgr.instance.levelFlags.isLevelRoadEnd);
    }
}
