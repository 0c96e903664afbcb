using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Widgets;

// A run (RunTests' level, road and prefabs) with the game scene's camera movies, screens, sounds and weathers as the
// scene and the level road's prefabs hold them.
public class CameraSoundWeatherTests : IDisposable
{
    const int LevelsPassed = 1150;
    readonly RunTests run;
    readonly GameObject levelRoad;
    readonly int[] oldWeatherOdds;
    readonly IPortGame oldPortGame;
    readonly IPortSound oldPortSound;
    readonly IPortUI oldPortUI;
    readonly float oldFx, oldMusic;
    readonly Dictionary<string, Object> oldResources = new Dictionary<string, Object>();
    static readonly string[] Clips = { "熊_普通_1", "碎裂", "结束_失败", "结束_胜利", "关卡_时间_警告" };

    public CameraSoundWeatherTests()
    {
        StartedGame.Ensure();
        oldPortGame = PortMgr.portGame;
        oldPortSound = PortMgr.portSound;
        oldPortUI = PortMgr.portUI;
        oldFx = SoundManager.Instance.FxVolume;
        oldMusic = SoundManager.Instance.MusicVolume;
        // the resources RunTests and this test provide (the road and the board prefabs are changed below)
        oldResources["LevelRoad/LevelRoad1"] = Resources.Load<GameObject>("LevelRoad/LevelRoad1");
        oldResources[BoardPath] = Resources.Load<GameObject>(BoardPath);
        foreach (string clip in Clips)
        {
            oldResources[clip] = Resources.Load<AudioClip>(clip);
            EngineHost.AddResource(clip, EngineHost.NewAudioClip(clip, 2f));
        }
        run = new RunTests();
        DifficultyVOConstant d = DifficultyVOConstant.GetInstance();
        oldWeatherOdds = new[] { d.weatherLightning, d.weatherMeteorShower, d.weatherBlizzard, d.minWeatherLevel, d.maxWeatherLevel, d.minWeatherTime, d.maxWeatherTime };
        levelRoad = Resources.Load<GameObject>("LevelRoad/LevelRoad1");
        RoadCameraAttribute att = levelRoad.GetComponent<LevelRoad>().roadCameraAtt;
        att.startRail = StartMoviePrefab();
        att.endRail = EndMoviePrefab();
        LevelRoad road = levelRoad.GetComponent<LevelRoad>();
        road.itemData = new List<GameObject>(road.itemData) { RunTests.Item<ItemBreakable>("snowman") }.ToArray();
        EngineHost.SceneLoaded += BuildScene;
    }

    static string BoardPath { get { return "Character/Snowboard/" + DataCenter.GetDataSnowboard(960).prefab; } }

    public void Dispose()
    {
        EngineHost.SceneLoaded -= BuildScene;
        run.Dispose();
        DifficultyVOConstant d = DifficultyVOConstant.GetInstance();
        d.weatherLightning = oldWeatherOdds[0];
        d.weatherMeteorShower = oldWeatherOdds[1];
        d.weatherBlizzard = oldWeatherOdds[2];
        d.minWeatherLevel = oldWeatherOdds[3];
        d.maxWeatherLevel = oldWeatherOdds[4];
        d.minWeatherTime = oldWeatherOdds[5];
        d.maxWeatherTime = oldWeatherOdds[6];
        SoundManager.Instance.FxVolume = oldFx;
        SoundManager.Instance.MusicVolume = oldMusic;
        PortMgr.portGame = oldPortGame;
        PortMgr.portSound = oldPortSound;
        PortMgr.portUI = oldPortUI;
        foreach (KeyValuePair<string, Object> resource in oldResources) EngineHost.AddResource(resource.Key, resource.Value);
    }

    static Transform Point(GameObject parent, string name, Vector3 localPosition)
    {
        Transform t = Obj(parent, name).transform;
        t.localPosition = localPosition;
        return t;
    }

