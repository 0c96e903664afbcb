/*
 * Exercises the helper library: the two object pools, the seeded random generator, the sound
 * manager's volume, the render queue manager, and the scene loader that passes through a loading
 * scene behind a camera fade. The pool test uses the nested Card, which counts the items it
 * creates and records show and hide calls. The engine-driven tests advance frames through
 * EngineHost and read the singletons reached through DortanorInstanceEasy.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DortanorTests
{
    /// <summary>
    /// Card is both the pool's factory and its item. CreatItem counts and returns a fresh card, and
    /// OnShow and OnHide set shown, so a test can tell which call the pool made last.
    /// </summary>
    class Card : IDortanorPoolCreat<Card>, IDortanorPoolItem<Card>
    {
        public static int created;
        /// <summary>
        /// Each card owns its own flag instance, returned through flag, for the pool's bookkeeping.
        /// </summary>
        public readonly DortanorPoolItemFlag poolFlag = new DortanorPoolItemFlag();
        public bool shown;
        public DortanorPoolItemFlag flag { get { return poolFlag; } }
        public Card CreatItem() { created++; return new Card(); }
        public void OnCreat() { }
        public void OnShow() { shown = true; }
        public void OnHide() { shown = false; }
    }

    [Fact]
    public void PoolsHandOutHiddenItemsBeforeCreatingNewOnes()
    {
        DortanorPoolEasy<Card> easy = new DortanorPoolEasy<Card>();
        easy.SetPoolCreat(new Card());
        Card a = easy.ShowItem();
        easy.HideItem(a);
        // A hidden item is handed out again before a new one is made. With none hidden, the next
        // ShowItem creates another card.
        Assert.Same(a, easy.ShowItem());
        Assert.NotSame(a, easy.ShowItem());

        DortanorPoolManager<Card> pool = new DortanorPoolManager<Card>();
        pool.InitItem(new Card());
        Card first = pool.ShowItem();
        Card second = pool.ShowItem();
        Assert.NotSame(first, second);
        Assert.Equal(2, pool.GetShowItemCount());
        // With two cards shown, hiding one calls its OnHide and leaves one hidden. The next
        // ShowItem returns that same card, so the pool still holds two items in all.
        pool.HideItem(first);
        Assert.False(first.shown);
        Assert.Equal(1, pool.GetHideItemCount());
        Assert.Same(first, pool.ShowItem());
        Assert.Equal(2, pool.GetItemCount(0));
    }

    [Fact]
    public void RandomRepeatsItsSequenceForOneSeed()
    {
        // Both generators share the seed 1234, so the same five Range(0, 100) draws must come out
        // of each.
        DortanorRandom a = new DortanorRandom(1234);
        DortanorRandom b = new DortanorRandom(1234);
        List<int> first = new List<int>();
        for (int i = 0; i < 5; i++) first.Add(a.Range(0, 100));
        for (int i = 0; i < 5; i++) Assert.Equal(first[i], b.Range(0, 100));
        // Reset goes back to the seed, so the first draw after it repeats the first draw before
        // it.
        a.Reset();
        Assert.Equal(first[0], a.Range(0, 100));
        // value is a float within 0 to 1.
        Assert.InRange(a.value, 0f, 1f);
    }

    [Fact]
    public void SoundVolumeIsKeptForTheNextInstance()
    {
        StartedGame.Ensure();
        DortanorInstanceEasy<DortanorSoundManager>.instance.soundVolume = 0.4f;
        // After the instance is destroyed, the next access gives a new instance that still reads
        // 0.4, so the volume outlives the destroyed object.
        DortanorInstanceEasy<DortanorSoundManager>.instance.Destroy();
        Assert.Equal(0.4f, DortanorInstanceEasy<DortanorSoundManager>.instance.soundVolume);
    }

    [Fact]
    public void RenderQueuesAreHandedOutPerMaterialAndCleared()
    {
        // A clear component is in the scene before the models register with the manager.
        new GameObject("clear").AddComponent<DortanorRenderQueueClear>();
        Material snow = new Material { name = "snow" };
        Material ice = new Material { name = "ice" };
        Renderer[] renderers = new Renderer[3];
        Material[] materials = { snow, ice, snow };
        for (int i = 0; i < 3; i++)
        {
            GameObject go = new GameObject("model" + i);
            renderers[i] = go.AddComponent<Renderer>();
            renderers[i].sharedMaterial = materials[i];
            go.AddComponent<DortanorRenderQueueModel>();
        }
        // One frame lets the models register. The first material name gets 3001 and the next
        // distinct name 3002, while the second snow model reuses 3001. The model component turns
        // itself off afterwards.
        EngineHost.Step();
        Assert.Equal(3001, snow.renderQueue);
        Assert.Equal(3002, ice.renderQueue);
        Assert.False(renderers[0].GetComponent<DortanorRenderQueueModel>().enabled);

        // A second clear resets the queues handed out, so ice asked for again from base 3000 gets
        // 3001 instead of 3002.
        new GameObject("clear again").AddComponent<DortanorRenderQueueClear>();
        Assert.Equal(3001, DortanorInstanceEasy<DortanorRenderQueueManager>.instance.GetQueue(3000, "ice"));
    }

    [Fact]
    public void SceneLoaderGoesThroughTheLoadingSceneAndTheCameraFade()
    {
        List<string> scenes = new List<string>();
        // Collects scene names in load order; the handler is removed at the end so later tests
        // don't add to this list.
        EngineHost.SceneLoaded += scenes.Add;
        GameObject old = new GameObject("in the old scene");
        DortanorSceneLoader loader = DortanorInstanceEasy<DortanorSceneLoader>.instance;
        // LoadScene goes to "Loading" first. A frame later that scene has loaded, the old scene's
        // object is destroyed, and a camera fade is partly shown.
        loader.LoadScene("Loading", "Game");
        EngineHost.Step();
        Assert.Equal(new[] { "Loading" }, scenes);
        Assert.True(old == null);
        DortanorCameraFade fade = Object.FindObjectOfType<DortanorCameraFade>();
        Assert.True(fade.alpha > 0f);
        // Within 100 frames the target scene follows. Progress then reads 1 and lastScene names
        // it; a further second removes the fade object.
        Assert.True(EngineHost.RunUntil(() => scenes.Count == 2, 100));
        Assert.Equal("Game", scenes[1]);
        Assert.Equal(1f, loader.progress);
        Assert.Equal("Game", loader.lastScene);
        EngineHost.RunFor(1f);
        Assert.True(fade == null);
        EngineHost.SceneLoaded -= scenes.Add;
    }
}
