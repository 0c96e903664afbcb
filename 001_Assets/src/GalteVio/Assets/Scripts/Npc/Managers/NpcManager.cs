/*
 * Tracks the NPC avatars in play and serves speed and AI settings for them. Spawning borrows an
 * avatar from NpcPool, places it at a transform or at the start of the last track chunk, resets it
 * and lists it in activeNpcs; death or Reset hands avatars back to the pool. The singleton section
 * finds the scene object on demand and runs Initialize once per lifetime, through Awake or
 * Instance, whichever comes first.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.VO;

public class NpcManager : MonoBehaviour
{
	#region Singleton pattern

	protected static bool setToNullAfterDestroy = true;

	/// <summary>
	/// Starting as destroyed and uninitialized lets the first Awake or Instance access claim an
	/// object and initialize it.
	/// </summary>
	private static bool destroyed = true;
	private static bool initializedAtLeastOnce = false;
	private static bool needInitialization = true;
    private const float STARTUP_DELAY = 1.0f;

	protected bool Destroyed
	{
		get{ return destroyed; }
	}


	// Setup default instance
	private static NpcManager instance;


	/** Setup instance */
	public void Awake()
	{
		// A second live object only logs an error; the first one remains the instance.
		if (instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if (instance != this)
			if (instance != this) Debug.LogError("Two instances of the same singleton '" + this + "'");
		
		if (needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}

	/** Something to set up when this is initialized */
	protected void Initialize() { }

	/** Tear things down when destroyed */
	protected void Destroy() { }

	/** Make sure singleton gets destroyed */
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		if (setToNullAfterDestroy) instance = null;
	}

	/** Return instance handle for this singleton */
	public static NpcManager Instance
	{
		get
		{
			if (instance == null || destroyed || needInitialization)
			{
							if (instance == null || destroyed)
						{
							NpcManager instanceHandle = FindObjectOfType(typeof(NpcManager)) as NpcManager;
							if (instanceHandle != null)
							{
								instance = instanceHandle;
								destroyed = false;
							}
						}

				if (instance != null && !destroyed)
				{
					if (needInitialization)
					{
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				}
				else
				{
					// Logged only before any initialization; after a teardown the remaining
					// handle, usually null, is returned silently.
					if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton NpcManager");
				}
			}

			return instance;
		}
	}

	/** Dispose of singleton */
	public static void Dispose()
	{
		// The handle clears at once; the flags reset only when Unity later runs OnDestroy on the
		// object.
		if (instance != null && !destroyed)
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	/** Test if singleton is created and ready for use */
	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}

	public static bool IsAvailable()
	{
		return IsInitialized() ||
			FindObjectOfType(typeof(NpcManager)) != null;
	}
	

	#endregion
    public List<NpcAvatar> activeNpcs = new List<NpcAvatar>();
    public NpcSpeedVO[] npcSpeedData;
    public float[] npcAILevel;

    /// <summary>
    /// An index at or past the end falls back to entry 0; with three entries, index 5 gives entry
    /// 0.
    /// </summary>
    public NpcSpeedVO GetNpcSpeedData(int speedInd)
    {
        if (speedInd >= Instance.npcSpeedData.Length)
        {
            speedInd = 0;
        }
        return Instance.npcSpeedData[speedInd];
    }

    /// <summary>
    /// The enum's integer value is the index, so npcAILevel must follow NpcIALevel's order.
    /// </summary>
    public float GetNpcAI(NpcIALevel level)
    {
        return npcAILevel[(int)level];
    }

    public void Reset()
    {

        // Walking backwards keeps the unvisited indexes valid while RemoveNpc shrinks the list.
        for (int i = activeNpcs.Count - 1; i >= 0; i--)
        {

            RemoveNpc(activeNpcs[i]);
        }

    }
    /// <summary>
    /// NpcPool maps NPCNone to NPC0; null comes back when there is no last chunk or no free avatar.
    /// </summary>
    private NpcAvatar AddNpc()
    {
        Vector3 position;
        Quaternion rotation;

        if (GetValidRandomNpcPosition(out position, out rotation))
        {
            return AddNpc(position, rotation, NpcType.NPCNone);
        }

        return null;
    }

    public NpcAvatar AddNpc(Transform tr, NpcType npcType)
    {
        return AddNpc(tr.position, tr.rotation, npcType);
    }


    private NpcAvatar AddNpc(Vector3 position, Quaternion rotation, NpcType type)
    {
        NpcAvatar npc = NpcPool.Instance.GetNpcAvatar(type);

        if (npc)
        {
            npc.trans.position = position;
            npc.trans.rotation = rotation;
            npc.Reset(true, true);
            activeNpcs.Add(npc);
        }
        return npc;
    }

    /// <summary>
    /// List.Remove ignores an absent avatar, but ReturnNpc still pools it, so each avatar must come
    /// here only once.
    /// </summary>
    private void RemoveNpc(NpcAvatar npc)
    {
        activeNpcs.Remove(npc);
        NpcPool.Instance.ReturnNpc(npc);
    }

    public void OnNpcDied(NpcAvatar npc)
    {
        RemoveNpc(npc);
    }

    private bool GetValidRandomNpcPosition(out Vector3 position, out Quaternion rotation)
    {

        position = Vector3.zero;
        rotation = Quaternion.identity;

        // The outputs stay at origin and identity unless the current path has a last chunk, whose
        // start pose TrackManager then supplies.
        TrackChunkBehavior chunkBehavior = TrackManager.Instance.CurrentPath.GetLastChunkBehavior();

        if (chunkBehavior != null)
        {

            TrackChunk chunk = chunkBehavior.chunk;

            TrackManager.Instance.GetStartPosition(chunk, out position, out rotation);

            return true;
        }

        return false;
    }

}
