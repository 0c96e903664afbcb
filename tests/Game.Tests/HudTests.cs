/*
 * Drives the game HUD the way a run does: a hidden UI root holds PortUI and a UIManager whose only
 * view is a GameView prefab assembled in code. Each test sets the current level through
 * PortMgr.portGame, then activates the root and steps the engine so the manager opens the view.
 * The tests then make calls through PortMgr.portUI, as the game's frame and event code does, and
 * read back sprite names, fill amounts, positions and active flags. The constructor saves the
 * ports, LevelMgr.instance and the current level id, and Dispose destroys what was built and puts
 * them back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Widgets;

// The game scene's HUD: the scene's UI object (UIManager opening "GameView" first, PortUI) and the level set as the
// level screen sets it before a run; the game's per-frame and event calls go through PortMgr.portUI.
public class HudTests : IDisposable
{
    /// <summary>
    /// root carries PortUI and UIManager, and levelMgr carries the LevelMgr and PortGame components
    /// that OpenHud's SetCurrLevel goes through.
    /// </summary>
    readonly GameObject root, levelMgr;
    /// <summary>
    /// Saved before the new components are added and written back in Dispose, so later tests see
    /// the ports and level manager they had before.
    /// </summary>
    IPortUI oldPortUI;
    IPortGame oldPortGame;
    LevelMgr oldLevelMgr;
    /// <summary>
    /// The current level id at start; every test changes it through SetCurrLevel.
    /// </summary>
    readonly int oldLevel;

    public HudTests()
    {
        // Must run before the reads below, which take their values from the game's data.
        StartedGame.Ensure();
        oldPortUI = PortMgr.portUI;
        oldPortGame = PortMgr.portGame;
        oldLevelMgr = LevelMgr.instance;
        oldLevel = GameDataManager.getVali(G_DataType.currLvId);
        levelMgr = new GameObject("LevelMgr");
        levelMgr.AddComponent<LevelMgr>();
        levelMgr.AddComponent<PortGame>();
        root = new GameObject("UI");
        // Kept inactive until OpenHud, so the manager opens its initial view only after the level
        // has been set.
        root.SetActive(false);
        root.AddComponent<PortUI>();
        UIManager manager = root.AddComponent<UIManager>();
        // initView names the view opened on start; it matches the name given to the prefab in
        // GameViewPrefab.
        manager.initView = GameView.GameViewName;
        manager.viewList = new[] { GameViewPrefab() };
    }

    public void Dispose()
    {
        Object.DestroyImmediate(root);
        Object.DestroyImmediate(levelMgr);
        // A road clone left in the scene by the level setup is removed too, so the next test
        // starts without it.
        GameObject road = GameObject.Find("LevelRoad1(Clone)");
        if (road) Object.DestroyImmediate(road);
        GameDataManager.setVal(G_DataType.currLvId, oldLevel);
        PortMgr.portUI = oldPortUI;
        PortMgr.portGame = oldPortGame;
        LevelMgr.instance = oldLevelMgr;
    }

    // the level screen's start button sets the level; the game scene's UI opens the HUD
    GameView OpenHud(int levelId)
    {
        PortMgr.portGame.SetCurrLevel(LevelGameType.level, levelId);
        root.SetActive(true);
        // Two engine steps pass before the lookup, by which time FindOpenView returns the opened
        // GameView object.
        EngineHost.Step(2);
        return UIManager.FindOpenView(GameView.GameViewName).GetComponent<GameView>();
    }

    /// <summary>
    /// Makes count sibling sprites named name0 to name(count-1), all starting on spriteName; the
    /// tests read these digit rows back in order.
    /// </summary>
    static UISprite[] Sprs(GameObject parent, string name, int count, string spriteName)
    {
        UISprite[] list = new UISprite[count];
        for (int i = 0; i < count; i++) list[i] = Sprite(parent, name + i, spriteName);
        return list;
    }

    /// <summary>
    /// Each entry of templates becomes one inactive "tip" child holding one widget per listed type,
    /// in order (w0, w1, ...); Tips reads shown tips back in that same order.
    /// </summary>
    static HowinFloatingManager Floating(GameObject parent, string name, params Type[][] templates)
    {
        HowinFloatingManager m = Child<HowinFloatingManager>(parent, name);
        m.itemTemplates = Array.ConvertAll(templates, widgets =>
        {
            GameObject t = Obj(m.gameObject, "tip");
            for (int i = 0; i < widgets.Length; i++) Obj(t, "w" + i).AddComponent(widgets[i]);
            t.SetActive(false);
            return t;
        });
        return m;
    }

    /// <summary>
    /// Builds the GameView prefab field by field; starting sprite names such as "speed-num-0" set
    /// the prefix that the digit sprites are later compared against.
    /// </summary>
    internal static GameObject GameViewPrefab()
    {
        GameObject p = EngineHost.NewPrefab(GameView.GameViewName);
        p.AddComponent<UIPanel>();
        GameView v = p.AddComponent<GameView>();
        v.speedSprArr = Sprs(p, "speed", 3, "speed-num-0");
        v.speedSpr = Sprite(p, "speedBar");
        v.roundCurr = Sprite(p, "roundCurr", "round-big-1");
        v.roundTotal = Sprite(p, "roundTotal", "round-small-1");
        v.m_time = Obj(p, "time");
        // Six time digits in three pairs (minutes, seconds, fraction) under m_time, plus two colon
        // sprites.
        v.timeSprArr = Sprs(v.m_time, "t", 6, "time-white-num-0");
        v.ColonLable = Sprs(v.m_time, "colon", 2, "time-white-num-M");
        v.m_timeglass = Obj(p, "timeglass");
        v.m_timeglassUI = Num(v.m_timeglass, "glassNum", "glass-0");
        v.m_timeglassUI.gameObject.AddComponent<TweenAlpha>().enabled = false;
        v.m_timeglassUI.gameObject.AddComponent<TweenScale>().enabled = false;
        v.m_role = Sprite(p, "role");
        v.m_road = Obj(p, "road");
        // Five hidden avatar slots on the track map; a race fills one per runner, so with three
        // runners the fourth stays hidden.
        v.roadMapAvatarList = Array.ConvertAll(Sprs(v.m_road, "avatar", 5, ""), s => s.transform);
        foreach (Transform t in v.roadMapAvatarList) t.gameObject.SetActive(false);
        v.rank = Obj(p, "rank");
        v.rankObj = Obj(v.rank, "rankNum");
        v.rankLabPlayer = Num(v.rankObj, "player", "rank-num-0");
        v.rankLab = Num(v.rankObj, "total", "rank-num-0");
        v.m_rankName = Obj(p, "rankName");
        // Each rank background gets a "Name" child sprite, which the race test reads after the
        // rows are filled.
        v.m_rankBackground = new List<UISprite>(Sprs(v.m_rankName, "bg", 5, "rank1"));
        foreach (UISprite bg in v.m_rankBackground)
        {
            Sprite(bg.gameObject, "Name");
            bg.gameObject.SetActive(false);
        }
        v.energy = Obj(p, "energy");
        v.energySprite = Sprite(v.energy, "energyBar");
        v.m_slideSprite = Obj(v.energy, "slide");
        v.gainThing = Obj(p, "gainThing");
        v.m_starsProgress = Obj(p, "starsProgress");
        v.m_meterGroup = Obj(p, "meter");
        // Three star markers along the progress bar, each with a number and a hidden particle
        // burst that the metres test expects to show once that star's distance is passed.
        v.m_stars = new List<GameObject> { Obj(v.m_starsProgress, "s0"), Obj(v.m_starsProgress, "s1"), Obj(v.m_starsProgress, "s2") };
        v.m_starsNum = v.m_stars.ConvertAll(st => Num(st, "num", "meter-num-0"));
        v.m_starsExplorsion = v.m_stars.ConvertAll(st => { GameObject e = Obj(st, "boom"); e.AddComponent<ParticleSystem>(); e.SetActive(false); return e; });
        v.collectItemPrefab = Obj(v.m_starsProgress, "collectItem");
        GameViewCollectItem ci = v.collectItemPrefab.AddComponent<GameViewCollectItem>();
        ci.iconSpr = Sprite(v.collectItemPrefab, "icon");
        ci.countLab = Num(v.collectItemPrefab, "count", "meter-num-0");
        v.m_meterNum = Num(v.m_meterGroup, "meterNum", "meter-num-0");
        v.m_progressBar = Sprite(v.m_starsProgress, "bar");
        v.m_light = Obj(v.m_starsProgress, "light");
        v.m_collectItem = Sprite(v.m_starsProgress, "collectIcon");
        v.skill_skillIcon = Sprite(p, "skillIcon");
        v.skill_skillCD = Sprite(v.skill_skillIcon.gameObject, "skillCD");
        v.skill_hero = Child<UITexture>(p, "skillHero");
        v.skill_hero.gameObject.SetActive(false);
        v.skill_heroTexture = new List<Texture2D> { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
        v.skill_light = Obj(p, "skillLight");
        v.skill_light.AddComponent<ParticleSystem>();
        v.skill_EffectStopFuel = Obj(p, "stopFuel");
        v.m_skillPoint = Obj(p, "skillPoint");
        v.m_skillPoint.transform.localPosition = new Vector3(8f, 9f, 0f);
        v.m_skillPoint.SetActive(false);
        v.skill_ice = Obj(p, "ice");
        v.skill_ice.AddComponent<ParticleSystem>();
        v.skill_disappear = Obj(p, "disappear");
        v.skill_disappear.AddComponent<ParticleSystem>();
        // Icon names for repeat tips; the banana tip in the events test shows the entry "banana".
        v.repeatSprintList = new[] { "banana", "apple", "peach", "shit", "coffin", "purify", "bomb", "hungry", "card" };
        v.attackWeaponEmpty = "weapon-empty";
        v.attackWeaponIcon = Sprite(p, "weaponIcon");
        v.attackTarget = Obj(p, "attackTarget").transform;
        v.attackAllowTween = Child<TweenScale>(p, "attackButton");
        v.speedupItemObj = Obj(p, "speedup");
        v.speedupItemLab = Child<UILabel>(v.speedupItemObj, "count");
        v.speedupItemTween = v.speedupItemObj.AddComponent<TweenScale>();
        v.speedupActiveList = new GameViewSpeedupActiveVO[0];
        v.lastRoundObj = Obj(p, "lastRound");
        v.lastRoundObj.SetActive(false);
        v.comboTag = new[] { "combo-gold", "combo-fruit" };
        // Two templates: sprite+label, and label+sprite+label. The combo tip fills the first
        // ("combo-fruit", "x 4"), and the kill and revive tips fill the second.
        v.comboTween = Floating(p, "combo", new[] { typeof(UISprite), typeof(UILabel) },
            new[] { typeof(UILabel), typeof(UISprite), typeof(UILabel) });
        // The events test expects CollectFruit with index 1 to show "fruit20", which is entry 4 +
        // 1 of scoreTag, since fruit starts at scoreStartInd[1] = 4.
        v.scoreTag = new[] { "gold10", "gold20", "gold30", "gold50", "fruit10", "fruit20", "fruit30", "fruit50", "glide", "npc1", "npc3", "npc5" };
        v.scoreStartInd = new[] { 0, 4, 8, 9 };
        v.scoreTween = Floating(p, "score", new[] { typeof(UISprite), typeof(UILabel) });
        v.hurtTweenSrc = Floating(p, "hurt", new[] { typeof(UILabel) });
        v.lifeGroupList = new[] { Obj(p, "life1"), Obj(p, "life2") };
        v.lifeSprList = Array.ConvertAll(v.lifeGroupList, g => Sprite(g, "bar"));
        v.killTipTag = "击杀";
        v.killIconNameList = new[] { "ghost0", "ghost1", "ghost2", "ghost3", "ghost4" };
        v.killIocn = Sprite(p, "killIcon");
        v.killAlphaTween = v.killIocn.gameObject.AddComponent<TweenAlpha>();
        v.killScaleTween = v.killIocn.gameObject.AddComponent<TweenScale>();
        v.killAlphaTween.enabled = v.killScaleTween.enabled = false;
        v.repeatTipSrc = Obj(p, "repeatTip");
        v.repeatTipSrc.AddComponent<RepeatTipItem>().icon = Sprite(v.repeatTipSrc, "icon");
        v.repeatTipSrc.SetActive(false);
        // A linear curve from (0,0) to (1,1) over repeatTime 0.5 s moves a repeat tip to the
        // single end point; the events test finds it there after 1.1 s.
        v.repeatCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
        v.repeatTime = 0.5f;
        v.repeatEndPointList = new[] { new Vector3(-400f, 300f, 0f) };
        v.repeatSizeList = new[] { new Vector2(60f, 60f) };
        return p;
    }

    static string[] Names(IEnumerable<UISprite> sprites) { return new List<UISprite>(sprites).ConvertAll(s => s.spriteName).ToArray(); }

    /// <summary>
    /// Lists the sprites under a number widget in hierarchy order, most significant digit first as
    /// the tests expect.
    /// </summary>
    static string[] Digits(Component num) { return Names(num.GetComponentsInChildren<UISprite>()); }

    // the texts and sprites of the floating tips shown now
    internal static List<string> Tips(HowinFloatingManager tween)
    {
        List<string> shown = new List<string>();
        foreach (UIWidget w in tween.GetComponentsInChildren<UIWidget>())
            if (w.enabled) shown.Add(w is UILabel l ? l.text : ((UISprite)w).spriteName);
        return shown;
    }

    [Fact]
    public void TheEnergyLevelHudShowsSpeedTimeRoundEnergyAndPlaceFromTheGamesFrameCalls()
    {
        GameView view = OpenHud(3);                       // 冰湖: an energy level
        Assert.Same(PortMgr.portUI, root.GetComponent<PortUI>());
        Assert.True(view.energy.activeSelf && view.m_time.activeSelf && view.m_starsProgress.activeSelf);
        Assert.False(view.m_road.activeSelf || view.m_rankName.activeSelf || view.m_timeglass.activeSelf);
        Assert.Equal("nengliang", view.skill_skillIcon.spriteName);

        // The test expects the first entry's rank (2) as the player's place and the runner count
        // (3) as the total.
        AvatarLevelViewVO[] runners = { new AvatarLevelViewVO(100), new AvatarLevelViewVO(101), new AvatarLevelViewVO(103) };
        runners[0].rank = 2; runners[1].rank = 1; runners[2].rank = 3;
        for (int frame = 0; frame < 60; frame++)          // LevelGameLogic.UpdateView and the avatar's skill, once a frame
        {
            // The same values are sent for 60 frames, so any eased or smoothed display has settled
            // before the asserts.
            PortMgr.portUI.GameViewSetSpeed(42.7f, 60f, 1f);
            PortMgr.portUI.GameViewSetRound(1, 1);
            PortMgr.portUI.GameViewSetTime(75.5f);
            PortMgr.portUI.GameViewSetAvatarData(runners);
            PortMgr.portUI.GameViewSetEnergy(35f, 100f);
            PortMgr.portUI.GameViewSkillStopFuel(true, 3f, 4f);
            EngineHost.Step();
        }

        // 42.7 shows as the three digits 0, 4, 2 (the fraction is dropped and the number padded to
        // three places), and the bar fills 42.7 / 60 ≈ 0.7117.
        Assert.Equal(new[] { "speed-num-0", "speed-num-4", "speed-num-2" }, Names(view.speedSprArr));
        Assert.Equal(42.7f / 60f, view.speedSpr.fillAmount, 4);
        Assert.Equal(new[] { "round-big-1", "round-small-1" }, Names(new[] { view.roundCurr, view.roundTotal }));
        // 75.5 s reads 01 15 30: one minute, fifteen seconds, and 30 for the half second (0.5 ×
        // 60).
        Assert.Equal("011530", string.Concat(Array.ConvertAll(Names(view.timeSprArr), n => n.Replace("time-white-num-", ""))));
        Assert.Equal(new[] { "time-white-num-M", "time-white-num-M" }, Names(view.ColonLable));
        Assert.Equal(new[] { "rank-num-2" }, Digits(view.rankLabPlayer));
        Assert.Equal(new[] { "rank-num-3" }, Digits(view.rankLab));
        // 35 of 100 energy fills 0.35, and the slide marker sits at 570 × 0.35 = 199.5 along the
        // bar.
        Assert.Equal(0.35f, view.energySprite.fillAmount, 3);
        Assert.Equal(570f * 0.35f, view.m_slideSprite.transform.localPosition.x, 1);
        Assert.True(view.skill_skillCD.gameObject.activeSelf && view.m_slideSprite.activeSelf);
        // SkillStopFuel(true, 3, 4) while cooling down: the cooldown overlay fills 3 / 4 = 0.75.
        Assert.Equal(0.75f, view.skill_skillCD.fillAmount, 3);

        PortMgr.portUI.GameViewSkillStopFuel(false, 5f, 5f);   // the stop-fuel skill fires
        // Firing hides the cooldown overlay and the slide, then shows the stop-fuel effect and
        // plays the skill light.
        Assert.False(view.skill_skillCD.gameObject.activeSelf || view.m_slideSprite.activeSelf);
        Assert.True(view.skill_EffectStopFuel.activeSelf && view.skill_light.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void TheRaceHudShowsTheRunnersOnTheTrackMapAndInTheirPlaces()
    {
        GameView view = OpenHud(2);                       // 森林: a race
        Assert.True(view.m_road.activeSelf && view.m_rankName.activeSelf);
        Assert.Equal("jingsu", view.skill_skillIcon.spriteName);

        AvatarLevelViewVO[] runners = { new AvatarLevelViewVO(100), new AvatarLevelViewVO(101), new AvatarLevelViewVO(103) };
        // roadScale places each runner on the map at x = roadScale × 250 − 485.1, so runner 101 at
        // 0.8 sits at −285.1.
        runners[0].roadScale = 0.5f; runners[1].roadScale = 0.8f; runners[2].roadScale = 0.2f;
        runners[0].rank = 2; runners[1].rank = 1; runners[2].rank = 3;
        for (int frame = 0; frame < 60; frame++)          // LevelGameLogic.UpdateView, once a frame
        {
            PortMgr.portUI.GameViewSetAvatarData(runners);
            EngineHost.Step();
        }

        // Avatar sprites follow the ids: 100, 101 and 103 give hero0, hero1 and hero3; [..3] takes
        // the three used slots.
        Assert.Equal(new[] { "hero0", "hero1", "hero3" }, Names(Array.ConvertAll(view.roadMapAvatarList[..3], t => t.GetComponent<UISprite>())));
        Assert.False(view.roadMapAvatarList[3].gameObject.activeSelf);
        Assert.Equal(0.8f * 250f - 485.1f, view.roadMapAvatarList[1].localPosition.x, 3);
        // The rank rows keep the runners' order and show each runner's own rank: rank2, rank1,
        // rank3.
        Assert.Equal(new[] { "rank2", "rank1", "rank3" }, Names(view.m_rankBackground.GetRange(0, 3)));
        Assert.Equal("xiong3", view.m_rankBackground[2].transform.FindChild("Name").GetComponent<UISprite>().spriteName);
        Assert.InRange(view.m_rankBackground[2].transform.localPosition.y, -80f, -78f);   // eased down to the third row
        // The test expects depth 14 on the second row, which holds the first-place runner.
        Assert.Equal(14, view.m_rankBackground[1].depth);
    }

    [Fact]
    public void TheGamesEventsFloatTheirTipsAndShowTheLastRoundAndTheAttackTarget()
    {
        GameView view = OpenHud(3);

        PortMgr.portUI.GameViewSetCombo(ComboType.Fruit, 4);              // LevelComboFlags.AddFruit, 5th fruit
        PortMgr.portUI.GameViewAddScore(ScoreTipType.CollectFruit, 1, 2000);  // LevelScoreFlags, 20 fruits in a row
        PortMgr.portUI.GameViewRemoveLife(2, 15, false);                 // Avatar.SetAvatarHurtNum of the second ghost
        PortMgr.portUI.GameViewKillGhost(3, 2, "幽灵");                   // ActAttack: the second ghost killed
        // Both tips fill their templates in order: sprite then label for the combo, and label,
        // sprite, label for the kill.
        Assert.Equal(new List<string> { "combo-fruit", "x 4", "击杀", "ghost3", "幽灵" }, Tips(view.comboTween));
        Assert.Equal(new List<string> { "fruit20", "+2000" }, Tips(view.scoreTween));
        Assert.Equal(new List<string> { "-15" }, Tips(view.hurtTweenSrc));
        // GameViewKillGhost(3, 2, ...) leaves the kill icon filled to 2/7 ≈ 0.2857.
        Assert.Equal(2f / 7f, view.killIocn.fillAmount, 4);
        Assert.True(view.killAlphaTween.enabled && view.killScaleTween.enabled);

        // Only the second entry is shown; it takes the first life group, and the second group
        // stays hidden.
        AvatarLifeViewVO[] lives = { new AvatarLifeViewVO(), new AvatarLifeViewVO(), new AvatarLifeViewVO() };
        lives[1].lifeShow = true; lives[1].lifeCurr = 60; lives[1].lifeMax = 100; lives[1].pos = new Vector3(100f, 50f, 0f); lives[1].distance = 15f;
        PortMgr.portUI.GameViewSetAvatarLife(lives);                      // LevelGameLogic.UpdateLifeList: the ghost in reach
        Assert.True(view.lifeGroupList[0].activeSelf);
        Assert.False(view.lifeGroupList[1].activeSelf);
        Assert.Equal(0.6f, view.lifeSprList[0].fillAmount, 4);
        // 60 of 100 life gives fill 0.6; at distance 15 the group's x scale is expected to be
        // 0.65.
        Assert.Equal(0.65f, view.lifeGroupList[0].transform.localScale.x, 4);

        PortMgr.portUI.GameViewShowLastRound();                           // ItemRoadEnd: the last round begins
        PortMgr.portUI.GameViewSetAttackTarget(true, new Vector3(120f, -40f, 0f));  // PlayerAvatar: a ghost in reach
        Assert.True(view.lastRoundObj.activeSelf && view.attackTarget.gameObject.activeSelf && view.attackAllowTween.enabled);
        Assert.Equal(new Vector3(120f, -40f, 0f), view.attackTarget.localPosition);
        // The speedup tween is off while an attack target is shown and comes back on once the
        // target is cleared.
        Assert.False(view.speedupItemTween.enabled);

        PortMgr.portUI.GameViewGhostReset(3, "幽灵");                     // ActTripFly: the ghost is back
        PortMgr.portUI.GameViewSetAttackTarget(false, Vector3.zero);
        Assert.False(view.attackTarget.gameObject.activeSelf || view.attackAllowTween.enabled);
        Assert.True(view.speedupItemTween.enabled);
        // The revive tip is added after the earlier ones and uses the second template: label,
        // sprite, label.
        Assert.Equal(new List<string> { "combo-fruit", "x 4", "击杀", "ghost3", "幽灵", "幽灵", "ghost3", "已复活" }, Tips(view.comboTween));

        PortMgr.portUI.GameViewRepeatTip(ItemRepeatType.banana, 1, new Vector3(50f, -100f, 0f));  // ItemRepeat: a banana taken
        RepeatTipItem banana = view.GetComponentInChildren<RepeatTipItem>();
        Assert.Equal("banana", banana.icon.spriteName);

        // 1.1 s is past repeatTime (0.5 s) and long enough for the float tips checked here to
        // finish.
        EngineHost.RunFor(1.1f);                                          // the tips float away, the banana flies to its count
        Assert.Empty(Tips(view.comboTween));
        Assert.Empty(Tips(view.scoreTween));
        Assert.False(banana.gameObject.activeSelf);
        Assert.Equal(new Vector3(-400f, 300f, 0f), banana.transform.localPosition);
    }

    [Fact]
    public void TheTimeLimitLevelCountsTheSecondsLeftOnTheGlassAndTheTimeStopSkillFreezesIt()
    {
        GameView view = OpenHud(1);                       // 雪山: 30 seconds for the first star
        Assert.True(view.m_timeglass.activeSelf);
        Assert.False(view.m_time.activeSelf);
        Assert.Equal("shijian", view.skill_skillIcon.spriteName);

        // 12.3 s of 30 used leaves 17.7, which shows as 18, and the glass does not pulse yet.
        PortMgr.portUI.GameViewSetTime(12.3f);
        Assert.Equal(new[] { "glass-1", "glass-8" }, Digits(view.m_timeglassUI));
        Assert.False(view.m_timeglassUI.GetComponent<TweenScale>().enabled);

        // 15.2 s used leaves 14.8, which shows as 15; past half of the 30 s, the glass scales and
        // fades.
        PortMgr.portUI.GameViewSetTime(15.2f);            // half the time gone: the glass pulses
        Assert.Equal(new[] { "glass-1", "glass-5" }, Digits(view.m_timeglassUI));
        Assert.True(view.m_timeglassUI.GetComponent<TweenScale>().enabled && view.m_timeglassUI.GetComponent<TweenAlpha>().enabled);

        PortMgr.portUI.GameViewSkillStopTime(false, 5f, 5f);   // SkillStopTime fires: the clock stops
        // Firing shows the ice and the skill point and hides the cooldown overlay.
        Assert.True(view.skill_ice.activeSelf && view.m_skillPoint.activeSelf && !view.skill_skillCD.gameObject.activeSelf);
        EngineHost.RunFor(2f);                                  // its spark flies off and goes out
        Assert.False(view.m_skillPoint.activeSelf);
        PortMgr.portUI.GameViewSkillStopTime(true, 10f, 10f);  // cooling down: the ice goes
        Assert.False(view.skill_ice.activeSelf);
        Assert.True(view.skill_disappear.activeSelf && view.skill_disappear.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void TheEnergyLevelHudShowsTheMetresRunAgainstTheStars()
    {
        GameView view = OpenHud(3);                       // stars at 500, 1000, 1500 m
        LevelCollectVO metres = new LevelCollectVO();
        metres.type = LevelStarType.Dist; metres.total = 1500;
        for (int frame = 0; frame < 60; frame++)          // LevelGameLogic.UpdateView
        {
            // curr climbs from 600 to 659, so after the last frame the meter reads 659.
            metres.curr = 600 + frame;
            PortMgr.portUI.GameViewSetCollect(new[] { metres });
            EngineHost.Step();
        }
        Assert.Equal(100f, view.m_stars[0].transform.localPosition.y, 3);
        // The second star's number shows 1000.
        Assert.Equal(new[] { "meter-num-1", "meter-num-0", "meter-num-0", "meter-num-0" }, Digits(view.m_starsNum[1]));
        Assert.Equal(new[] { "meter-num-6", "meter-num-5", "meter-num-9" }, Digits(view.m_meterNum));
        // The bar fills 659 / 1500 ≈ 0.439, checked to two places.
        Assert.Equal(659f / 1500f, view.m_progressBar.fillAmount, 2);
        // Only the first star (500 m) has been passed, so only its burst is shown.
        Assert.True(view.m_starsExplorsion[0].activeSelf);
        Assert.False(view.m_starsExplorsion[1].activeSelf);
    }
}