    // the start movie: the camera's rail round the skier, the black fades, the names of the racers and their voices
    static GameObject StartMoviePrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("startRail");
        CameraVersusStartMovie movie = prefab.AddComponent<CameraVersusStartMovie>();
        movie.roadList = new[]
        {
            new CameraVersusMovieRoadVO { target = Point(prefab, "p0", new Vector3(0f, 2f, 10f)), time = 0f },
            new CameraVersusMovieRoadVO { target = Point(prefab, "p1", new Vector3(10f, 4f, 0f)), time = 2f },
            new CameraVersusMovieRoadVO { target = Point(prefab, "p2", new Vector3(0f, 3f, -7f)), time = 4f },
        };
        movie.blackMovieList = new[]
        {
            new CameraVersusMovieBlackVO { time = 0.5f, durtion = 0.3f, front = true },
            new CameraVersusMovieBlackVO { time = 3.5f, durtion = 0.3f, front = false },
        };
        movie.introOpen = true;
        movie.introList = new[]
        {
            new CameraVersusMovieIntroVO { time = 0.2f, show = true, ind = 1, ghostInd = -1 },
            new CameraVersusMovieIntroVO { time = 3f, show = false },
        };
        movie.soundList = new[] { new CameraVersusMovieSoundVO { time = 0.2f, ghostInd = -1 } };
        movie.countdownTime = 1f;
        movie.avatarVersusMovieTime = 4f;
        return prefab;
    }

    // the end movie: a spline of three nodes, the camera's zoom and the slow motion over it
    static GameObject EndMoviePrefab()
    {
        GameObject prefab = EngineHost.NewPrefab("endRail");
        SplineController spline = prefab.AddComponent<SplineController>();
        spline.Duration = 4f;
        spline.mTransforms = new[] { Point(prefab, "n0", new Vector3(0f, 3f, -7f)), Point(prefab, "n1", new Vector3(6f, 2f, 0f)), Point(prefab, "n2", new Vector3(0f, 2f, 6f)) };
        CameraVersusEndMovie movie = prefab.AddComponent<CameraVersusEndMovie>();
        movie.camVerMovieVO = new[] { new CameraVersusMovieVO { time = 0f, cameraField = 50f }, new CameraVersusMovieVO { time = 2f, cameraField = 40f } };
        movie.camTimeScaleList = new[] { new CameraVersusMovieScaleVO { time = 0f, scale = 1f }, new CameraVersusMovieScaleVO { time = 1f, scale = 0.5f }, new CameraVersusMovieScaleVO { time = 2f, scale = 1f } };
        movie.effectArr = new[] { Obj(prefab, "fireworks", false) };
        return prefab;
    }

    static GameObject Screen(string name)
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        prefab.AddComponent<UIPanel>();
        return prefab;
    }

    static GameObject CameraVersusStartViewPrefab()
    {
        GameObject prefab = Screen("CameraVersusStartView");
        CameraVersusStartView view = prefab.AddComponent<CameraVersusStartView>();
        view.avatarBar = Obj(prefab, "bar");
        view.avatarPanelList = new GameObject[3];
        view.avatarNameList = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            view.avatarPanelList[i] = Obj(view.avatarBar, "panel" + i);
            view.avatarNameList[i] = Child<UILabel>(view.avatarPanelList[i], "name");
        }
        return prefab;
    }

    static GameObject VersusStartViewPrefab()
    {
        GameObject prefab = Screen("VersusStartView");
        VersusStartView view = prefab.AddComponent<VersusStartView>();
        view.timeObj = Obj(prefab, "time", false);
        view.timeSpr = Child<UISprite>(view.timeObj, "num");
        view.timeTweenAlpha = view.timeSpr.gameObject.AddComponent<TweenAlpha>();
        view.timeTweenScale = view.timeSpr.gameObject.AddComponent<TweenScale>();
        view.blackObj = Obj(prefab, "black", false);
        view.blackObj.AddComponent<UISprite>().alpha = 0f;
        TweenAlpha black = view.blackObj.AddComponent<TweenAlpha>();
        black.from = 0f;
        black.enabled = false;
        view.m_conditionsList = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            GameObject condition = Obj(prefab, "condition" + i, false);
            Num(condition, "num");
            view.m_conditionsList.Add(condition);
        }
        view.m_fruit = Child<UISprite>(view.m_conditionsList[3], "fruit");
        return prefab;
    }

    // the weathers' side of the game scene: the lighting, the bolt and meteor pools, the weather manager with its
    // storm and shower (their vortex in the sky), the weather particles under the main camera
    static GameObject Vortex(GameObject parent)
    {
        MeshRenderer mesh = Child<MeshRenderer>(parent, "mesh");
        mesh.sharedMaterial = new Material();
        return mesh.gameObject;
    }

    static void BuildWeathers(GameObject camera)
    {
        new GameObject("GameModeManager").AddComponent<GameModeManager>();
        LightingManager lighting = new GameObject("LightingManager").AddComponent<LightingManager>();
        lighting.sceneMaterials = new[] { new Material() };

        GameObject pools = new GameObject("WeatherPools");
        pools.SetActive(false);
        GameObject bolt = EngineHost.NewPrefab("Lightning");
        bolt.AddComponent<Lightning>();
        pools.AddComponent<LightningPool>().lightningPrefab = bolt;
        MeteorPool meteors = pools.AddComponent<MeteorPool>();
        meteors.meteorPrefabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            meteors.meteorPrefabs[i] = EngineHost.NewPrefab("Meteor" + i);
            Meteor meteor = meteors.meteorPrefabs[i].AddComponent<Meteor>();
            meteor.model = Obj(meteors.meteorPrefabs[i], "model");
            meteor.explosionParticleSystem = Child<ParticleSystem>(meteors.meteorPrefabs[i], "explosion");
            meteor.meteorItemId = meteor.explodingMeteorItemId = "crater";
        }
        pools.SetActive(true);

        GameObject manager = new GameObject("WeatherManager");
        manager.SetActive(false);
        WeatherLightning storm = Obj(manager, "Lightning").AddComponent<WeatherLightning>();
        storm.weatherType = WeatherType.Lightning;
        storm.meteorStormVortex = Obj(storm.gameObject, "vortex");
        storm.vortexMesh = Vortex(storm.meteorStormVortex);
        storm.parametersPerLevel = new LightningParametersPerLevel[5];
        for (int i = 0; i < 5; i++) storm.parametersPerLevel[i] = new LightningParametersPerLevel();
        WeatherMeteorShower shower = Obj(manager, "MeteorShower").AddComponent<WeatherMeteorShower>();
        shower.weatherType = WeatherType.Meteor;
        shower.meteorStormVortex = Obj(shower.gameObject, "vortex");
        shower.vortexMesh = Vortex(shower.meteorStormVortex);
        shower.parametersPerLevel = new MeteorShowerParametersPerLevel[5];
        for (int i = 0; i < 5; i++) shower.parametersPerLevel[i] = new MeteorShowerParametersPerLevel { createMeteorItem = true };
        manager.AddComponent<WeatherManager>().weathers = new Weather[] { storm, shower };
        manager.SetActive(true);

        camera.SetActive(false);
        CameraWeatherEffects effects = camera.AddComponent<CameraWeatherEffects>();
        effects.snowfall = Child<SnowfallBehaviour>(camera, "Snowfall");
        effects.snowfall.snowfall = Child<ParticleSystem>(effects.snowfall.gameObject, "snow");
        effects.snowfall.ashes = Child<ParticleSystem>(effects.snowfall.gameObject, "ashes");
        effects.snowfall.rainfall = Child<ParticleSystem>(effects.snowfall.gameObject, "rain");
        effects.blizzard = Child<BlizzardParticles>(camera, "Blizzard");
        camera.SetActive(true);
    }

    bool withWeathers, withSpeedLines;

    // the skier's effects as the board's prefab holds them: the snow trail, the boost particles of each kind of
    // speed-up, the board's shadow
    static void AddBoardEffects(GameObject board)
    {
        AvatarSnowParticles trail = Child<AvatarSnowParticles>(board, "SnowParticles");
        trail.trailParticlesList = new[] { Child<ParticleSystem>(trail.gameObject, "snow").gameObject };
        SprintParticles sprint = Child<SprintParticles>(board, "SprintParticles");
        sprint.activeList = new[]
        {
            new SprintParticlesActiveVO { obj = Obj(sprint.gameObject, "startBoost", false), typeList = new[] { SpeedUpType.VERSUS_START } },
            new SprintParticlesActiveVO { obj = Obj(sprint.gameObject, "itemBoost", false), typeList = new[] { SpeedUpType.SPEED_ITEM_START, SpeedUpType.SPEED_SKILL_START } },
        };
        SnowboradShadow shadow = Child<SnowboradShadow>(board, "ShadowParticles");
        shadow.shadowObj = Child<MeshRenderer>(shadow.gameObject, "mesh");
    }

    // the speed lines in front of the camera
    static void BuildSpeedLines(GameObject camera)
    {
        GameObject lines = Obj(camera, "SpeedLines", false);
        lines.AddComponent<SpeedupEffect>().effect = Child<ParticleSystem>(lines, "lines");
        lines.SetActive(true);
    }

    // what the game scene holds beside RunTests' objects: the UI root's screens, the main camera's tag
    void BuildScene(string scene)
    {
        if (scene != Loader.gameScene) return;
        GameObject root = new GameObject("UI Root");
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        manager.viewList = new[] { CameraVersusStartViewPrefab(), VersusStartViewPrefab(), Screen("EndVictoryView"), Screen("EndFailView"), Screen("GetPhoneMoneyEndView") };
        root.SetActive(true);
        GameObject sounds = new GameObject("Sounds");
        sounds.AddComponent<SoundListInGame>();
        sounds.AddComponent<InGameMusicMgr>();
        CameraFollowPlayer.Instance.gameObject.tag = "MainCamera";
        if (withWeathers) BuildWeathers(CameraFollowPlayer.Instance.gameObject);
        if (withSpeedLines) BuildSpeedLines(CameraFollowPlayer.Instance.gameObject);
    }

    // where the camera follows the skier: the road's default follow place behind it (the road runs along +z)
    static Vector3 FollowPlace(PlayerAvatar player) { return player.trans.position + new CameraFollowPlayerSpeedVO().followDelta; }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
    }

    // an item of the level's road put 20 m ahead of the skier, on the chunk there, as the road's data places items
    static BaseItem DropAhead(PlayerAvatar player, string itemId)
    {
        Vector3 ahead = player.trans.position + player.trans.forward * 20f;
        TrackPath path = TrackManager.Instance.CurrentPath;
        BaseItem item = ItemFactory.Instance.CreateItem(itemId, ahead, Quaternion.identity, Vector3.one);
        path.GetChunkBehavior(path.GetChunkBelowInfo(ahead, Vector3.down, Vector3.forward, 1f).chunk).AddItem(item);
        return item;
    }

    [Fact]
    public void TheStartMovieFliesTheCameraAlongItsRailIntroducesTheSkierFadesCountsDownAndHandsTheCameraBack()
    {
        PlayerAvatar player = RunTests.StartRun(2);
        CameraVersusStartMovie movie = CameraVersusStartMovie.instance;
        Transform cam = CameraFollowPlayer.Instance.transform;
        Vector3 p0 = movie.roadList[0].target.position, p1 = movie.roadList[1].target.position, p2 = movie.roadList[2].target.position;

        // 0.2 s: the skier's name on the intro bar's second panel, and the skier's voice
        CameraVersusStartView intro = UIManager.FindOpenView("CameraVersusStartView").GetComponent<CameraVersusStartView>();
        Assert.True(EngineHost.RunUntil(() => intro.avatarBar.activeSelf, 20));
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(intro.avatarPanelList, p => p.activeSelf));
        Assert.Equal(DataCenter.GetDataRole(100).name, intro.avatarNameList[1].text);
        Assert.True(SoundManager.Instance.IsPlayingFx(SndIdInGame.laoshu_zoujinlai));

        // 0.5 s: the screen goes black; 1 s: half way between the rail's first two points
        Assert.True(EngineHost.RunUntil(() => VersusStartView.instance != null, 20));
        Assert.True(VersusStartView.instance.blackObj.activeSelf);
        EngineHost.RunFor(0.5f);
        Near(Vector3.Lerp(p0, p1, 0.5f), cam.position, 0.2f);
        Assert.Equal(1f, VersusStartView.instance.blackObj.GetComponent<UISprite>().alpha, 3);

        // 4 s: the rail's end; the screen is back, the skier's start animation plays, the count down (after the
        // level's goal from 1 s on) shows 3; the movie and its screen are gone and the camera follows the skier
        Assert.True(EngineHost.RunUntil(() => movie == null, 160));
        Near(p2, cam.position);
        Assert.Equal(0f, VersusStartView.instance.blackObj.GetComponent<UISprite>().alpha, 3);
        Assert.False(intro.avatarBar.activeSelf);
        Assert.True(player.avatarAnimation.avatarAnimator.GetCurrentAnimatorStateInfo(0).IsName(AvatarAnimation.ANIM_VERSUS_START));
        Assert.Equal("n_3", VersusStartView.instance.timeSpr.spriteName);
        Assert.Null(UIManager.FindOpenView("CameraVersusStartView"));
        EngineHost.Step();
        Near(FollowPlace(player), cam.position);
    }

    [Fact]
    public void SkippingTheStartMovieEndsItsIntroAndVoiceStartsTheCountdownAndHandsTheCameraBack()
    {
        PlayerAvatar player = RunTests.StartRun(2);
        CameraVersusStartMovie movie = CameraVersusStartMovie.instance;
        Transform cam = CameraFollowPlayer.Instance.transform;
        CameraVersusStartView intro = UIManager.FindOpenView("CameraVersusStartView").GetComponent<CameraVersusStartView>();
        Assert.True(EngineHost.RunUntil(() => intro.avatarBar.activeSelf, 20));

        // the intro screen's skip button ends the movie, closes the screen and hands the camera back at once
        intro.OnClickSkip();
        EngineHost.Step();
        Assert.Null(UIManager.FindOpenView("CameraVersusStartView"));
        Assert.True(movie == null);
        Assert.Null(CameraVersusStartMovie.instance);
        Near(FollowPlace(player), cam.position);
        Assert.False(intro.avatarBar.activeSelf);
        Assert.False(SoundManager.Instance.IsPlayingFx(SndIdInGame.laoshu_zoujinlai));
        Assert.True(player.avatarAnimation.avatarAnimator.GetCurrentAnimatorStateInfo(0).IsName(AvatarAnimation.ANIM_VERSUS_START));
        Assert.False(VersusStartView.instance.blackObj.activeSelf);
        EngineHost.RunFor(3.1f);
        Assert.Equal("n_3", VersusStartView.instance.timeSpr.spriteName);
    }

    [Fact]
    public void TheCameraFollowsTheSkiersStateShakesWhenItSmashesAnItemAndTheEndMovieOpensTheEndScreen()
    {
        // the road's camera places: behind the skier (the default), further back in the start boost, beside it
        // once the race is over
        RoadCameraFollowPlayerVO road = levelRoad.GetComponent<LevelRoad>().roadCameraData[0];
        road.sprintingVersusStartFollow = new CameraFollowPlayerSpeedVO(new Vector3(0f, 5f, -12f), 0.3f, new Vector3(20f, 0f, 0f), 0.3f);
        road.versusEndFollow = new CameraFollowPlayerSpeedVO(new Vector3(2f, 2f, -4f), 0.3f, new Vector3(5f, 0f, 0f), 0.3f);
        levelRoad.GetComponent<LevelRoad>().roadCameraAtt.startRail = EngineHost.NewPrefab("noStartMovie");
        PlayerAvatar player = RunTests.StartRun(2);
        CameraFollowPlayer follow = CameraFollowPlayer.Instance;
        Transform cam = follow.transform;
        Func<Vector3, bool> at = delta => Vector3.Distance(cam.position, player.trans.position + delta) < 0.05f;
        Near(FollowPlace(player), cam.position);
        PortMgr.portGame.VersusStartEnd();
        Assert.True(EngineHost.RunUntil(() => at(road.sprintingVersusStartFollow.followDelta), 150));
        Assert.Equal(ActionCode.Sprinting, player.avatarStateMachine.GetCurrentState());
        Assert.True(EngineHost.RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 500));
        Assert.True(EngineHost.RunUntil(() => at(road.defaultFollow.followDelta), 100));

        // a snowman on the road ahead: the skier smashes it and the camera shakes round its place, fading in 0.5 s
        BaseItem snowman = DropAhead(player, "snowman");
        Assert.True(EngineHost.RunUntil(() => snowman.inPool, 100));
        float tilt = 0f, offset = 0f;
        for (int i = 0; i < 25; i++)
        {
            EngineHost.Step();
            tilt = Mathf.Max(tilt, Quaternion.Angle(cam.rotation, follow.previousRotationNoTilting));
            offset = Mathf.Max(offset, Vector3.Distance(cam.position, FollowPlace(player)));
        }
        Assert.InRange(tilt, 0.1f, 1.4f);
        Assert.InRange(offset, 0.05f, 0.35f);
        Assert.InRange(Quaternion.Angle(cam.rotation, follow.previousRotationNoTilting), 0f, 0.01f);
        Near(FollowPlace(player), cam.position);

        // the road's end: the camera goes beside the gliding skier; once it has stopped, the end movie flies the
        // camera from the spline's first node, zooming in and slowing the game down on the way
        Assert.True(EngineHost.RunUntil(() => VersusMgr.instance.GetState() == VersusState.end, 1000));
        Assert.True(EngineHost.RunUntil(() => Vector3.Distance(cam.position, player.trans.position + road.versusEndFollow.followDelta) < 0.25f, 200));
        Assert.Null(Object.FindObjectOfType<CameraVersusEndMovie>());
        Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<CameraVersusEndMovie>() != null, 500));
        CameraVersusEndMovie movie = Object.FindObjectOfType<CameraVersusEndMovie>();
        Transform[] nodes = movie.GetComponent<SplineController>().mTransforms;
        Vector3 last = nodes[2].position;
        Near(nodes[0].position, cam.position);
        Assert.Equal(50f, follow.GetCamera().fieldOfView);
        Assert.True(EngineHost.RunUntil(() => Time.timeScale < 0.51f, 100));
        Assert.InRange(follow.GetCamera().fieldOfView, 44f, 46f);

        // 3 s: the race is won (alone on the road the skier finishes first), its screen opens; 4 s: the movie ends at the last node
        Assert.True(EngineHost.RunUntil(() => UIManager.GetFirstView() != null, 300));
        Assert.Equal("EndVictoryView", UIManager.GetFirstView().name);
        Assert.InRange(follow.GetCamera().fieldOfView, 40f, 41f);   // the zoom's last step is the frame before 2 s
        Assert.False(movie.effectArr[0].activeSelf);
        Assert.True(EngineHost.RunUntil(() => movie == null, 100));
        Near(last, cam.position);
        Assert.Single(UIManager.instance.GetComponentsInChildren<UIPanel>());
    }

    // a diamond npc the skier hits flies onto the camera along the scene's path (PlayerAvatar hands it on): here 10 m
    // straight on, then 20 m more in an arc 5 m high (its lift leans half ahead), then it goes back to the pool
    [Fact]
    public void AnNpcHitOntoTheCameraFliesEachStepOfItsPathInItsOwnCurve()
    {
        NpcOnCamera onCamera = new GameObject("NpcOnCamera").AddComponent<NpcOnCamera>();
        onCamera.trans = EngineHost.NewPrefab("NpcPoint");
        onCamera.itemParfab = EngineHost.NewPrefab("NpcHitCamera");
        onCamera.itemParfab.AddComponent<Animator>();
        onCamera.itemParfab.AddComponent<NpcHitCamera>();
        onCamera.paths = new[]
        {
            new NpcPath { pos = new Vector3(0f, 0f, 10f), timeCount = 1f, curve = PathCurve.LINE },
            new NpcPath { pos = new Vector3(0f, 0f, 30f), timeCount = 1f, curve = PathCurve.PARABOLA },
        };
        NpcHitCamera npc = onCamera.GetItem(Vector3.zero);
        float low = 0f, high = 0f;
        Assert.True(EngineHost.RunUntil(() =>
        {
            low = Mathf.Min(low, npc.transform.position.y);
            high = Mathf.Max(high, npc.transform.position.y);
            return !npc.gameObject.activeSelf;
        }, 300));
        Assert.InRange(low, -0.01f, 0f);
        Assert.Equal(5f * Mathf.Sqrt(0.5f), high, 1);
        Assert.Same(npc, onCamera.itemPool.Peek());
        Object.Destroy(onCamera.gameObject);
    }

    [Fact]
    public void AWonRaceEndsWithTheMoviesFireworksAndTheVictoryScreen()
    {
        // level 2 is a race won within rank 3: alone on the road the skier finishes first
        int oldStars = DataItemCenter.GetLevelStar(2), oldPassed = DataItemCenter.GetItemCount(LevelsPassed);
        try
        {
            levelRoad.GetComponent<LevelRoad>().roadCameraAtt.startRail = EngineHost.NewPrefab("noStartMovie");
            PortMgr.portGame.SetCurrLevel(LevelGameType.level, 2);
            Loader.GotoGame();
            Assert.True(EngineHost.RunUntil(() => GameLogic.Started, 500));
            PortMgr.portGame.VersusStartEnd();
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<CameraVersusEndMovie>() != null, 1500));
            Assert.Equal(3, LevelMgr.instance.levelFlags.starCount);
            GameObject fireworks = Object.FindObjectOfType<CameraVersusEndMovie>().effectArr[0];

            // the fireworks from 2 s to 3 s, then the victory screen
            Assert.True(EngineHost.RunUntil(() => fireworks.activeSelf, 200));
            Assert.Null(UIManager.GetFirstView());
            Assert.True(EngineHost.RunUntil(() => !fireworks.activeSelf, 100));
            Assert.Equal("EndVictoryView", UIManager.GetFirstView().name);
        }
        finally
        {
            DataItemCenter.SetLevelStar(2, oldStars);
            DataItemCenter.SetItemCount(LevelsPassed, oldPassed);
        }
    }

    // the sound manager's source now playing the clip (the music's source is on the manager, the effects' below it)
    static AudioSource Playing(string clip)
    {
        foreach (AudioSource source in SoundManager.Instance.GetComponentsInChildren<AudioSource>())
            if (source.isPlaying && source.clip.name == clip) return source;
        return null;
    }

    [Fact]
    public void TheMenuAndTheRunPlayTheirSoundsByIdAtTheSettingsVolumesFadeAndStopThem()
    {
        // the menu scene: its sound list, music and PortSound; the settings put the music at half, the effects at 0.8
        GameObject menu = new GameObject("MenuSounds");
        menu.AddComponent<SoundListMenu>();
        menu.AddComponent<MainMenuMusicMgr>();
        menu.AddComponent<PortSound>();
        PortMgr.portSound.SetMusicVolume(0.5f);
        PortMgr.portSound.SetFxVolume(0.8f);
        EngineHost.Step();
        AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
        Assert.Same(music, Playing("菜单"));
        Assert.True(music.loop);
        Assert.Equal(0.5f, music.volume);

        // the run: the menu's list goes with its scene; the game scene's plays the music of the level's sky (snow)
        levelRoad.GetComponent<LevelRoad>().roadCameraAtt.startRail = EngineHost.NewPrefab("noStartMovie");
        PlayerAvatar player = RunTests.StartRun(2);
        Assert.Same(music, Playing("雪地"));
        Assert.Equal(0.5f, music.volume);

        // an effect by its id: the snowman the skier smashes; the settings turn the music off while it plays
        PortMgr.portGame.VersusStartEnd();
        Assert.True(EngineHost.RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.Sliding, 500));
        BaseItem snowman = DropAhead(player, "snowman");
        Assert.True(EngineHost.RunUntil(() => snowman.inPool, 100));
        Assert.Equal(0.8f, Playing("碎裂").volume);
        PortMgr.portSound.SetMusicVolume(0f);
        Assert.Equal(0f, music.volume);
        Assert.True(music.isPlaying);

        // a looping warning faded out over 0.5 s stops by itself
        SoundChannel warning = SoundManager.Instance.PlayFx(SndIdInGame.LevelLimitTimeWarn);
        AudioSource warn = Playing("关卡_时间_警告");
        warning.FadeOut(0.5f);
        EngineHost.RunFor(0.25f);
        Assert.InRange(warn.volume, 0.35f, 0.45f);
        Assert.True(SoundManager.Instance.IsPlayingFx(SndIdInGame.LevelLimitTimeWarn));
        EngineHost.RunFor(0.3f);
        Assert.False(SoundManager.Instance.IsPlayingFx(SndIdInGame.LevelLimitTimeWarn));
        Assert.False(warn.isPlaying);

        // the race's end stops the music; the won level plays its jingle
        Assert.True(EngineHost.RunUntil(() => VersusMgr.instance.GetState() == VersusState.end, 1500));
        EngineHost.Step();
        Assert.False(music.isPlaying);
        Assert.Equal(0.8f, Playing("结束_胜利").volume);
    }

    // a point the weather dropped on the road: on a chunk, across the road within 70% of its half width,
    // 100 to 300 m ahead of the skier
    static void AheadOnTheTrack(PlayerAvatar player, Vector3 point)
    {
        TrackChunkHitInfo hit = TrackManager.Instance.CurrentPath.GetChunkBelowInfo(point + Vector3.up, Vector3.down, Vector3.forward, 1f);
        Assert.NotNull(hit.chunk);
        Assert.InRange(Mathf.Abs(hit.pathTangetDistance), 0f, 0.7f * hit.waypoint.halfWidth);
        Assert.InRange(point.z - player.trans.position.z, 100f, 300f);
    }

    [Fact]
    public void AStormStrikesLightningAheadOnTheTrackThenAMeteorShowerLeavesCratersThere()
    {
        // the level's weather odds: storms only, of level 1, 4 s long
        DifficultyVOConstant difficulty = DifficultyVOConstant.GetInstance();
        difficulty.weatherLightning = 100;
        difficulty.minWeatherLevel = difficulty.maxWeatherLevel = 1;
        difficulty.minWeatherTime = difficulty.maxWeatherTime = 4;
        withWeathers = true;
        levelRoad.GetComponent<LevelRoad>().roadCameraAtt.startRail = EngineHost.NewPrefab("noStartMovie");
        PlayerAvatar player = RunTests.StartRun(2);
        WeatherManager weathers = WeatherManager.Instance;
        WeatherLightning storm = weathers.GetWeatherByType<WeatherLightning>();
        WeatherMeteorShower shower = weathers.GetWeatherByType<WeatherMeteorShower>();
        SnowfallBehaviour particles = CameraWeatherEffects.Instance.snowfall;
        Material scene = LightingManager.Instance.sceneMaterials[0];

        // after 1 s of play the storm comes: rain, its vortex in the sky, the scene turning to its colour
        Assert.True(EngineHost.RunUntil(() => weathers.ActiveWeatherType == WeatherType.Lightning, 60));
        Assert.InRange(GameLogic.PlayTime, 1f, 1.05f);
        Assert.True(particles.rainfall.enableEmission);
        Assert.False(particles.ashes.enableEmission);
        Assert.True(storm.meteorStormVortex.activeSelf);
        difficulty.weatherLightning = 0;
        difficulty.weatherMeteorShower = 100;

        // once the scene has the storm's colour, bolts strike the road ahead, each with a flash
        Color before = scene.color;
        Assert.True(EngineHost.RunUntil(() =>
        {
            if (Object.FindObjectOfType<Lightning>() != null) return true;
            before = scene.color;
            return false;
        }, 100));
        Assert.Equal(storm.weatherColor, before);
        AheadOnTheTrack(player, Object.FindObjectOfType<Lightning>().transform.position);
        Assert.Equal(storm.flashGradient.Evaluate(0f), scene.color);

        // 4 s: the storm is over, its bolts, rain and vortex go; the shower comes with its ashes
        Assert.True(EngineHost.RunUntil(() => weathers.ActiveWeatherType == WeatherType.Meteor, 200));
        Assert.Null(Object.FindObjectOfType<Lightning>());
        Assert.False(particles.rainfall.enableEmission);
        Assert.False(storm.meteorStormVortex.activeSelf);
        Assert.True(particles.ashes.enableEmission);
        Assert.True(shower.meteorStormVortex.activeSelf);
        difficulty.weatherMeteorShower = 0;

        // meteors fall on the road ahead and leave craters there
        Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ItemCrater>() != null, 200));
        AheadOnTheTrack(player, Object.FindObjectOfType<ItemCrater>().transform.position);

        // the shower ends: no weather follows, the ashes and vortex go and the scene gets its colours back in 1 s
        Assert.True(EngineHost.RunUntil(() => weathers.ActiveWeatherType == WeatherType.None, 200));
        Assert.False(particles.ashes.enableEmission);
        Assert.False(shower.meteorStormVortex.activeSelf);
        EngineHost.RunFor(1.1f);
        Assert.Equal(WeatherType.None, weathers.ActiveWeatherType);
        Assert.Equal(LightingManager.Instance.DefaultColor, scene.color);
    }

    [Fact]
    public void TheSkiersSnowTrailBoostParticlesShadowAndSpeedLinesFollowItsState()
    {
        withSpeedLines = true;
        AddBoardEffects(Resources.Load<GameObject>(BoardPath));
        levelRoad.GetComponent<LevelRoad>().roadCameraAtt.startRail = EngineHost.NewPrefab("noStartMovie");
        PlayerAvatar player = RunTests.StartRun(2);
        Transform board = player.avatarSnowboardTransform;
        ParticleSystem snow = board.Find("SnowParticles/snow").GetComponent<ParticleSystem>();
        GameObject startBoost = board.Find("SprintParticles/startBoost").gameObject, itemBoost = board.Find("SprintParticles/itemBoost").gameObject;
        MeshRenderer shadow = board.Find("ShadowParticles/mesh").GetComponent<MeshRenderer>();
        ParticleSystem lines = SpeedupEffect.self.effect;
        Func<ActionCode> state = player.avatarStateMachine.GetCurrentState;

        // waiting on the start line: nothing
        EngineHost.Step(5);
        Assert.False(snow.enableEmission);
        Assert.False(startBoost.activeSelf || itemBoost.activeSelf);
        Assert.False(shadow.enabled);
        Assert.False(lines.gameObject.activeSelf);

        // the start boost: its particles (not the item boost's), the board's shadow on the snow, the speed lines
        PortMgr.portGame.VersusStartEnd();
        EngineHost.Step(2);
        Assert.Equal(ActionCode.Sprinting, state());
        Assert.True(startBoost.activeSelf);
        Assert.False(itemBoost.activeSelf);
        Assert.False(snow.enableEmission);
        Assert.True(shadow.enabled);
        Assert.True(lines.gameObject.activeSelf);

        // sliding fast after the boost: the snow trail plays, the boost is gone, the lines thicken with the speed
        Assert.True(EngineHost.RunUntil(() => state() == ActionCode.Sliding, 500));
        EngineHost.Step();
        Assert.True(snow.enableEmission);
        Assert.True(snow.isPlaying);
        Assert.False(startBoost.activeSelf);
        Assert.True(player.physics.GetEngineSpeed() > 60f);
        Assert.InRange(lines.maxParticles, 50, 100);

        // thrown in the air by a crater: no trail, no shadow; sliding again, both are back
        DropAhead(player, "crater");
        Assert.True(EngineHost.RunUntil(() => !player.physics.IsOnFloor(), 100));
        EngineHost.Step();
        Assert.False(snow.enableEmission);
        Assert.False(shadow.enabled);
        Assert.True(EngineHost.RunUntil(() => state() == ActionCode.Sliding, 200));
        EngineHost.Step();
        Assert.True(shadow.enabled);
        Assert.True(snow.enableEmission);

        // the race is over: the speed lines go
        Assert.True(EngineHost.RunUntil(() => VersusMgr.instance.GetState() == VersusState.end, 1000));
        EngineHost.Step();
        Assert.False(lines.gameObject.activeSelf);
    }
}

