using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;
using static Widgets;

// A run: the level picked on the menu side (LevelMgr, PortGame), then the game scene's objects as the scene holds
// them, built by the host when the engine loads the scene; the prefabs the run loads are built as the prefabs hold
// them. The track is the level's road (Resources/Segments), four straight 100 m chunks repeated: the race's "road1"
// with the road's end in its last chunk, the other levels' "road2" with none.
public class RunTests : IDisposable
{
    const int Role = 100, Board = 960, Weapon = 1100;
    /// <summary>
    /// Selections and Equipment are paired by index; the saved arrays and the level table in the
    /// constructor rely on both having three entries in this order.
    /// </summary>
    static readonly G_DataType[] Selections = { G_DataType.SELECT_PLAYER, G_DataType.SELECT_SNOWBOARD, G_DataType.SELECT_WEAPON };
    static readonly int[] Equipment = { Role, Board, Weapon };
    readonly int[] savedSelections = new int[3], savedLevels = new int[3];

    public RunTests()
    {
        StartedGame.Ensure();
        // the equipment the select screen left chosen, at the levels the shop left it: role 1, board 2, weapon 2
        int[] levels = { 1, 2, 2 };
        // Each selection and item level is saved before it is overwritten, so Dispose can put back
        // what the player had.
        for (int i = 0; i < 3; i++)
        {
            savedSelections[i] = GameDataManager.getVali(Selections[i]);
            savedLevels[i] = DataItemCenter.GetItemLevel(Equipment[i]);
            GameDataManager.setVal(Selections[i], Equipment[i]);
            DataItemCenter.SetItemLevel(Equipment[i], levels[i]);
        }
        AddPrefabs();
        // the menu scene's side of the level: LevelMgr keeps itself across scenes
        new GameObject("LevelMgr").AddComponent<LevelMgr>();
        new GameObject("PortGame").AddComponent<PortGame>();
        // Fires on every scene load; BuildGameScene ignores every scene except the game scene.
        EngineHost.SceneLoaded += BuildGameScene;
    }

