using System;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// A run: the level picked on the menu side (LevelMgr, PortGame), then the game scene's objects as the scene holds
// them, built by the host when the engine loads the scene; the prefabs the run loads are built as the prefabs hold
// them. The track is the level's road "road1" (Resources/Segments): four straight 100 m chunks, the last one with
// the road's end, repeated.
public class RunTests : IDisposable
{
    const int Role = 100, Board = 960, Weapon = 1100;
    readonly ITestOutputHelper output;
    readonly int[] savedLevels;
    readonly int savedWeapon;

    public RunTests(ITestOutputHelper output)
    {
        this.output = output;
        StartedGame.Ensure();
        savedWeapon = GameDataManager.getVali(G_DataType.SELECT_WEAPON);
        savedLevels = new[] { DataItemCenter.GetItemLevel(Role), DataItemCenter.GetItemLevel(Board), DataItemCenter.GetItemLevel(Weapon) };
        // the equipment the select screen left chosen, at the levels the shop left it
        GameDataManager.setVal(G_DataType.SELECT_PLAYER, Role);
        GameDataManager.setVal(G_DataType.SELECT_SNOWBOARD, Board);
        GameDataManager.setVal(G_DataType.SELECT_WEAPON, Weapon);
        DataItemCenter.SetItemLevel(Role, 1);
        DataItemCenter.SetItemLevel(Board, 2);
        DataItemCenter.SetItemLevel(Weapon, 2);
        AddPrefabs();
        // the menu scene's level side: LevelMgr is kept across scenes
        new GameObject("LevelMgr").AddComponent<LevelMgr>();
        new GameObject("PortGame").AddComponent<PortGame>();
        EngineHost.SceneLoaded += BuildGameScene;
    }

    public void Dispose()
    {
        EngineHost.SceneLoaded -= BuildGameScene;
        EngineHost.ReleaseTouch();
        Loader.GotoMenu();
        EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500);
        if (LevelRoad.instance) Object.DestroyImmediate(LevelRoad.instance.gameObject);
        Object.DestroyImmediate(LevelMgr.instance.gameObject);
        Time.timeScale = 1f;
        GameDataManager.setVal(G_DataType.SELECT_WEAPON, savedWeapon);
        DataItemCenter.SetItemLevel(Role, savedLevels[0]);
        DataItemCenter.SetItemLevel(Board, savedLevels[1]);
        DataItemCenter.SetItemLevel(Weapon, savedLevels[2]);
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static void AddPrefabs()
    {
        GameObject road = EngineHost.NewPrefab("LevelRoad1");
        LevelRoad levelRoad = road.AddComponent<LevelRoad>();
        levelRoad.roadFlags = new LevelRoadFlags();
        levelRoad.roadNameData = new[] { "road1" };
        levelRoad.itemData = new[] { Item<ItemSkully>("coin"), Item<ItemPoints>("banana"), Item<ItemFuel>("fuel"), Item<ItemRoadEnd>("roadEnd"), Item<ItemCrater>("crater") };
        levelRoad.roadIndData = new[] { new RoadVO() };
        levelRoad.roadCameraAtt = new RoadCameraAttribute { startRail = EngineHost.NewPrefab("startRail"), endRail = EngineHost.NewPrefab("endRail") };
        levelRoad.roadCameraData = new[] { new RoadCameraFollowPlayerVO() };
        levelRoad.roadAvatarAttributeData = new[] { new RoadAvatarAttributeVO { engineList = new[] { new AvatarEngineVO { speedMax = 30, speedAcc = 20 } } } };
        levelRoad.ghostSpeed = new RoadGhostSpeedItem[0];
        levelRoad.ghostBuildData = new RoadGhostBuildVO[0];
        levelRoad.roadGhostIcon = new RoadGhostIconVO();
        EngineHost.AddResource("LevelRoad/LevelRoad1", road);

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

    // an item of the level's road as its prefab holds it: a model, and the receiver the skier's broadcaster touches
    static GameObject Item<T>(string id) where T : BaseItem
    {
        GameObject prefab = EngineHost.NewPrefab(id);
        PlayerCollisionReceiver receiver = prefab.AddComponent<PlayerCollisionReceiver>();
        T item = prefab.AddComponent<T>();
        item.itemId = id;
        item.particleSystems = new ParticleSystem[0];
        item.colliders = new Collider[0];
        item.editableTransforms = new Transform[0];
        Transform model = Child<MeshRenderer>(prefab, "model").transform;
        if (item is ItemPickup pickup)
        {
            receiver.collisionLayer = PlayerCollisionLayer.Pickup;
            pickup.model = model.gameObject;
            pickup.playerCollisionReceiver = receiver;
        }
        if (item is ItemFuel fuel) fuel.model = model;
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

    static void BuildGameScene(string scene)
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
        fx.trapGorePartContainer = Child<Transform>(particles, "gore").gameObject;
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

    static PlayerAvatar StartRun()
    {
        PortMgr.portGame.SetCurrLevel(LevelGameType.level, 1);
        Loader.GotoGame();
        Assert.True(EngineHost.RunUntil(() => GameLogic.Started, 500));
        return CharHelper.GetAvatar();
    }

    [Fact]
    public void Explore()
    {
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(log);
        try { Explore2(); } finally { Console.SetOut(console); output.WriteLine(log.ToString()); }
    }

    void Explore2()
    {
        PlayerAvatar p = StartRun();
        TrackPath path = TrackManager.Instance.CurrentPath;
        Action dump = () => output.WriteLine("t=" + Time.time.ToString("F2") + " state=" + p.avatarStateMachine.GetCurrentState() + " pos=" + p.trans.position + " fwd=" + p.trans.forward + " hor=" + p.avatarInput.HorizontalRotation + " speed=" + p.physics.GetEngineSpeed() + " chunks=" + path.ChunksAliveCount + " first=" + path.GetFirstChunk().id + " last=" + path.GetLastChunk().id + " below=" + (p.physics.lastChunkBelowHitInfo.chunk == null ? -1 : p.physics.lastChunkBelowHitInfo.chunk.id) + " ptd=" + p.physics.lastChunkBelowHitInfo.pathTangetDistance + " floor=" + p.physics.IsOnFloor() + " ahead=" + path.GetLastChunkTrackDistanceToPlayer(p) + " dist=" + p.flags.travelledDistance + " versus=" + VersusMgr.instance.GetState() + " energy=" + p.flags.energy + " coins=" + p.flags.collectedCoins);
        output.WriteLine("speedStart=" + p.attributes.SpeedVersusStartAdd + " life=" + p.attributes.lifeMax + " speedMax=" + p.attributes.avatarSpeedMax + " attack=" + p.attributes.attackForce + " weapon=" + (p.weapon ? p.weapon.parent.name : "none"));
        dump();
        EngineHost.Step(10); dump();
        PortMgr.portGame.VersusStartEnd();
        for (int i = 0; i < 5; i++) { EngineHost.Step(25); dump(); }
        EngineHost.TouchScreen(new Vector2(10, 10), true);
        for (int i = 0; i < 10; i++) { EngineHost.Step(5); dump(); }
        EngineHost.ReleaseTouch();
        for (int i = 0; i < 25; i++) { EngineHost.Step(25); dump(); }
        foreach (BaseItem item in Object.FindObjectsOfType<BaseItem>()) output.WriteLine(item.itemId + " " + item.transform.position + " chunk=" + (item.attachedChunk ? item.attachedChunk.chunk.id : -1));
    }
}