// The menu scene's 3D side as the scene holds it: the skier on its turning loop of terrain (MainMenuPlayer,
// MainMenuPlayerMove, LoopTerrain), the reaper chasing it, the camera, and MainPlayerSelect with the movie clips'
// animators and end handlers; beside them CharBuilder, PortGame, the UI root (PortUI, UIManager with the role choice
// screen's panel: the screen itself is SelectView's tests') and the menu's sound list. The clips' events are sent as
// the engine would send them.
public class MenuSceneTests : IDisposable
{
    const int LevelsPassed = 1150;
    static readonly G_DataType[] Selections = { G_DataType.SELECT_PLAYER, G_DataType.SELECT_SNOWBOARD, G_DataType.SELECT_WEAPON };
    readonly List<GameObject> scene = new List<GameObject>();
    readonly int[] oldSelections = new int[3];
    readonly IPortGame oldPortGame;
    readonly IPortUI oldPortUI;
    readonly UIManager oldUIManager;
    readonly MainPlayerSelect oldSelect;
    readonly MainMenuPlayer oldPlayer;
    readonly bool oldFirstMenu, oldClickable;
    readonly int oldPanel, oldPassed;
    readonly Dictionary<string, Object> oldResources = new Dictionary<string, Object>();
    GameObject player, camera, reaper;
    LoopTerrain terrain;