    // back to the menu as the game goes (the game scene's objects go with the scene), then the kept level objects
    public void Dispose()
    {
        // Unhooked before going back to the menu, so no later scene load builds game objects
        // again.
        EngineHost.SceneLoaded -= BuildGameScene;
        // A test that fails while a finger is down would otherwise leave the touch held for the
        // next test.
        EngineHost.ReleaseTouch();
        Loader.GotoMenu();
        // The kept level objects are destroyed only once the menu has loaded and the game scene's
        // objects have gone with it.
        EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500);
        // Only present if a level was picked and its road loaded; LevelMgr always exists because
        // the constructor creates it.
        if (LevelRoad.instance) Object.DestroyImmediate(LevelRoad.instance.gameObject);
        Object.DestroyImmediate(LevelMgr.instance.gameObject);
        // A run that paused can leave the time scale changed, and the next test would start with
        // it.
        Time.timeScale = 1f;
        // Restores by the same index pairing as the constructor, so each selection gets back its
        // own saved value and level.
        for (int i = 0; i < 3; i++)
        {
            GameDataManager.setVal(Selections[i], savedSelections[i]);
            DataItemCenter.SetItemLevel(Equipment[i], savedLevels[i]);
        }
    }

    internal static void AddPrefabs()
    {
        AddRoadPrefab("LevelRoad1", "road1");
        AddRoadPrefab("LevelRoad2", "road2");

        GameObject snow = EngineHost.NewPrefab("Snow");
        snow.AddComponent<TrackRoad>().data = new TrackMaterial { material = new Material() };
        EngineHost.AddResource("TrackRoad/Snow", snow);

        GameObject body = EngineHost.NewPrefab("Body");
        body.AddComponent<Animator>();
        AvatarBody avatarBody = body.AddComponent<AvatarBody>();
        avatarBody.bodySkeleton = Child<Transform>(body, "Bip");
        avatarBody.shadowBindPoint = Child<Transform>(body, "shadow");
        avatarBody.shadowFromPoint = Child<Transform>(body, "shadowFrom");
        avatarBody.snowboardBindPoint = Child<Transform>(body, "board");
        avatarBody.weaponLeftParent = Child<Transform>(body, "handL");
        avatarBody.weaponRightParent = Child<Transform>(body, "handR");
        EngineHost.AddResource("Character/Body/" + DataCenter.GetDataRole(Role).prefab, body);

        GameObject board = EngineHost.NewPrefab("Board");
        board.AddComponent<AvatarSnowboard>().mesh = Child<MeshRenderer>(board, "mesh").gameObject;
        EngineHost.AddResource("Character/Snowboard/" + DataCenter.GetDataSnowboard(Board).prefab, board);
        EngineHost.AddResource("Character/Weapon/" + DataCenter.GetDataWeapon(Weapon).prefab, EngineHost.NewPrefab("Weapon"));
    }

    // a level's road prefab (Resources/LevelRoad/<name>), as the prefab holds it: its road's segments and item prefabs
    static void AddRoadPrefab(string name, string roadName)
    {
        GameObject road = EngineHost.NewPrefab(name);
        LevelRoad levelRoad = road.AddComponent<LevelRoad>();
        levelRoad.roadFlags = new LevelRoadFlags();
        levelRoad.roadNameData = new[] { roadName };
        // The ids are the names the tests look for: the item set's strings in the item check, and
        // "crater", which a test creates by id.
        levelRoad.itemData = new[] { Item<ItemSkully>("coin"), Item<ItemPoints>("banana"), Item<ItemFuel>("fuel"), Item<ItemRoadEnd>("roadEnd"), Item<ItemCrater>("crater") };
        levelRoad.roadIndData = new[] { new RoadVO() };
        levelRoad.roadCameraAtt = new RoadCameraAttribute { startRail = EngineHost.NewPrefab("startRail"), endRail = EngineHost.NewPrefab("endRail") };
        levelRoad.roadCameraData = new[] { new RoadCameraFollowPlayerVO() };
        levelRoad.roadAvatarAttributeData = new[] { new RoadAvatarAttributeVO { engineList = new[] { new AvatarEngineVO { speedMax = 30, speedAcc = 20 } } } };
        levelRoad.ghostSpeed = new RoadGhostSpeedItem[0];
        levelRoad.ghostBuildData = new RoadGhostBuildVO[0];
        levelRoad.roadGhostIcon = new RoadGhostIconVO();
        EngineHost.AddResource("LevelRoad/" + name, road);
    }

    // an item of the level's road as its prefab holds it: a model, and the receiver the skier's broadcaster touches
    internal static GameObject Item<T>(string id) where T : BaseItem
    {
        GameObject prefab = EngineHost.NewPrefab(id);
        PlayerCollisionReceiver receiver = prefab.AddComponent<PlayerCollisionReceiver>();
        T item = prefab.AddComponent<T>();
        item.itemId = id;
        item.particleSystems = new ParticleSystem[0];
        item.colliders = new Collider[0];
        item.editableTransforms = new Transform[0];
        Transform model = Child<MeshRenderer>(prefab, "model").transform;
        // Only pickups go on the Pickup collision layer and get their model and receiver; the
        // other items keep the receiver's own layer.
        if (item is ItemPickup pickup)
        {
            receiver.collisionLayer = PlayerCollisionLayer.Pickup;
            pickup.model = model.gameObject;
            pickup.playerCollisionReceiver = receiver;
        }
        if (item is ItemFuel fuel) fuel.model = model;
        // Only the road's end gets a 20 receiver radius; the other items keep the receiver's
        // default.
        if (item is ItemRoadEnd) receiver.radius = 20f;
        return prefab;
    }

    static GameObject PlayerBasePrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("PlayerBase");
        prefab.AddComponent<CharacterController>();
        prefab.AddComponent<PlayerAvatar>();
        prefab.AddComponent<AvatarFlags>();
        prefab.AddComponent<AvatarAttributes>();
        prefab.AddComponent<AvatarPhysics>();
        prefab.AddComponent<PlayerAvatarInput>();
        prefab.AddComponent<PlayerAvatarAnimation>();
        prefab.AddComponent<PlayerStateMachine>();
        prefab.AddComponent<PlayerCollisionBroadcaster>();
        prefab.AddComponent<PlayerAvatarMagnet>();
        return prefab;
    }

    internal static void BuildGameScene(string scene)
    {
        if (scene != Loader.gameScene) return;
        new GameObject("UI").AddComponent<PortUI>();
        new GameObject("PortGame").AddComponent<PortGame>();
        new GameObject("PortSound").AddComponent<PortSound>();
        new GameObject("VersusMgr").AddComponent<VersusMgr>();
        GameObject particles = new GameObject("ParticleSystemManager");
        particles.SetActive(false);
        ParticleSystemManager fx = particles.AddComponent<ParticleSystemManager>();
        fx.itemDestroyedByAvatarParticleSystem = Child<ParticleSystem>(particles, "itemDestroyed");
        fx.snowSplashParticleSystem = Child<ParticleSystem>(particles, "snowSplash");
        fx.mediumSnowSplashParticleSystem = Child<ParticleSystem>(particles, "mediumSnowSplash");
        fx.bigSnowSplashParticleSystem = Child<ParticleSystem>(particles, "bigSnowSplash");
        fx.smallSnowPuffParticleSystem = Child<ParticleSystem>(particles, "smallSnowPuff");
        fx.hitWallParticleSystem = Child<ParticleSystem>(particles, "hitWall");
        fx.grindingParticles = Child<ParticleSystem>(particles, "grinding");
        fx.railParticles = Child<ParticleSystem>(particles, "rail");
        fx.coinEffect = Child<ParticleSystem>(particles, "coin");
        fx.hitEffect = Child<ParticleSystem>(particles, "hit");
        fx.trapGorePartContainer = new GameObject("gore");
        fx.trapGorePartContainer.transform.parent = particles.transform;
        particles.SetActive(true);
        new GameObject("GhostManager").AddComponent<GhostManager>();
        new GameObject("ItemFactory").AddComponent<ItemFactory>();
        new GameObject("ItemPool").AddComponent<ItemPool>();
        new GameObject("PickupSpawnerManager").AddComponent<PickupSpawnerManager>();
        GameObject builder = new GameObject("CharBuilder");
        builder.SetActive(false);
        CharBuildRes res = builder.AddComponent<CharBuildRes>();
        res.playerBasePrefab = PlayerBasePrefab();
        res.shadowPrefab = EngineHost.NewPrefab("Shadow");
        res.shadowPrefab.AddComponent<MeshFilter>().mesh = new Mesh();
        res.shadowPrefab.AddComponent<MeshRenderer>();
        // Added last, once CharBuildRes holds the player base and shadow prefabs.
        builder.AddComponent<CharBuilder>();
        builder.SetActive(true);
        new GameObject("CharHelper").AddComponent<CharHelper>();
        GameObject track = new GameObject("TrackManager");
        track.SetActive(false);
        track.AddComponent<TrackManager>().MainTrackGenerator = track.AddComponent<DefaultTrackGenerator>();
        track.AddComponent<TrackChunkBehaviorPool>();
        track.AddComponent<TrackMaterialFactory>();
        track.SetActive(true);
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollowPlayer>();
        new GameObject("GameLogic").AddComponent<GameLogic>();
    }

    // the game scene's UI root as far as the end-of-run offers reach it: BackBomUIInterface opening the offer's screen
    // by name through UIManager (no screen prefabs here: the screen is refused and the game stays paused, asking)
    internal static GameObject OfferRoot()
    {
        GameObject root = new GameObject("UI Root");
        // Kept inactive so UIManager wakes with isInitView off and an empty viewList; that empty
        // list is why the offer's screen is refused.
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        manager.viewList = new GameObject[0];
        Child<BackBomUIInterface>(root, "BackBomUIInterface");
        root.SetActive(true);
        return root;
    }

    static void AddOfferRoot(string scene)
    {
        if (scene == Loader.gameScene) OfferRoot();
    }

    // a level started from the level map (by default level 1, the time level on road2)
    internal static PlayerAvatar StartRun(int levelId = 1)
    {
        PortMgr.portGame.SetCurrLevel(LevelGameType.level, levelId);
        Loader.GotoGame();
        // Up to 500 steps for the game to start, then up to 50 for the skier to land on the first
        // chunk.
        Assert.True(EngineHost.RunUntil(() => GameLogic.Started, 500));
        PlayerAvatar player = CharHelper.GetAvatar();
        Assert.True(EngineHost.RunUntil(() => player.physics.IsOnFloor(), 50));
        return player;
    }

    [Fact]
    public void PickingALevelAndGoingToTheGameStartsTheRunOnTheLevelsRoadWithTheSelectedSkier()
    {
        PortMgr.portGame.SetCurrLevel(LevelGameType.level, 1);
        Assert.Equal(1, LevelMgr.instance.currLevelVO.levelId);
        Assert.Equal("road2", LevelRoad.instance.GetRoadName(0));

        Loader.GotoGame();
        Assert.True(EngineHost.RunUntil(() => GameLogic.Started, 500));
        Assert.Equal(Loader.gameScene, Application.loadedLevelName);
        PlayerAvatar player = CharHelper.GetAvatar();
        TrackPath path = TrackManager.Instance.CurrentPath;
        // With the skier at z 16 and chunks 0 to 3 ending at 400 m, 384 m lie ahead, at least 316;
        // chunks 0 to 2 would leave only 284 m, so exactly four chunks exist and the last id is 3.
        Assert.True(EngineHost.RunUntil(() => path.GetLastChunkTrackDistanceToPlayer(player) >= 316f, 10));
        Assert.Equal("road2", path.GetFirstChunk().segment.id);
        Assert.Equal(3, path.GetLastChunk().id);

        // the skier: built from the selected role, on the first chunk at the road's start point, waiting for the start
        Assert.Equal(Role, player.dataRoleVO.id);
        Assert.Same(player.weaponRightParent, player.weapon.parent);
        Assert.Same(path.GetFirstChunk(), player.physics.lastChunkBelowHitInfo.chunk);
        Assert.Equal(new Vector2(3f, 16f), new Vector2(player.trans.position.x, player.trans.position.z));
        Assert.Equal(ActionCode.WaitingStartVersus, player.avatarStateMachine.GetCurrentState());
        Assert.Equal(VersusState.start, VersusMgr.instance.GetState());
        // the road's values plus the stats of the equipment's levels: role level 1 (1001), board level 2 (9602), weapon level 2 (11002)
        Assert.Equal(60f + 3f, player.attributes.SpeedVersusStartAdd);
        Assert.Equal(80f + 32f, player.attributes.avatarSpeedMax);
        Assert.Equal(10 + 20, player.attributes.attackForce);
        // the weapon raised to level 5 mid-run (as the turntable's upgrade) takes the place of level 2's attack
        DataItemCenter.SetItemLevel(1100, 5);
        PortMgr.portGame.PlayerAvatar_UpgradeWeapon();
        Assert.Equal(10 + 35, player.attributes.attackForce);
    }

    [Fact]
    public void TheTrackIsAddedAheadOfTheSkierAndRemovedBehindWithEachChunksItems()
    {
        PlayerAvatar player = StartRun(2);
        PortMgr.portGame.VersusStartEnd();
        Assert.True(EngineHost.RunUntil(() => player.flags.travelledDistance > 250f, 1000));

        // on chunk 2: chunk 0 is gone, one chunk is kept behind, and 100 m chunks were added only while less than 316 m lay ahead
        TrackPath path = TrackManager.Instance.CurrentPath;
        TrackChunk below = player.physics.lastChunkBelowHitInfo.chunk;
        Assert.Equal(2, below.id);
        Assert.Equal(1, path.GetFirstChunk().id);
        // Chunks are added only while less than 316 m lie ahead, and each adds 100 m, so the
        // distance ends between 316 and 416.
        Assert.InRange(path.GetLastChunkTrackDistanceToPlayer(player), 316f, 416f);
        // the path answers the chunk under a point and the place 100 m further along the track
        Assert.Same(below, path.GetChunkBelowInfo(player.trans.position, Vector3.down, Vector3.forward, 1f).chunk);
        TrackChunkHitInfo ahead = path.GetChunkAheadInfo(below, player.physics.lastChunkBelowHitInfo.waypoint.trackDistanceAbsolute, 100f);
        Assert.Equal(3, ahead.chunk.id);
        // Compared to 2 decimal places, since the hit point is measured along the track and not
        // set exactly.
        Assert.Equal(player.trans.position.z + 100f, ahead.hitPoint.z, 2);

        // the items standing are those of the chunks alive, each at its place in road1's item set
        List<string> items = new List<string>();
        foreach (BaseItem item in Object.FindObjectsOfType<BaseItem>())
            items.Add(item.attachedChunk.chunk.id + ":" + item.itemId + "@" + item.trans.position);
        List<string> expected = new List<string>();
        for (int id = path.GetFirstChunk().id; id <= path.GetLastChunk().id; id++)
        {
            expected.Add(id + ":coin@" + new Vector3(0f, 1f, id * 100 + 25));
            // The fourth chunk of each four-chunk repeat, ids 3, 7 and so on, holds the road's end
            // at 90 m instead of the banana and fuel. A coin sits 25 m into every chunk, so chunk
            // 2's coin is at z 225.
            if (id % 4 == 3)
                expected.Add(id + ":roadEnd@" + new Vector3(0f, 1f, id * 100 + 90));
            else
            {
                expected.Add(id + ":banana@" + new Vector3(-3f, 1f, id * 100 + 50));
                expected.Add(id + ":fuel@" + new Vector3(3f, 1f, id * 100 + 75));
            }
        }
        // FindObjectsOfType returns no set order, so both lists are sorted the same way before
        // being compared.
        items.Sort(StringComparer.Ordinal);
        expected.Sort(StringComparer.Ordinal);
        Assert.Equal(expected, items);
    }

    [Fact]
    public void TouchSteersTheSkierATrapBouncesItAndTheRoadsEndFinishesTheRun()
    {
        PlayerAvatar player = StartRun(2);
        PortMgr.portGame.VersusStartEnd();
        Assert.True(EngineHost.RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 500));

        // a finger held on the left steering corner turns the skier left, letting go straightens it
        float lane = player.physics.lastChunkBelowHitInfo.pathTangetDistance;
        // A finger held at (10, 10) near the screen's corner; the lane check allows a 2 m margin
        // so that small drift does not pass as a turn.
        EngineHost.TouchScreen(new Vector2(10f, 10f), true);
        EngineHost.Step(20);
        Assert.Equal(-1f, player.avatarInput.HorizontalRotation);
        Assert.True(player.physics.lastChunkBelowHitInfo.pathTangetDistance < lane - 2f);
        EngineHost.ReleaseTouch();
        EngineHost.Step(30);
        Assert.Equal(0f, player.avatarInput.HorizontalRotation);

        // a crater dropped on the skier's way: the skier hits the wall, bounces off the floor, lands and slides on
        ItemFactory.Instance.CreateItem("crater", player.trans.position + player.trans.forward * 20f, Quaternion.identity, Vector3.one);
        Assert.True(EngineHost.RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.HitWall, 50));
        Assert.True(EngineHost.RunUntil(() => !player.physics.IsOnFloor(), 10));
        Assert.True(EngineHost.RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 200));
        Assert.True(player.physics.IsOnFloor());

        // the road's end: the skier's race is over, GameLogic ends the run and the skier glides to a stop
        Assert.True(EngineHost.RunUntil(() => VersusMgr.instance.GetState() == VersusState.end, 1000));
        Assert.Equal(ActionCode.VersusFinished, player.avatarStateMachine.GetCurrentState());
        Assert.True(LevelMgr.instance.isGameEnd);
        Assert.True(EngineHost.RunUntil(() => player.physics.GetEngineSpeed() == 0f, 500));
    }

    // Each level the map opens, on its shipped road, skied straight down the skier's line: the road streams on past
    // where road1 ends until the level's own rule asks to continue (time up, energy out); closing the offer ends the
    // level and saves its stars
    [Theory]
    [InlineData(1)]     // time level: the clock runs out at its first goal's 30 s
    [InlineData(3)]     // energy level
    [InlineData(4)]     // bananas collected until the energy runs out
    [InlineData(5)]     // energy-star level
    public void EachShippedLevelRunsOnItsRoadUntilItsOwnRuleAsksAndClosingTheOfferEndsAndSavesIt(int levelId)
    {
        // The level end writes stars and this item count, so both are saved here and restored in
        // finally, even when an assertion fails.
        int oldStars = DataItemCenter.GetLevelStar(levelId), oldPassed = DataItemCenter.GetItemCount(1150);
        DataItemCenter.SetLevelStar(levelId, 0);
        // Added after the constructor's BuildGameScene, so on the game scene load the offer root
        // is built after the scene's other objects, because a multicast delegate calls its
        // handlers in the order they were added.
        EngineHost.SceneLoaded += AddOfferRoot;
        try
        {
            PlayerAvatar player = StartRun(levelId);
            PortMgr.portGame.VersusStartEnd();
            Assert.True(EngineHost.RunUntil(() => PauseManager.Pause, 6000));
            Assert.False(LevelMgr.instance.isGameEnd);
            Assert.True(player.flags.travelledDistance > 400f);
            // The clock stops within one step after the goal's 30 s, so it may show slightly more
            // than 30.
            if (levelId == 1) Assert.InRange(LevelMgr.instance.levelFlags.gameTimeCurr, 30f, 30.05f);
            else Assert.Equal(0f, player.flags.energy);

            // Turns down the offer; the level ends and its stars are saved on the next step.
            PortMgr.portGame.LevelEndBuy(false, 0f);
            EngineHost.Step();
            Assert.True(LevelMgr.instance.isGameEnd);
            Assert.Equal(LevelMgr.instance.levelFlags.starCount, DataItemCenter.GetLevelStar(levelId));
        }
        finally
        {
            EngineHost.SceneLoaded -= AddOfferRoot;
            DataItemCenter.SetLevelStar(levelId, oldStars);
            DataItemCenter.SetItemCount(1150, oldPassed);
        }
    }

    // A new player's first game: the menu's quick game into level 1 with no weapon chosen. Once the start movie's
    // camera is done, level 1's first-play push lends the skier a weapon to try; the coins on the skier's line win
    // the level, and the weapon in use is the one the first win gives (EndVictoryView.ShowWeapon). Played again, the
    // level pushes nothing.
    [Fact]
    public void ANewPlayersQuickGameTriesTheFirstPlayPushsWeaponAndWinsLevelOneWithItsCoins()
    {
        int oldStars = DataItemCenter.GetLevelStar(1), oldPassed = DataItemCenter.GetItemCount(1150);
        // 0 leaves no weapon chosen, which is the case where the first-play push applies.
        GameDataManager.setVal(G_DataType.SELECT_WEAPON, 0);
        DataItemCenter.SetLevelStar(1, 0);
        DataItemCenter.SetItemCount(1150, 0);
        EngineHost.SceneLoaded += AddOfferRoot;
        try
        {
            PortMgr.portGame.SetCurrLevel(LevelGameType.NORMAL, 1);
            Loader.GotoGame();
            Assert.True(EngineHost.RunUntil(() => GameLogic.Started, 500));
            PlayerAvatar player = CharHelper.GetAvatar();
            Assert.Null(player.weapon);
            PortMgr.portUI.VersusStartViewTimeStart();
            Assert.Equal(Weapon, GameDataManager.getVali(G_DataType.SELECT_WEAPON));
            Assert.Same(player.weaponRightParent, player.weapon.parent);

            PortMgr.portGame.VersusStartEnd();
            Assert.True(EngineHost.RunUntil(() => PauseManager.Pause, 2000));
            PortMgr.portGame.LevelEndBuy(false, 0f);
            EngineHost.Step();
            Assert.Equal(1, DataItemCenter.GetLevelStar(1));
            Assert.Equal(1, DataItemCenter.GetItemCount(1150));
            Assert.InRange(PortMgr.portGame.LevelGetGold(), 30, 59);
            Assert.Equal(Weapon, GameDataManager.getVali(G_DataType.WEAPON_ID));

            // Cleared again; after a win, the level's push no longer fills in the selection.
            GameDataManager.setVal(G_DataType.SELECT_WEAPON, 0);
            PortMgr.portUI.VersusStartViewTimeStart();
            Assert.Equal(0, GameDataManager.getVali(G_DataType.SELECT_WEAPON));
        }
        finally
        {
            EngineHost.SceneLoaded -= AddOfferRoot;
            DataItemCenter.SetLevelStar(1, oldStars);
            DataItemCenter.SetItemCount(1150, oldPassed);
        }
    }
}
