using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The other racers of a run: the level's rivals (ghosts), the npc racers an item lets out, the vehicles and the
// role's skill. The game scene is RunTests' (road1, the selected skier), with what the scene and the prefabs hold
// for these parts added by the host: the ghost base prefab, the HUD, the npc pool, the vehicle factory.
public class RivalsTests : IDisposable
{
    const int Role = 100, Board = 960, Weapon = 1100, Shield = 1113, LevelsWon = 1150;
    static readonly G_DataType[] Selections = { G_DataType.SELECT_PLAYER, G_DataType.SELECT_SNOWBOARD, G_DataType.SELECT_WEAPON };
    readonly int[] savedSelections = new int[3];
    // the equipment the runs use at their levels: the selected skier's, the shield, the skill test's role 103 on its board 966
    readonly int[] equipment = { Role, Board, Weapon, Shield, 103, 966 };
    readonly int[] levels = { 1, 2, 2, 1, 3, 3 };
    readonly int[] savedLevels = new int[6];
    // the weapons the player owns: the stick selected, the shield of the shield test
    readonly int[] weapons = { Weapon, Shield };
    readonly int[] savedWeaponCounts = new int[2];
    // what a run's end saves (the levels' stars, the furthest level won) and the screens' and skill's instances
    readonly int[] savedStars = new int[2];
    readonly int savedLevelsWon, savedLevelId;
    readonly IPortUI oldPortUI;
    readonly IPortGame oldPortGame;
    readonly UIManager oldUIManager;
    readonly GameView oldGameView;
    readonly SkillManager oldSkillManager;
    readonly LevelRoad road;
    readonly List<Action<string>> sceneParts = new List<Action<string>>();

    public RivalsTests()
    {
        StartedGame.Ensure();
        oldPortUI = PortMgr.portUI;
        oldPortGame = PortMgr.portGame;
        oldUIManager = UIManager.instance;
        oldGameView = GameView.instance;
        oldSkillManager = SkillManager.instance;
        for (int i = 0; i < 2; i++) savedStars[i] = DataItemCenter.GetLevelStar(2 + i);
        savedLevelsWon = DataItemCenter.GetItemCount(LevelsWon);
        savedLevelId = GameDataManager.getVali(G_DataType.currLvId);
        for (int i = 0; i < 3; i++)
        {
            savedSelections[i] = GameDataManager.getVali(Selections[i]);
            GameDataManager.setVal(Selections[i], equipment[i]);
        }
        for (int i = 0; i < equipment.Length; i++)
        {
            savedLevels[i] = DataItemCenter.GetItemLevel(equipment[i]);
            DataItemCenter.SetItemLevel(equipment[i], levels[i]);
        }
        // the weapons are the player's own (one on trial would open the HUD's trial panel)
        for (int i = 0; i < weapons.Length; i++)
        {
            savedWeaponCounts[i] = DataItemCenter.GetItemCount(weapons[i]);
            DataItemCenter.SetItemCount(weapons[i], 1);
        }
        RunTests.AddPrefabs();
        road = ((GameObject)Resources.Load("LevelRoad/LevelRoad1")).GetComponent<LevelRoad>();
        road.roadAvatarAttributeData[0].attackGameStartTime = 0f;
        Array.Find(road.itemData, i => i.name == "roadEnd").AddComponent<BoxCollider>().isTrigger = true;
        new GameObject("LevelMgr").AddComponent<LevelMgr>();
        new GameObject("PortGame").AddComponent<PortGame>();
        EngineHost.SceneLoaded += BuildScene;
    }