    public MenuSceneTests()
    {
        StartedGame.Ensure();
        oldPortGame = PortMgr.portGame;
        oldPortUI = PortMgr.portUI;
        oldUIManager = UIManager.instance;
        oldSelect = MainPlayerSelect.instance;
        oldPlayer = MainMenuPlayer.instance;
        oldFirstMenu = GameLocalData.firstMenuView;
        oldClickable = SelectView.isChangeClickable;
        oldPanel = UILocalData.lastSelectPanel;
        for (int i = 0; i < 3; i++) oldSelections[i] = GameDataManager.getVali(Selections[i]);
        // a player with role 100 and board 960 chosen, who has won no level yet (the menu pushes no automatic choice)
        oldPassed = DataItemCenter.GetItemCount(LevelsPassed);
        DataItemCenter.SetItemCount(LevelsPassed, 0);
        GameDataManager.setVal(G_DataType.SELECT_PLAYER, 100);
        GameDataManager.setVal(G_DataType.SELECT_SNOWBOARD, 960);
        foreach (int role in new[] { 100, 101 }) Provide("Character/Body/" + DataCenter.GetDataRole(role).prefab, BodyPrefab(role));
        foreach (int board in new[] { 960, 961 }) Provide("Character/Snowboard/" + DataCenter.GetDataSnowboard(board).prefab, BoardPrefab(board));
        foreach (int weapon in new[] { 1100, 1101 }) Provide("Character/Weapon/" + DataCenter.GetDataWeapon(weapon).prefab, EngineHost.NewPrefab("weapon" + weapon));
        foreach (string clip in new[] { "熊_普通_1", "熊_夏威夷_1" }) Provide(clip, EngineHost.NewAudioClip(clip, 2f));

        GameObject root = Add("UI Root");
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        manager.isInitView = false;
        manager.viewList = new[] { EngineHost.NewPrefab("SelectView") };
        manager.viewList[0].AddComponent<UIPanel>();
        root.AddComponent<PortUI>();
        root.SetActive(true);
        Add("Game").AddComponent<PortGame>();
        Add("Sounds").AddComponent<SoundListMenu>();
        GameObject builder = Add("CharBuilder");
        builder.SetActive(false);
        builder.AddComponent<CharBuildRes>().shadowPrefab = EngineHost.NewPrefab("Shadow");
        builder.GetComponent<CharBuildRes>().shadowPrefab.AddComponent<MeshRenderer>();
        builder.AddComponent<CharBuilder>();
        builder.SetActive(true);
    }

