/*
 * These tests drive a level's rules through the game's singletons: goals and stars, the time and
 * energy limits, the buy-more prompt, chain scoring and the drops. The constructor saves each
 * static instance and stored value it will touch, registers prefabs under the resource paths the
 * loaders ask for, and creates LevelMgr, PortGame and LevelPropsDate. Each test changes saved data
 * only through Keep, SetCount or SetStar, which record the old value first, and then usually calls
 * StartLevel and advances time with EngineHost. Dispose unpauses, destroys the skier, the road and
 * every object from Add, then writes back everything that was saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Widgets;

// The level's rules. Kept from the menu: the LevelMgr, a PortGame, LevelPropsDate and the road of the level the menu
// chose (SetCurrLevel loads its prefab). The game scene: the versus state, the UI root (UIManager, BackBomUIInterface;
// the offer screens' own side is EndOfRunOfferTests'), the skier CharHelper builds from its prefabs, ghosts, camera.
// The skier's run on the track is RunTests': here it stands still and the tests set its flags as a run leaves them.
public class LevelRulesTests : System.IDisposable
{
    /// <summary>
    /// Every GameObject made through Add, plus the offer root from RunTests; Dispose destroys each
    /// of them.
    /// </summary>
    readonly List<GameObject> scene = new List<GameObject>();
    /// <summary>
    /// Item counts as they were before a test first changed them, keyed by item id; Dispose writes
    /// each one back.
    /// </summary>
    readonly Dictionary<int, int> counts = new Dictionary<int, int>();
    /// <summary>
    /// Level stars as they were before a test first changed them, keyed by level id.
    /// </summary>
    readonly Dictionary<int, int> stars = new Dictionary<int, int>();
    /// <summary>
    /// The statics below are captured before the constructor adds its own components, which may
    /// replace them; Dispose puts each one back.
    /// </summary>
    readonly IPortGame oldPortGame;
    readonly LevelMgr oldLevelMgr;
    readonly VersusMgr oldVersusMgr;
    readonly LevelPropsDate oldPropsDate;
    readonly UIManager oldUIManager;
    readonly BackBomUIInterface oldBackBom;
    readonly int oldLevel, oldVipCoins;
    readonly LevelMgr levelMgr;
    /// <summary>
    /// Set by StartLevel to the avatar CharHelper built; null in a test that never starts a level.
    /// </summary>
    PlayerAvatar player;

    public LevelRulesTests()
    {
        StartedGame.Ensure();
        // These reads come before the Add calls further down, so they hold the instances from
        // before this test.
        oldPortGame = PortMgr.portGame;
        oldLevelMgr = LevelMgr.instance;
        oldVersusMgr = VersusMgr.instance;
        oldPropsDate = LevelPropsDate.instance;
        oldUIManager = UIManager.instance;
        oldBackBom = BackBomUIInterface.instance;
        oldLevel = GameDataManager.getVali(G_DataType.currLvId);
        oldVipCoins = GameDataManager.getVali(G_DataType.vipCoins);
        // Both road prefabs are registered under the LevelRoad/ path, so whichever one a level
        // names can be loaded when SetCurrLevel runs.
        foreach (string road in new[] { "LevelRoad1", "LevelRoad2" }) EngineHost.AddResource("LevelRoad/" + road, LevelRoadPrefab(road));
        // The body and snowboard prefabs are registered under the names of the role and board
        // currently equipped, so the skier that BuildGameScene has built finds its parts.
        string role = DataCenter.GetDataRole(GameDataManager.getVali(G_DataType.EQUIP_ROLE, false)).prefab;
        string board = DataCenter.GetDataSnowboard(GameDataManager.getVali(G_DataType.EQUIP_BOARD, false)).prefab;
        EngineHost.AddResource("Character/Body/" + role, BodyPrefab(role));
        EngineHost.AddResource("Character/Snowboard/" + board, SnowboardPrefab(board));
        // PortGame and LevelPropsDate are created here and not in BuildGameScene, because the
        // drops test calls LevelPropsDate_GetLevelProps without ever building a game scene.
        levelMgr = Add("LevelMgr").AddComponent<LevelMgr>();
        Add("PortGame").AddComponent<PortGame>();
        Add("LevelPropsDate").AddComponent<LevelPropsDate>();
    }

    public void Dispose()
    {
        // A test that stops while the prompt is up leaves Time.timeScale at 0, so unpausing comes
        // first.
        PauseManager.Instance.SetPause(false);
        // The skier and the road are not made through Add, so they are destroyed here; clearing
        // the static field leaves the next test no reference to the destroyed road.
        if (CharHelper.IsInitialized()) Object.DestroyImmediate(CharHelper.GetAvatar().gameObject);
        if (LevelRoad.instance) Object.DestroyImmediate(LevelRoad.instance.gameObject);
        LevelRoad.instance = null;
        foreach (GameObject go in scene) Object.DestroyImmediate(go);
        PortMgr.portGame = oldPortGame;
        LevelMgr.instance = oldLevelMgr;
        VersusMgr.instance = oldVersusMgr;
        LevelPropsDate.instance = oldPropsDate;
        UIManager.instance = oldUIManager;
        BackBomUIInterface.instance = oldBackBom;
        GameDataManager.setVal(G_DataType.currLvId, oldLevel);
        GameDataManager.setVal(G_DataType.vipCoins, oldVipCoins);
        // Only ids recorded by Keep, SetCount or SetStar are written back, which is why the drops
        // test calls Keep on the items its drops add to.
        foreach (KeyValuePair<int, int> count in counts) DataItemCenter.SetItemCount(count.Key, count.Value);
        foreach (KeyValuePair<int, int> star in stars) DataItemCenter.SetLevelStar(star.Key, star.Value);
    }

    GameObject Add(string name)
    {
        GameObject go = new GameObject(name);
        scene.Add(go);
        return go;
    }

    void Keep(int id)
    {
        // Only the first call for an id records a value, so after several SetCount calls Dispose
        // still restores the count from before the test.
        if (!counts.ContainsKey(id)) counts[id] = DataItemCenter.GetItemCount(id);
    }

    void SetCount(int id, int count)
    {
        Keep(id);
        DataItemCenter.SetItemCount(id, count);
    }

    void SetStar(int levelId, int star)
    {
        // Works like Keep: the star value from before the test is recorded once, then overwritten.
        if (!stars.ContainsKey(levelId)) stars[levelId] = DataItemCenter.GetLevelStar(levelId);
        DataItemCenter.SetLevelStar(levelId, star);
    }

    static GameObject LevelRoadPrefab(string name)
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        LevelRoad road = prefab.AddComponent<LevelRoad>();
        // The prefab carries only LevelRoad data: a road 1000 long, one default avatar attribute
        // record and an empty ghost build list.
        road.roadFlags = new LevelRoadFlags { roadLength = 1000 };
        road.roadAvatarAttributeData = new[] { new RoadAvatarAttributeVO() };
        road.ghostBuildData = new RoadGhostBuildVO[0];
        return prefab;
    }

    static GameObject BodyPrefab(string name)
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        prefab.AddComponent<Animator>();
        AvatarBody body = prefab.AddComponent<AvatarBody>();
        // Each bind point is a named child Transform that Child creates on the prefab.
        body.bodySkeleton = Child<Transform>(prefab, "Bip01");
        body.shadowBindPoint = Child<Transform>(prefab, "shadow");
        body.shadowFromPoint = Child<Transform>(prefab, "shadowFrom");
        body.snowboardBindPoint = Child<Transform>(prefab, "snowboard");
        body.weaponLeftParent = Child<Transform>(prefab, "weaponL");
        body.weaponRightParent = Child<Transform>(prefab, "weaponR");
        return prefab;
    }

    static GameObject SnowboardPrefab(string name)
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        // The snowboard's mesh field points at the GameObject of a child MeshRenderer.
        prefab.AddComponent<AvatarSnowboard>().mesh = Child<MeshRenderer>(prefab, "mesh").gameObject;
        return prefab;
    }

    static GameObject PlayerBasePrefab()
    {
        // This is the base skier that CharBuilder receives through CharBuildRes.playerBasePrefab.
        GameObject prefab = EngineHost.NewPrefab("PlayerBase");
        prefab.AddComponent<CharacterController>();
        prefab.AddComponent<PlayerAvatar>();
        prefab.AddComponent<AvatarFlags>();
        prefab.AddComponent<AvatarAttributes>();
        prefab.AddComponent<AvatarPhysics>();
        prefab.AddComponent<PlayerAvatarInput>();
        prefab.AddComponent<PlayerAvatarAnimationBase>();
        prefab.AddComponent<PlayerStateMachine>();
        prefab.AddComponent<PlayerCollisionBroadcaster>();
        prefab.AddComponent<PlayerAvatarMagnet>();
        return prefab;
    }

    static void ParticleSystems(GameObject go)
    {
        // While the object is inactive, the Awake and OnEnable of the added manager are held back,
        // so they run only after every field below is filled in, once SetActive(true) is called.
        go.SetActive(false);
        ParticleSystemManager fx = go.AddComponent<ParticleSystemManager>();
        fx.itemDestroyedByAvatarParticleSystem = Child<ParticleSystem>(go, "itemDestroyed");
        fx.snowSplashParticleSystem = Child<ParticleSystem>(go, "snowSplash");
        fx.mediumSnowSplashParticleSystem = Child<ParticleSystem>(go, "mediumSnowSplash");
        fx.bigSnowSplashParticleSystem = Child<ParticleSystem>(go, "bigSnowSplash");
        fx.smallSnowPuffParticleSystem = Child<ParticleSystem>(go, "smallSnowPuff");
        fx.hitWallParticleSystem = Child<ParticleSystem>(go, "hitWall");
        fx.grindingParticles = Child<ParticleSystem>(go, "grinding");
        fx.railParticles = Child<ParticleSystem>(go, "rail");
        fx.coinEffect = Child<ParticleSystem>(go, "coin");
        fx.hitEffect = Child<ParticleSystem>(go, "hit");
        fx.trapGorePartContainer = Child<Transform>(go, "gore").gameObject;
        go.SetActive(true);
    }

    // The game scene, once the menu has chosen the level (its road is up)
    void BuildGameScene()
    {
        Add("VersusMgr").AddComponent<VersusMgr>();
        // The offer UI root is built by RunTests and added to scene, so Dispose destroys it with
        // the rest.
        scene.Add(RunTests.OfferRoot());
        ParticleSystems(Add("ParticleSystemManager"));
        Add("GhostManager").AddComponent<GhostManager>();
        Add("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraFollowPlayer>();
        GameObject builder = Add("CharBuilder");
        // CharBuildRes gets its prefabs before CharBuilder is added, so they are in place if
        // CharBuilder reads them as it is added.
        CharBuildRes res = builder.AddComponent<CharBuildRes>();
        res.playerBasePrefab = PlayerBasePrefab();
        // The shadow prefab has an empty Mesh and a renderer, which is all it carries.
        res.shadowPrefab = EngineHost.NewPrefab("Shadow");
        res.shadowPrefab.AddComponent<MeshFilter>().mesh = new Mesh();
        res.shadowPrefab.AddComponent<MeshRenderer>();
        builder.AddComponent<CharBuilder>();
        Add("CharHelper").AddComponent<CharHelper>();
        // GameLogic's own start (new track, skier to the start line) is the run's: here it is held and only ends.
        Add("GameLogic").AddComponent<GameLogic>().enabled = false;
    }

    // The menu chooses the level, the game starts it (the skier's flags as a new game's) and the countdown ends.
    void StartLevel(int levelId)
    {
        // This must come before BuildGameScene: it loads the level's road, which the scene is
        // built on.
        PortMgr.portGame.SetCurrLevel(LevelGameType.level, levelId);
        BuildGameScene();
        player = CharHelper.GetAvatar();
        // A deactivated skier runs none of its own updates, so only the flags the tests set change
        // it.
        player.gameObject.SetActive(false);
        player.flags.Reset(true, true);
        // StartGame and then VersusStartEnd: the level's clock only advances once the countdown
        // has been ended.
        levelMgr.StartGame();
        PortMgr.portGame.VersusStartEnd();
    }

    // A coin picked up: what ItemSkully tells the level
    void PickUpCoin()
    {
        // There are two counters: goldCount is the run's total (21 after the chain test), while
        // the combo chain drives the score and drops back to 0 when it breaks.
        LevelMgr.instance.starFlags.goldCount++;
        LevelMgr.instance.comboFlags.AddGold();
    }

    [Fact]
    public void ATimedLevelEndsAtItsLimitWithTheStarsOfItsGoalSavedAndTheNextLevelOpen()
    {
        // level 1: time limit, stars for 30, 60, 90 coins; the limit is the first goal's value
        SetStar(1, 0);
        // Item 1150 starts at 0, so the single unit the win adds shows up as 1.
        SetCount(1150, 0);
        StartLevel(1);
        // 45 coins count past the first goal of 30 but short of 60, so exactly one star is
        // reached. 45 more bring the total to 90, which gives three stars.
        for (int i = 0; i < 45; i++)
        {
            PickUpCoin();
            EngineHost.Step(5);
        }
        Assert.Equal(1, levelMgr.levelFlags.starCount);
        for (int i = 0; i < 45; i++)
        {
            PickUpCoin();
            EngineHost.Step(5);
        }
        Assert.Equal(3, levelMgr.levelFlags.starCount);
        // the chain of 90 coins scored at its 11th, 21st, 31st and 51st coin
        Assert.Equal(1000 + 2000 + 3000 + 5000, PortMgr.portGame.LevelGetScore());

        // This runs until just short of the 30-second limit; the level must still be going, and it
        // must end within 20 further steps.
        EngineHost.RunUntil(() => levelMgr.levelFlags.gameTimeCurr >= 29.9f, 2000);
        Assert.False(levelMgr.isGameEnd);
        Assert.True(EngineHost.RunUntil(() => levelMgr.isGameEnd, 20));
        // The clock stops at the limit: it reads 30 to 30.05 at the end and still does after
        // another second.
        Assert.InRange(PortMgr.portGame.GetLevelFlags().gameTimeCurr, 30f, 30.05f);
        Assert.False(PauseManager.Pause);
        Assert.Equal(VersusState.end, VersusMgr.instance.GetState());
        Assert.Equal(3, DataItemCenter.GetLevelStar(1));
        Assert.Equal(1, DataItemCenter.GetItemCount(1150));
        LevelCollectVO gold = Assert.Single(PortMgr.portGame.LevelEndScore());
        Assert.Equal(LevelStarType.Gold, gold.type);
        Assert.Equal(90, gold.curr);
        Assert.Equal(90, gold.total);

        EngineHost.RunFor(1f);
        Assert.InRange(levelMgr.levelFlags.gameTimeCurr, 30f, 30.05f);
    }

    [Fact]
    public void APickupChainScoresWhileEachComesWithinTwoSecondsAndBreaksAfter()
    {
        StartLevel(1);
        // Each coin comes 1.9 s after the one before, inside the 2 s window, so the chain reaches
        // 11 and scores its first 1000.
        for (int i = 0; i < 11; i++)
        {
            PickUpCoin();
            EngineHost.RunFor(1.9f);
        }
        Assert.Equal(11, levelMgr.comboFlags.GetGold());
        Assert.Equal(1000, PortMgr.portGame.LevelGetScore());

        // With 0.2 s more, 2.1 s have passed since the last coin, so the chain breaks to 0.
        EngineHost.RunFor(0.2f);
        Assert.Equal(0, levelMgr.comboFlags.GetGold());
        // The new chain stops at 10, one short of the 11th coin where scoring starts, so the score
        // stays at 1000.
        for (int i = 0; i < 10; i++) PickUpCoin();
        Assert.Equal(10, levelMgr.comboFlags.GetGold());
        Assert.Equal(1000, PortMgr.portGame.LevelGetScore());
        // the end screens pay the run's coins, not the chain's
        Assert.Equal(21, PortMgr.portGame.LevelGetGold());
    }

    [Fact]
    public void OutOfTimeWithFewerThanThreeStarsPausesAndAsksBuyingTimeGoesOnRefusingEndsUnasked()
    {
        SetStar(1, 0);
        SetCount(1150, 0);
        StartLevel(1);
        // No coins are picked up, so three stars are not reached; at the limit the game pauses
        // rather than ends.
        Assert.True(EngineHost.RunUntil(() => PauseManager.Pause, 2000));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(levelMgr.isGameEnd);
        float limit = levelMgr.levelFlags.gameTimeCurr;
        Assert.InRange(limit, 30f, 30.05f);
        // The clock does not move while paused.
        EngineHost.Step(10);
        Assert.Equal(limit, levelMgr.levelFlags.gameTimeCurr);

        // Buying 10 s takes them off the elapsed time: 30 becomes 20, and the 9 s that follow run
        // it to 29, still under the limit.
        PortMgr.portGame.LevelEndBuy(true, 10f);
        Assert.False(PauseManager.Pause);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(limit - 10f, levelMgr.levelFlags.gameTimeCurr, 3);
        EngineHost.RunFor(9f);
        Assert.False(PauseManager.Pause);
        Assert.False(levelMgr.isGameEnd);

        Assert.True(EngineHost.RunUntil(() => PauseManager.Pause, 100));
        // Refusing ends the level on the next step. With no coins, no star is saved and item 1150
        // stays at 0.
        PortMgr.portGame.LevelEndBuy(false, 0f);
        EngineHost.Step();
        Assert.True(levelMgr.isGameEnd);
        Assert.False(PauseManager.Pause);
        Assert.Equal(0, DataItemCenter.GetLevelStar(1));
        Assert.Equal(0, DataItemCenter.GetItemCount(1150));
    }

    [Theory]
    [InlineData(3, false)]  // energy level: the bought energy is added
    [InlineData(5, true)]   // energy-star level: buying fills the energy
    public void OutOfEnergyWithFewerThanThreeStarsPausesAndAsksBuyingGivesEnergy(int levelId, bool fills)
    {
        StartLevel(levelId);
        EngineHost.RunFor(1f);
        // Energy is emptied after one second of play; that alone triggers the pause on the next
        // step.
        player.flags.energy = 0f;
        EngineHost.Step();
        Assert.True(PauseManager.Pause);
        Assert.False(levelMgr.isGameEnd);

        PortMgr.portGame.LevelEndBuy(true, 30f);
        // Level 3 adds the bought 30 to an empty bar, giving 30. Level 5 sets the bar to
        // energyMax.
        Assert.Equal(fills ? player.attributes.energyMax : 30f, player.flags.energy);
        Assert.False(PauseManager.Pause);
        EngineHost.RunFor(1f);
        Assert.False(levelMgr.isGameEnd);
    }

    [Fact]
    public void ARaceNeverRunsOutAndEndsAtTheRoadsEndWithTheStarsOfItsRank()
    {
        // level 2: race, one round, stars for ranks 3, 2, 1
        SetStar(2, 0);
        SetCount(1150, 1);
        StartLevel(2);
        // 60 s is twice level 1's time limit, and energy is then emptied as well, yet the race
        // neither pauses nor ends.
        EngineHost.RunFor(60f);
        player.flags.energy = 0f;
        EngineHost.Step();
        Assert.False(PauseManager.Pause);
        Assert.False(levelMgr.isGameEnd);

        ItemRoadEnd roadEnd = Add("RoadEnd").AddComponent<ItemRoadEnd>();
        // Hitting ItemRoadEnd ends the race; alone on the road, the skier is ranked first, which
        // gives three stars and takes item 1150 from 1 to 2.
        player.ItemHit(roadEnd, null);
        EngineHost.Step();
        Assert.True(levelMgr.isGameEnd);
        Assert.Equal(1, player.flags.rankingCurr);
        Assert.Equal(3, DataItemCenter.GetLevelStar(2));
        Assert.Equal(2, DataItemCenter.GetItemCount(1150));
    }

    [Fact]
    public void DropsAreTheLevelsByStarsWithTheNextVipTiersGiftAndASecondAskKeepsThem()
    {
        // level 1's drops: coins (always) and a fragment (30%); the VIP gifts of each tier
        SetCount(803, 0);
        // The drops and gifts add to items 1, 2 and 1000, so their counts are recorded for
        // Dispose.
        Keep(1);
        Keep(2);
        Keep(1000);

        // before playing: every drop at three stars' counts, and the gold VIP's gift shown
        List<PropsDateVO> front = PortMgr.portGame.LevelPropsDate_GetLevelProps(1, true);
        // The drops come first, then the VIP entries for the same items, marked by vip being true.
        Assert.Equal(new[] { 2, 1000, 2, 1000 }, front.ConvertAll(p => p.id));
        Assert.InRange(front[0].curCount, 150, 200);
        Assert.InRange(front[1].curCount, 3, 4);
        Assert.Equal(new[] { false, false, true, true }, front.ConvertAll(p => p.vip));
        Assert.Equal(60, front[2].curCount);
        // A preview before playing pays nothing out.
        Assert.Equal(counts[2], DataItemCenter.GetItemCount(2));

        // won with one star as a gold VIP: the one-star counts, the gold VIP's gift given, the next tier's shown
        SetStar(1, 1);
        SetCount(803, 1);
        List<PropsDateVO> won = PortMgr.portGame.LevelPropsDate_GetLevelProps(1, false);
        List<PropsDateVO> normal = won.FindAll(p => !p.vip);
        Assert.Equal(2, normal[0].id);
        Assert.InRange(normal[0].curCount, 50, 100);
        Assert.All(normal.FindAll(p => p.id == 1000), p => Assert.InRange(p.curCount, 1, 2));
        Assert.Equal(new[] { 2, 1 }, won.FindAll(p => p.vip).ConvertAll(p => p.id));
        // Item 2 grows by exactly 60, the count of the preview's VIP entry, and not by its normal
        // drop; item 1000 grows by exactly 1.
        Assert.Equal(counts[2] + 60, DataItemCenter.GetItemCount(2));
        Assert.Equal(counts[1000] + 1, DataItemCenter.GetItemCount(1000));

        // VIP bought up to platinum, asked again: the same drops, the platinum gift given, the diamond tier's shown
        int[] normalCounts = normal.ConvertAll(p => p.curCount).ToArray();
        SetCount(803, 2);
        // Asked with the third argument true, the normal drops repeat unchanged, while the VIP
        // entries now hold 100 of item 2 and 2 of item 1.
        List<PropsDateVO> again = PortMgr.portGame.LevelPropsDate_GetLevelProps(1, false, true);
        Assert.Equal(normalCounts, again.FindAll(p => !p.vip).ConvertAll(p => p.curCount).ToArray());
        List<PropsDateVO> vip = again.FindAll(p => p.vip);
        Assert.Equal(new[] { 100, 2 }, vip.ConvertAll(p => p.curCount));
        // Item 2 grows by another 80 and item 1 by 1 over its saved count.
        Assert.Equal(counts[2] + 60 + 80, DataItemCenter.GetItemCount(2));
        Assert.Equal(counts[1] + 1, DataItemCenter.GetItemCount(1));
    }
}