    public void Dispose()
    {
        EngineHost.SceneLoaded -= BuildScene;
        Loader.GotoMenu();
        EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 500);
        if (LevelRoad.instance) Object.DestroyImmediate(LevelRoad.instance.gameObject);
        Object.DestroyImmediate(LevelMgr.instance.gameObject);
        Time.timeScale = 1f;
        for (int i = 0; i < 3; i++) GameDataManager.setVal(Selections[i], savedSelections[i]);
        for (int i = 0; i < equipment.Length; i++) DataItemCenter.SetItemLevel(equipment[i], savedLevels[i]);
        for (int i = 0; i < weapons.Length; i++) DataItemCenter.SetItemCount(weapons[i], savedWeaponCounts[i]);
        for (int i = 0; i < 2; i++) DataItemCenter.SetLevelStar(2 + i, savedStars[i]);
        DataItemCenter.SetItemCount(LevelsWon, savedLevelsWon);
        GameDataManager.setVal(G_DataType.currLvId, savedLevelId);
        PortMgr.portUI = oldPortUI;
        PortMgr.portGame = oldPortGame;
        UIManager.instance = oldUIManager;
        GameView.instance = oldGameView;
        SkillManager.instance = oldSkillManager;
    }

    // the game scene as RunTests builds it, with the HUD opened by the scene's UI root and the ghost base prefab
    void BuildScene(string scene)
    {
        RunTests.BuildGameScene(scene);
        if (scene != Loader.gameScene) return;
        UIManager ui = GameObject.Find("UI").AddComponent<UIManager>();
        ui.initView = GameView.GameViewName;
        ui.viewList = new[] { HudPrefab() };
        Object.FindObjectOfType<CharBuildRes>().ghostBasePrefab = GhostBasePrefab();
        foreach (Action<string> part in sceneParts) part(scene);
    }

    // HudTests' HUD with the weapon upgrade button it shows for an owned weapon and the trial time label
    static GameObject HudPrefab()
    {
        GameObject prefab = HudTests.GameViewPrefab();
        GameView view = prefab.GetComponent<GameView>();
        view.weaponUpgradeButton = new GameObject("weaponUpgrade");
        view.weaponUpgradeButton.transform.parent = prefab.transform;
        view.weaponUpgradeLable = Widgets.Child<UILabel>(view.weaponUpgradeButton, "label");
        view.oneKeyUpgradeLable = Widgets.Child<UILabel>(view.weaponUpgradeButton, "price");
        view.tryTimeLable = Widgets.Child<UILabel>(prefab, "tryTime");
        return prefab;
    }

    static void AddBody(int roleId)
    {
        GameObject body = EngineHost.NewPrefab("Body" + roleId);
        body.AddComponent<Animator>();
        AvatarBody avatarBody = body.AddComponent<AvatarBody>();
        avatarBody.bodySkeleton = Widgets.Child<Transform>(body, "Bip");
        avatarBody.shadowBindPoint = Widgets.Child<Transform>(body, "shadow");
        avatarBody.shadowFromPoint = Widgets.Child<Transform>(body, "shadowFrom");
        avatarBody.snowboardBindPoint = Widgets.Child<Transform>(body, "board");
        avatarBody.weaponLeftParent = Widgets.Child<Transform>(body, "handL");
        avatarBody.weaponRightParent = Widgets.Child<Transform>(body, "handR");
        EngineHost.AddResource("Character/Body/" + DataCenter.GetDataRole(roleId).prefab, body);
    }

    static GameObject GhostBasePrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("GhostBase");
        prefab.AddComponent<CharacterController>();
        prefab.AddComponent<GhostAvatar>();
        prefab.AddComponent<AvatarFlags>();
        prefab.AddComponent<AvatarAttributes>();
        prefab.AddComponent<AvatarPhysics>();
        prefab.AddComponent<NpcAvatarInput>();
        prefab.AddComponent<PlayerAvatarAnimation>();
        prefab.AddComponent<GhostStateMachine>();
        return prefab;
    }

    // a ghost of the road: its roles, and its engine as the road's avatar attributes give it
    RoadGhostBuildVO Ghost(int role1, int role2, float x)
    {
        RoadGhostBuildVO vo = new RoadGhostBuildVO { avatarId1 = role1, avatarId2 = role2 };
        vo.attributes.engineList = road.roadAvatarAttributeData[0].engineList;
        vo.attributes.initSite = new Vector3(x, 1f, 16f);
        AddBody(role1);
        AddBody(role2);
        return vo;
    }

    // a ghost route of the road: the speed multiplier from its start on
    static RoadGhostSpeedItem Route(float speedMul)
    {
        return new RoadGhostSpeedItem { ghostSpeedItem = new[] { new RoadGhostSpeedVO { distance = 0f, speedMul = speedMul } } };
    }

    static PlayerAvatar StartRun(int levelId)
    {
        PortMgr.portGame.SetCurrLevel(LevelGameType.level, levelId);
        Loader.GotoGame();
        Assert.True(EngineHost.RunUntil(() => GameLogic.Started, 500));
        PlayerAvatar player = CharHelper.GetAvatar();
        Assert.True(EngineHost.RunUntil(() => player.physics.IsOnFloor(), 50));
        return player;
    }

    static string[] Digits(Component num) { return Array.ConvertAll(num.GetComponentsInChildren<UISprite>(), s => s.spriteName); }

    [Fact]
    public void TheLevelsRivalsRaceOnTheirRoutesTheHudShowsTheirPlacesAndTheRoadsEndEndsTheRaceForAll()
    {
        // road1's two rivals: the first (role 100 is the player's, so role 102) goes 2.5 times the speed, the second 0.9 times
        road.ghostBuildData = new[] { Ghost(Role, 102, -3f), Ghost(101, 103, 0f) };
        road.ghostSpeed = new[] { Route(2.5f), Route(0.9f) };
        PlayerAvatar player = StartRun(2);                          // 森林: a race

        GhostAvatar[] ghosts = GhostManager.Instance.GetAvatarList();
        Assert.Equal(2, ghosts.Length);
        Assert.Equal(new[] { 102, 101 }, Array.ConvertAll(ghosts, g => g.dataRoleVO.id));
        Assert.All(ghosts, g => Assert.Equal(ActionCode.WaitingStartVersus, g.avatarStateMachine.GetCurrentState()));
        Assert.Equal(new Vector2(-3f, 16f), new Vector2(ghosts[0].trans.position.x, ghosts[0].trans.position.z));

        PortMgr.portGame.VersusStartEnd();
        EngineHost.RunFor(3f);
        Assert.All(ghosts, g => Assert.Equal(ActionCode.Sliding, g.avatarStateMachine.GetCurrentState()));
        Assert.Equal(2.5f, ghosts[0].flags.ghostSpeedMultiplier);
        // the first rival's AI has steered it from its start at -3 m onto its lane, the track's middle
        TrackChunkHitInfo onTrack = ghosts[0].physics.lastChunkBelowHitInfo;
        Assert.InRange(onTrack.pathTangetDistance / onTrack.waypoint.halfWidth, -0.1f, 0.1f);
        Assert.True(ghosts[0].flags.travelledDistance > player.flags.travelledDistance);
        Assert.True(ghosts[1].flags.travelledDistance < player.flags.travelledDistance);
        Assert.Equal(new[] { 2, 1, 3 }, new[] { player.flags.rankingCurr, ghosts[0].flags.rankingCurr, ghosts[1].flags.rankingCurr });
        GameView hud = UIManager.FindOpenView(GameView.GameViewName).GetComponent<GameView>();
        Assert.Equal(new[] { "rank-num-2" }, Digits(hud.rankLabPlayer));
        Assert.Equal(new[] { "rank-num-3" }, Digits(hud.rankLab));
        Assert.Equal(new[] { "rank2", "rank1", "rank3" }, Array.ConvertAll(hud.m_rankBackground.GetRange(0, 3).ToArray(), s => s.spriteName));

        // the fast rival passes the road's end (the engine sends it the end's trigger): its race is over, it stays first
        ItemRoadEnd[] ends = Object.FindObjectsOfType<ItemRoadEnd>();
        Array.Sort(ends, (a, b) => a.trans.position.z.CompareTo(b.trans.position.z));
        GameObject roadEnd = ends[0].gameObject;
        Assert.Equal(390f, roadEnd.transform.position.z);
        Assert.True(EngineHost.RunUntil(() => ghosts[0].trans.position.z > roadEnd.transform.position.z, 1000));
        ghosts[0].gameObject.SendMessage("OnTriggerEnter", roadEnd.GetComponent<Collider>());
        EngineHost.Step();
        Assert.Equal(ActionCode.VersusFinished, ghosts[0].avatarStateMachine.GetCurrentState());

        // the slow rival drops off when the chunk under it goes behind the player, and waits dead to be put back
        Assert.True(EngineHost.RunUntil(() => ghosts[1].avatarStateMachine.GetCurrentState() == ActionCode.Dead, 1000));
        Assert.Null(ghosts[1].physics.lastChunkBelowHitInfo.chunk);

        // the player's end ends the run for all: the slow rival is put back on the track's first chunk, its race over,
        // placed after the player by the distance it ran
        Assert.True(EngineHost.RunUntil(() => VersusMgr.instance.GetState() == VersusState.end, 1000));
        Assert.True(EngineHost.RunUntil(() => ghosts[1].avatarStateMachine.GetCurrentState() == ActionCode.VersusFinished, 200));
        Assert.Same(TrackManager.Instance.CurrentPath.GetFirstChunk(), ghosts[1].physics.lastChunkBelowHitInfo.chunk);
        Assert.Equal(new[] { 2, 1, 3 }, new[] { player.flags.rankingCurr, ghosts[0].flags.rankingCurr, ghosts[1].flags.rankingCurr });
        Assert.True(EngineHost.RunUntil(() => Array.TrueForAll(ghosts, g => g.physics.GetEngineSpeed() == 0f), 500));
    }

    // one rival starting 64 m ahead at the player's pace: the start's sprint over, the player closes in and locks on it
    GhostAvatar RivalLockedOn(RoadGhostBuildVO vo, out PlayerAvatar player, out GameView hud)
    {
        vo.attributes.initSite = new Vector3(0f, 1f, 80f);
        road.ghostBuildData = new[] { vo };
        road.ghostSpeed = new[] { Route(1f) };
        player = StartRun(2);
        hud = UIManager.FindOpenView(GameView.GameViewName).GetComponent<GameView>();
        PortMgr.portGame.VersusStartEnd();
        EngineHost.Step();
        Assert.False(hud.attackTarget.gameObject.activeSelf);
        GameObject target = hud.attackTarget.gameObject;
        Assert.True(EngineHost.RunUntil(() => target.activeSelf, 1000));
        return GhostManager.Instance.GetAvatar(0);
    }

    [Fact]
    public void ThePlayerLocksOnARivalInReachAndTwoStrokesOfItsWeaponKnockItFlyingAsAKill()
    {
        // a rival of 50 life; flown off, it is back after 2 s
        RoadGhostBuildVO vo = Ghost(Role, 101, 0f);
        vo.attributes.lifeMax = 50;
        vo.attributes.attackFlyResetTime = 2f;
        GhostAvatar ghost = RivalLockedOn(vo, out PlayerAvatar player, out GameView hud);

        // in the weapon's reach ahead: locked on, the HUD aims at it and offers the attack
        Assert.Equal(AvatarHitType.Allow, player.flags.hitType);
        Assert.InRange(ghost.trans.position.z - player.trans.position.z, 0f, player.attributes.attackHeight);
        Assert.True(hud.attackAllowTween.enabled);

        // the attack button pressed twice: the player runs at the rival and strikes twice with the stick (30 each)
        hud.OnClickAttack();
        hud.OnClickAttack();
        EngineHost.Step();
        Assert.Equal(ActionCode.Attack, player.avatarStateMachine.GetCurrentState());
        Assert.Equal(AvatarHitType.Hurt, ghost.flags.hitType);
        Assert.True(EngineHost.RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 200));
        Assert.Equal(0, ghost.flags.life);
        Assert.Equal(new List<string> { "-30", "-30" }, HudTests.Tips(hud.hurtTweenSrc));

        // out of life, the rival flies off: a kill, shown on the HUD with the rival's icon and name
        Assert.Equal(ActionCode.TripFly, ghost.avatarStateMachine.GetCurrentState());
        Assert.Equal(1, player.flags.killGhostCount);
        Assert.Equal(new List<string> { "击杀", "ghost1", "夏威夷" }, HudTests.Tips(hud.comboTween));
        float hitZ = ghost.trans.position.z;
        EngineHost.Step(10);
        Assert.True(ghost.trans.position.y > 0f && ghost.trans.position.z > hitZ + 10f);

        // back on the track after its flight time, where it was struck, now behind the player, with its life whole again
        Assert.True(EngineHost.RunUntil(() => ghost.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 150));
        Assert.Equal(50, ghost.flags.life);
        Assert.InRange(ghost.trans.position.z, hitZ - 2f, hitZ);
        Assert.True(ghost.physics.IsOnFloor() && ghost.trans.position.z < player.trans.position.z);
        Assert.Contains("已复活", HudTests.Tips(hud.comboTween));
    }

    [Fact]
    public void TheShieldOpensStrikesAndClosesWithTheAttackAndItsOneStrokeKills()
    {
        // the shield selected (weapon 1113, attack 105 at level 1), its prefab with the animation of its own
        GameDataManager.setVal(G_DataType.SELECT_WEAPON, Shield);
        GameObject prefab = EngineHost.NewPrefab("Shield");
        WeaponAttack shield = prefab.AddComponent<WeaponAttack>();
        shield.anim = prefab.AddComponent<Animator>();
        shield.animStart = "open"; shield.animHit = "strike"; shield.animStop = "close";
        EngineHost.AddResource("Character/Weapon/" + DataCenter.GetDataWeapon(Shield).prefab, prefab);
        GhostAvatar ghost = RivalLockedOn(Ghost(Role, 101, 0f), out PlayerAvatar player, out GameView hud);
        Assert.IsType<AttackShield>(player.attackAction);
        Animator anim = player.weapon.GetComponent<Animator>();

        hud.OnClickAttack();
        EngineHost.Step();
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("open"));
        Assert.True(EngineHost.RunUntil(() => player.flags.hitType == AvatarHitType.Hit, 100));
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("strike"));
        Assert.True(EngineHost.RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 100));
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("close"));
        Assert.Equal(new List<string> { "-115" }, HudTests.Tips(hud.hurtTweenSrc));
        Assert.Equal(0, ghost.flags.life);
        Assert.Equal(1, player.flags.killGhostCount);
    }

    // the scene's npc side: the manager with the levels' speed schedules and AI steps, the pool of npc racers
    // (a bomb thrower), the npcs' and the player's bomb pools
    static void AddNpcParts(NpcSpeedVO schedule)
    {
        GameObject go = new GameObject("NpcManager");
        NpcManager manager = go.AddComponent<NpcManager>();
        manager.npcSpeedData = new[] { schedule };
        manager.npcAILevel = new[] { 0.5f, 0.2f, 0.1f, 0.05f };
        GameObject pool = new GameObject("NpcPool");
        pool.SetActive(false);
        pool.AddComponent<NpcPool>().npcPrefabs = new[] { new NPCPrefabsVO { npcAvatar = BombNpcPrefab(), count = 1 } };
        pool.SetActive(true);
        GameObject bombs = new GameObject("ItemBombPool");
        bombs.AddComponent<ItemBombPool>().prefabObj = EngineHost.NewPrefab("NpcBomb");
        bombs.GetComponent<ItemBombPool>().prefabObj.AddComponent<NpcItemBomb>();
        GameObject playerBombs = new GameObject("PlayerBombPool");
        playerBombs.AddComponent<PlayerBombPool>().prefabObj = EngineHost.NewPrefab("PlayerBomb");
        playerBombs.GetComponent<PlayerBombPool>().prefabObj.AddComponent<PlayerItemBomb>();
    }

    static GameObject BombNpcPrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("BombNpc");
        prefab.AddComponent<CharacterController>();
        NpcAvatarBombNpc npc = prefab.AddComponent<NpcAvatarBombNpc>();
        npc.npcType = NpcType.NPC0;
        npc.bombGapTimeMin = npc.bombGapTimeMax = 2.5f;
        prefab.AddComponent<AvatarFlags>();
        prefab.AddComponent<AvatarAttributes>().engineList = new[] { new AvatarEngineVO { speedMax = 60, speedAcc = 100 } };
        prefab.AddComponent<AvatarPhysics>();
        prefab.AddComponent<NpcAvatarInput>();
        prefab.AddComponent<EskimoAvatarAnimation>();
        prefab.AddComponent<NpcStateMachine>();
        prefab.AddComponent<NpcSpeedContrl>();
        GameObject model = Widgets.Child<Animator>(prefab, "model").gameObject;
        npc.bombAnim = model.AddComponent<NpcBombAnimtion>();
        npc.avatarGameObject = model;
        npc.bombParetn = Widgets.Child<Transform>(model, "hand");
        npc.shadow = Widgets.Child<MeshRenderer>(prefab, "shadow").gameObject;
        npc.shadow.AddComponent<MeshFilter>().mesh = new Mesh();
        npc.shadowFromPoint = Widgets.Child<Transform>(model, "shadowFrom");
        return prefab;
    }

    // an item of the road with the parameters the segment gives it, as the track generator creates it
    static BaseItem PlaceItem(string id, Vector3 position, Action<DataObject> parameters)
    {
        DataObject data = new DataObject();
        parameters(data);
        return ItemFactory.Instance.CreateItem(id, position, Quaternion.identity, Vector3.one, false,
            StringUtil.EncodeTo64(DataObject.ToBytes(data)), null);
    }

    [Fact]
    public void AnNpcLetOutByItsItemRacesOnItsSpeedScheduleDropsABombThatBlowsUpOnThePlayerAndLeavesWhenTheScheduleEnds()
    {
        road.itemData = new List<GameObject>(road.itemData) { RunTests.Item<ItemNPC>("npc") }.ToArray();
        // the level's speed schedule 0: 1.5 times its engine for 3 s, then 0.3 times for 3 s
        NpcSpeedVO schedule = new NpcSpeedVO { speedTimeData = new[] { new NpcSpeedTimeVO { time = 3f, multiplier = 1.5f }, new NpcSpeedTimeVO { time = 3f, multiplier = 0.3f } } };
        sceneParts.Add(s => AddNpcParts(schedule));
        PlayerAvatar player = StartRun(2);
        PortMgr.portGame.VersusStartEnd();

        // the player runs through the road's npc item: a bomb thrower from the pool is let out there, on schedule 0
        BaseItem item = PlaceItem("npc", player.trans.position + new Vector3(0f, 0f, 20f), d =>
        {
            d.SetString("npcType", "NPC0");
            d.SetString("speedId", "0");
        });
        Assert.True(EngineHost.RunUntil(() => NpcManager.Instance.activeNpcs.Count == 1, 100));
        NpcAvatarBombNpc npc = (NpcAvatarBombNpc)NpcManager.Instance.activeNpcs[0];
        Assert.False(item.gameObject.activeSelf);
        Assert.InRange(npc.trans.position.z - item.trans.position.z, 0f, 1f);
        Assert.Equal(1.5f, npc.flags.engineSpeedMultiplier);

        // its throw comes 2.5 s on, when it has overtaken the player: the bomb in its hand until the throw's animation
        // ends (the engine's animation event), then left open on the track
        Assert.True(EngineHost.RunUntil(() => npc.bombAnim.GetComponent<Animator>().GetBool("Bomb"), 200));
        Assert.True(npc.trans.position.z > player.trans.position.z + 10f);
        NpcItemBomb bomb = npc.bombParetn.GetComponentInChildren<NpcItemBomb>();
        Assert.False(bomb.isOpen);
        npc.bombAnim.SendMessage("BombAnimEnd");
        EngineHost.Step();
        Assert.True(bomb.isOpen && bomb.transform.parent == null);
        Assert.False(npc.bombAnim.GetComponent<Animator>().GetBool("Bomb"));

        // the schedule's second step slows it down; the player, catching up, passes the bomb: it blows up on the player
        Assert.True(EngineHost.RunUntil(() => npc.flags.engineSpeedMultiplier == 0.3f, 100));
        Assert.True(EngineHost.RunUntil(() => !bomb.gameObject.activeSelf, 300));
        Assert.Equal(AvatarDeathType.Explode, player.flags.deathType);
        Assert.InRange(Vector3.Distance(player.trans.position, bomb.transform.position), 0f, 3.5f);

        // the schedule over, the npc leaves the race, back into the pool
        Assert.True(EngineHost.RunUntil(() => NpcManager.Instance.activeNpcs.Count == 0, 300));
        Assert.True(npc.GetComponent<NpcSpeedContrl>().isEnd);
        Assert.False(npc.gameObject.activeSelf);
    }

    // a snowmobile as its prefab holds it: the seat the rider's body is put on, the controller and shadow it gives,
    // fuel for 2 s
    static GameObject Snowmobile(string name)
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        VehicleSnowmobile snowmobile = prefab.AddComponent<VehicleSnowmobile>();
        snowmobile.vehicleType = VehicleType.SNOWMOBILE;
        snowmobile.controlHeight = 3f;
        snowmobile.controlRadius = 1.5f;
        snowmobile.shadowSize = new Vector3(2f, 1f, 3f);
        snowmobile.fuelMax = 100f;
        snowmobile.fuelConsumptionRate = 50f;
        snowmobile.wheels = new Transform[0];
        snowmobile.bodyParent = Widgets.Child<Transform>(prefab, "seat");
        prefab.AddComponent<BoxCollider>().isTrigger = true;
        return prefab;
    }

    [Fact]
    public void ARivalRunningIntoASnowmobileRidesOneFromTheFactoryUntilItsFuelIsOut()
    {
        road.ghostBuildData = new[] { Ghost(Role, 101, 0f) };
        road.ghostSpeed = new[] { Route(1f) };
        EngineHost.AddResource("Character/Snowmobile/Snowmobile", Snowmobile("Snowmobile"));
        sceneParts.Add(s =>
        {
            new GameObject("VehicleFactory").AddComponent<VehicleFactory>();
            new GameObject("GameModeManager").AddComponent<GameModeManager>();
        });
        StartRun(2);
        GhostAvatar ghost = GhostManager.Instance.GetAvatar(0);
        PortMgr.portGame.VersusStartEnd();
        Assert.True(EngineHost.RunUntil(() => ghost.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 500));
        CharacterController controller = ghost.GetComponent<CharacterController>();
        Transform body = ghost.avatarGameObject.transform;
        float height = controller.height;

        // a snowmobile lies on the track: the rival touches it (the engine's trigger) and rides one the factory makes
        GameObject lying = (GameObject)Object.Instantiate(Snowmobile("LyingSnowmobile"), ghost.trans.position, Quaternion.identity);
        ghost.gameObject.SendMessage("OnTriggerEnter", lying.GetComponent<Collider>());
        EngineHost.Step();
        Assert.Equal(ActionCode.SnowballSliding, ghost.avatarStateMachine.GetCurrentState());
        Vehicle ridden = ghost.ActiveVehicle;
        Assert.Equal(VehicleType.SNOWMOBILE, ghost.ActiveVehicleType);
        Assert.NotSame(lying.GetComponent<Vehicle>(), ridden);
        Assert.Same(ghost.trans, ridden.transform.parent);
        Assert.True(ridden.IsActive());
        Assert.Equal(ghost.attributes.avatarSpeedMin, ridden.GetAvatarMinSpeed());       // its multiplier 1

        // while it lasts: the rider sits on it with its board put away, in the snowmobile's controller and shadow,
        // its fuel burning and the distance ridden counted
        EngineHost.RunFor(1f);
        Assert.Equal(new Vector2(3f, 1.5f), new Vector2(controller.height, controller.radius));
        Assert.Equal(new Vector3(2f, 1f, 3f), ghost.shadow.transform.localScale);
        Assert.Same(((VehicleSnowmobile)ridden).bodyParent, body.parent);
        Assert.False(ghost.avatarSnowboardTransform.gameObject.activeSelf);
        Assert.InRange(ridden.fuel, 40f, 55f);
        Assert.True(ghost.flags.vehicleDistance > 20f);

        // its fuel out, the rival drops it: back on its board, in its own controller, shielded a while
        Assert.True(EngineHost.RunUntil(() => ghost.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 100));
        Assert.Equal(VehicleType.NONE, ghost.ActiveVehicleType);
        EngineHost.Step();
        Assert.True(ridden == null);
        Assert.Equal(height, controller.height);
        Assert.Same(ghost.trans, body.parent);
        Assert.True(ghost.avatarSnowboardTransform.gameObject.activeSelf);
        Assert.True(ghost.flags.damageInvulnerabilityTime > 0f);
    }

    [Fact]
    public void TheRolesSkillCoolsDownByItsAndItsBoardsLevelsThenStopsTheFuelForItsTimeAndTheHudShowsIt()
    {
        // the select screen left role 103 (斯巴达) on its own board 966, both at level 3; the scene's skill manager holds
        // the stop-fuel skill's times: every 4 s, for 2 s
        GameDataManager.setVal(G_DataType.SELECT_PLAYER, 103);
        GameDataManager.setVal(G_DataType.SELECT_SNOWBOARD, 966);
        AddBody(103);
        GameObject board = EngineHost.NewPrefab("Board966");
        board.AddComponent<AvatarSnowboard>().mesh = Widgets.Child<MeshRenderer>(board, "mesh").gameObject;
        EngineHost.AddResource("Character/Snowboard/" + DataCenter.GetDataSnowboard(966).prefab, board);
        sceneParts.Add(s => new GameObject("SkillManager").AddComponent<SkillManager>().attStopFuel = new AttSkill { gapTime = 4f, duration = 2f });
        PlayerAvatar player = StartRun(3);                          // 冰湖: an energy level
        GameView hud = UIManager.FindOpenView(GameView.GameViewName).GetComponent<GameView>();

        // the run's start (GameLogic) picked the role's skill for the level
        Assert.True(SkillManager.HasSkill());
        PortMgr.portGame.VersusStartEnd();
        float start = Time.time;

        // cooling down 4 - 1.0 (role level 3) - 0.6 (board level 3) = 2.4 s, the fuel draining, the HUD counting down
        EngineHost.RunFor(1.2f);
        Assert.False(player.flags.energyStop);
        Assert.True(hud.skill_skillCD.gameObject.activeSelf && !hud.skill_EffectStopFuel.activeSelf);
        Assert.InRange(hud.skill_skillCD.fillAmount, 0.45f, 0.55f);
        Assert.True(EngineHost.RunUntil(() => player.flags.energyStop, 100));
        Assert.InRange(Time.time - start, 2.3f, 2.5f);

        // for its 2 s the fuel stays, the HUD shows the skill on
        float energy = player.flags.energy;
        Assert.True(hud.skill_EffectStopFuel.activeSelf && !hud.skill_skillCD.gameObject.activeSelf);
        EngineHost.RunFor(1.9f);
        Assert.Equal(energy, player.flags.energy);
        Assert.True(EngineHost.RunUntil(() => !player.flags.energyStop, 10));
        EngineHost.Step(5);
        Assert.True(player.flags.energy < energy);
        Assert.True(hud.skill_skillCD.gameObject.activeSelf && !hud.skill_EffectStopFuel.activeSelf);
    }
}