    public void Dispose()
    {
        foreach (GameObject go in scene) if (go) Object.DestroyImmediate(go);
        PortMgr.portGame = oldPortGame;
        PortMgr.portUI = oldPortUI;
        UIManager.instance = oldUIManager;
        MainPlayerSelect.instance = oldSelect;
        MainMenuPlayer.instance = oldPlayer;
        GameLocalData.firstMenuView = oldFirstMenu;
        SelectView.isChangeClickable = oldClickable;
        UILocalData.lastSelectPanel = oldPanel;
        for (int i = 0; i < 3; i++) GameDataManager.setVal(Selections[i], oldSelections[i]);
        DataItemCenter.SetItemCount(LevelsPassed, oldPassed);
        foreach (KeyValuePair<string, Object> resource in oldResources) EngineHost.AddResource(resource.Key, resource.Value);
    }

    // a resource the scene loads, as the Resources folder holds it; what was there before comes back afterwards
    void Provide<T>(string path, T asset) where T : Object
    {
        oldResources[path] = Resources.Load<T>(path);
        EngineHost.AddResource(path, asset);
    }

    GameObject Add(string name)
    {
        GameObject go = new GameObject(name);
        scene.Add(go);
        return go;
    }

    // a role's body as its prefab holds it: the animator, the bones the menu uses (the board's bone, the hand)
    static GameObject BodyPrefab(int role)
    {
        GameObject prefab = EngineHost.NewPrefab("body" + role);
        prefab.AddComponent<Animator>();
        AvatarBody body = prefab.AddComponent<AvatarBody>();
        body.bodyOffset = Obj(prefab, "offset").transform;
        Obj(prefab, "role" + role);
        body.bodySkeleton = Obj(prefab, "Bip").transform;
        Obj(body.bodySkeleton.gameObject, "huaban_guge");
        body.shadowBindPoint = Obj(prefab, "shadow").transform;
        body.shadowFromPoint = Obj(prefab, "shadowFrom").transform;
        body.snowboardBindPoint = Obj(prefab, "board").transform;
        body.weaponLeftParent = Obj(body.bodySkeleton.gameObject, "handL").transform;
        body.weaponRightParent = Obj(body.bodySkeleton.gameObject, "handR").transform;
        return prefab;
    }

