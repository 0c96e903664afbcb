using UnityEngine;

// A meteor of the meteor shower. MeteorPool hands it out and WeatherMeteorShower places it in the sky, aimed at a
// point of targetChunk. It flies straight ahead until it reaches the track surface of that chunk, explodes there
// and, with createMeteorItem, leaves a meteor item on the chunk (explodingMeteorItemId, the one that blows up
// when the player comes near, with meteorItemExplodesWhenPlayerNear; meteorItemId otherwise).
// When the explosion is over, or when its chunk is gone, it goes back to the pool.
public class Meteor : MonoBehaviour
{
    public float speed = 150;
    public GameObject model;
    public ParticleSystem explosionParticleSystem;
    public float explosionTime = 2;
    public string meteorItemId = "";
    public string explodingMeteorItemId = "";

    [HideInInspector]
    public TrackChunk targetChunk;
    [HideInInspector]
    public bool createMeteorItem;
    [HideInInspector]
    public bool meteorItemExplodesWhenPlayerNear;

    private MeteorPool pool;
    private int type;
    private bool exploded;
    private float explosionTimer;
    private Transform trans;

    public int Type { get { return type; } }

    // called by MeteorPool when it hands the meteor out
    public void Launch(MeteorPool pool, int type)
    {
        trans = transform;
        this.pool = pool;
        this.type = type;
        targetChunk = null;
        createMeteorItem = false;
        meteorItemExplodesWhenPlayerNear = false;
        exploded = false;
        if (model)
            model.SetActive(true);
    }

    public void Update()
    {
        if (PauseManager.Pause)
            return;

        if (exploded)
        {
            explosionTimer -= Time.deltaTime;
            if (explosionTimer <= 0)
                pool.ReturnMeteor(this);
            return;
        }

        if (targetChunk == null || !TrackManager.IsInitialized() || !TrackManager.Instance.CurrentPath.IsChunkAlive(targetChunk))
        {
            pool.ReturnMeteor(this);
            return;
        }

        trans.position += trans.forward * speed * Time.deltaTime;

        TrackChunkHitInfo hitInfo = targetChunk.CalculateHitInfo(trans.position);
        if (Vector3.Dot(trans.position - hitInfo.hitPoint, hitInfo.hitNormal) <= 0)
            Explode(hitInfo);
    }

    private void Explode(TrackChunkHitInfo hitInfo)
    {
        exploded = true;
        explosionTimer = explosionTime;

        trans.position = hitInfo.hitPoint;
        if (model)
            model.SetActive(false);
        if (explosionParticleSystem)
            explosionParticleSystem.Play();

        if (createMeteorItem)
        {
            string itemId = meteorItemExplodesWhenPlayerNear ? explodingMeteorItemId : meteorItemId;
            TrackChunkBehavior chunkBehavior = TrackManager.Instance.CurrentPath.GetChunkBehavior(targetChunk);
            if (chunkBehavior != null && !string.IsNullOrEmpty(itemId))
            {
                BaseItem item = ItemFactory.Instance.CreateItem(itemId, hitInfo.hitPoint, Quaternion.LookRotation(hitInfo.hitForward, hitInfo.hitNormal), Vector3.one, false);
                if (item != null)
                    chunkBehavior.AddItem(item);
            }
        }
    }
}