    // a board as its prefab holds it, with the snow particles the game's board carries
    static GameObject BoardPrefab(int board)
    {
        GameObject prefab = EngineHost.NewPrefab("board" + board);
        prefab.AddComponent<AvatarSnowboard>().mesh = Obj(prefab, "mesh");
        prefab.transform.Find("mesh").gameObject.AddComponent<MeshRenderer>();
        Obj(prefab, "board" + board);
        prefab.AddComponent<Animator>();
        Obj(prefab, "SnowParticles");
        return prefab;
    }

    // the 3D menu: firstVisit is the menu reached from the start (the intro plays), else the menu comes back
    void BuildMenu(bool firstVisit)
    {
        GameLocalData.firstMenuView = firstVisit;
        camera = Add("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>().enabled = false;
        camera.AddComponent<MovieEndCameraHandler>().moveCamera = camera.GetComponent<Camera>();

        player = Add("Player");
        player.SetActive(false);
        player.AddComponent<Animator>().enabled = false;
        player.AddComponent<MovieEndPlayerHandler>();
        GameObject move = Obj(player, "Move");
        move.AddComponent<MainMenuPlayerMove>();
        GameObject change = Obj(move, "ChangeBody");
        MainMenuPlayer menuPlayer = change.AddComponent<MainMenuPlayer>();
        menuPlayer.changeMovieBody = change.AddComponent<MovieChange>();
        menuPlayer.changeMovieBody.speedX = 4f;
        menuPlayer.bodyParent = Obj(change, "BodyParent").transform;
        menuPlayer.changeBody = menuPlayer.bodyParent;
        menuPlayer.changeSnowboard = Obj(change, "BoardPlace").transform;
        menuPlayer.backParticles = Obj(change, "back", false);
        menuPlayer.frontParticles = Obj(change, "front", false);
        menuPlayer.downParticles = Obj(change, "down", false);
        player.SetActive(true);

        reaper = Add("Reaper");
        reaper.SetActive(false);
        reaper.AddComponent<Animator>().enabled = false;
        reaper.AddComponent<MovieEndReaperHandler>();
        reaper.AddComponent<MainMenuGrimmy>().target = player.transform;
        reaper.SetActive(true);

        GameObject loop = Add("Terrain");
        loop.SetActive(false);
        terrain = loop.AddComponent<LoopTerrain>();
        terrain.rotationSpeedCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        terrain.rotationStart = 0f;
        terrain.rotationStop = 10f;
        for (int i = 0; i < 3; i++) terrain.segmentsLoop.Add(Obj(loop, "segment" + i).transform);
        terrain.playerRoad = Obj(loop, "playerRoad", false).transform;
        loop.SetActive(true);

        GameObject select = Add("MainPlayerSelect");
        select.SetActive(false);
        MainPlayerSelect s = select.AddComponent<MainPlayerSelect>();
        s.loopTerrain = terrain;
        s.playerMovie = player.GetComponent<Animator>();
        s.cameraMovie = camera.GetComponent<Animator>();
        s.repaperMovie = reaper.GetComponent<Animator>();
        s.playerHandler = player.GetComponent<MovieEndPlayerHandler>();
        s.cameraHandler = camera.GetComponent<MovieEndCameraHandler>();
        s.repaperHandler = reaper.GetComponent<MovieEndReaperHandler>();
        select.SetActive(true);
    }

    [Fact]
    public void TheIntroRunsTheLoopUntilTheSkierIsChosenThenItsClipsEndInTheRoleChoice()
    {
        BuildMenu(true);
        MainMenuPlayer menuPlayer = MainMenuPlayer.instance;
        Transform sway = player.transform.Find("Move");
        Animator cameraMovie = camera.GetComponent<Animator>(), playerMovie = player.GetComponent<Animator>(), reaperMovie = reaper.GetComponent<Animator>();

        // the loop: the selected role (100) on its board (960) with its snow particles, swaying on the turning terrain
        Assert.Same(menuPlayer.bodyParent, menuPlayer.body.transform.parent);
        Assert.NotNull(menuPlayer.body.transform.Find("role100"));
        Assert.NotNull(menuPlayer.snowboard.Find("board960"));
        Assert.Same(menuPlayer.body.transform, menuPlayer.snowboard.parent);
        Assert.Equal(100, menuPlayer.playerAnim.GetInteger("role"));
        Assert.Same(menuPlayer.snowboard, menuPlayer.backParticles.transform.parent);
        Assert.True(menuPlayer.backParticles.activeSelf && menuPlayer.frontParticles.activeSelf);
        Quaternion segment = terrain.segmentsLoop[0].localRotation;
        EngineHost.Step(20);
        Assert.NotEqual(segment, terrain.segmentsLoop[0].localRotation);
        Assert.NotEqual(0f, sway.localPosition.x);
        Assert.False(cameraMovie.enabled || playerMovie.enabled || reaperMovie.enabled);
        Assert.Null(UIManager.GetFirstView());

        // the menu's start button chooses the skier: its road comes round and stops, the movies start, it brakes
        PortMgr.portGame.MainViewSclectPlayer();
        Assert.True(EngineHost.RunUntil(() => playerMovie.enabled, 100));
        Assert.True(terrain.playerRoad.gameObject.activeSelf);
        Assert.True(cameraMovie.enabled && reaperMovie.enabled);
        Assert.True(menuPlayer.playerAnim.GetBool("brake"));
        Assert.True(EngineHost.RunUntil(() => terrain.angle == terrain.rotationStop, 100));
        Assert.Equal(new[] { false, false, false, true }, terrain.segmentsLoop.ConvertAll(t => t.gameObject.activeSelf).ToArray());
        Near(Vector3.zero, sway.localPosition);

        // the clips' end events: the camera's opens the role choice and the role says its line; the skier's hides
        // the snow, puts the board down after 0.8 s and steps forward after 1 s; the reaper leaves after 1 s
        camera.SendMessage("MovieEnd");
        Assert.False(cameraMovie.enabled);
        Assert.Equal("SelectView", UIManager.GetFirstView().name);
        Assert.True(SoundManager.Instance.IsPlayingFx(SndIdMenu.MENU_BOARD_COMMENT));
        player.SendMessage("MovieEnd");
        reaper.SendMessage("MovieEnd");
        Assert.False(menuPlayer.backParticles.activeSelf || menuPlayer.frontParticles.activeSelf);
        EngineHost.RunFor(0.82f);
        Assert.Same(menuPlayer.changeSnowboard, menuPlayer.snowboard.parent);
        Assert.True(menuPlayer.downParticles.activeSelf);
        Assert.True(reaper.activeSelf);
        EngineHost.RunFor(0.2f);
        Assert.False(reaper.activeSelf);
        Assert.True(menuPlayer.playerAnim.GetCurrentAnimatorStateInfo(0).IsName("MoveFront"));
        EngineHost.RunFor(1f);
        Assert.Equal(2f, menuPlayer.transform.localPosition.x);
    }

    [Fact]
    public void BackOnTheMenuTheSkierStandsStillAndTheRoleChoiceChangesItsRoleBoardAndWeapon()
    {
        // the menu reached again (from a run): no intro, the skier stands at its place with its board put down,
        // the reaper is gone and the role choice is open
        BuildMenu(false);
        MainMenuPlayer menuPlayer = MainMenuPlayer.instance;
        MovieEndPlayerHandler handler = player.GetComponent<MovieEndPlayerHandler>();
        Assert.Equal("SelectView", UIManager.GetFirstView().name);
        Near(handler.playerStopPos, player.transform.localPosition);
        Assert.Same(menuPlayer.changeSnowboard, menuPlayer.snowboard.parent);
        Near(handler.snowboardStopPos, menuPlayer.snowboard.localPosition);
        Assert.True(menuPlayer.downParticles.activeSelf);
        Assert.True(terrain.playerRoad.gameObject.activeSelf);
        Assert.False(reaper.activeSelf);
        Assert.True(SoundManager.Instance.IsPlayingFx(SndIdMenu.MENU_BOARD_COMMENT));

        // another role: its body replaces the old one, plays its pose and says its own line
        PortMgr.portGame.MenuChangePlayer(101);
        EngineHost.Step();
        Assert.NotNull(menuPlayer.body.transform.Find("role101"));
        Assert.Equal(1, menuPlayer.bodyParent.childCount);
        Assert.Equal(101, menuPlayer.playerAnim.GetInteger("role"));
        Assert.True(menuPlayer.playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Role_101"));
        Assert.False(SoundManager.Instance.IsPlayingFx(SndIdMenu.MENU_BOARD_COMMENT));
        Assert.True(SoundManager.Instance.IsPlayingFx(SndIdMenu.MENU_MAGICHAT));

        // another board: the skier picks the old one up; the clip's events swap it for the new one (without the
        // board's own snow particles) and put that down, and the screen takes clicks again
        SelectView.isChangeClickable = false;
        PortMgr.portGame.MenuChangeSnowboard(961);
        Assert.True(menuPlayer.playerAnim.GetCurrentAnimatorStateInfo(0).IsName("PlugSlideBoard"));
        Assert.Equal("huaban_guge", menuPlayer.snowboard.parent.name);
        Assert.NotNull(menuPlayer.snowboard.Find("board960"));
        menuPlayer.body.SendMessage("ChangeSlideBoard");
        EngineHost.Step();
        Assert.Equal("huaban_guge", menuPlayer.snowboard.parent.name);
        Assert.NotNull(menuPlayer.snowboard.Find("board961"));
        Assert.Null(menuPlayer.snowboard.Find("SnowParticles"));
        menuPlayer.body.SendMessage("AfterPlugSlideBoard");
        Assert.Same(menuPlayer.changeSnowboard, menuPlayer.snowboard.parent);
        Assert.True(SelectView.isChangeClickable);

        // another weapon: dug out into the skier's left hand
        PortMgr.portGame.ResetWeapon(1101);
        EngineHost.Step();
        Transform hand = menuPlayer.body.transform.Find("Bip/handL");
        Assert.Equal("weapon1101(Clone)", hand.GetChild(0).name);
        Assert.Equal(1, hand.childCount);
        Assert.True(menuPlayer.playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DigWeapon"));
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) <= 0.01f, "expected " + expected + ", was " + actual);
    }
}
