/*
 * Pooled track item base. Awake caches the transform, renderers and editable-transform defaults,
 * and Init starts particles and computes world bounds for big objects. ReturnToPool resets state
 * and hands the item to ItemPool, and RemovedFromPool clears the flag when the item is reused.
 * Avatar contact goes through HitByAvatar, ExitByAvatar and DestroyByAvatar, which call protected
 * virtual hooks that subclasses override. Collider toggling, distance-gated sound with one looping
 * channel, and an editor helper that gathers mesh and material data make up the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseItem : MonoBehaviour, IDataSerializable {

	public float time;
	public int trackCount = 0;//Segment label

	public string itemId;

	public bool bigObject = false;
	public Bounds bigObjectBounds;
	public int maxDismemberment = 1; // max per dismemberment type

	public ParticleSystem[] particleSystems;
	public Collider[] colliders;

	[HideInInspector]
	public TrackChunkBehavior attachedChunk = null;



	public bool CollidersEnabled
	{
		get { return collidersEnabled; }
	}

	public bool destroyableByAvatar;
	public bool symmetric;

	public ItemType itemType;
	public ItemGoreType goreType;
	public AvatarDeathType deathType;

	public Transform[] editableTransforms;
	public bool editableTransformsKeepWorldPosition;

	public float spanwerCheckRadius;
	public Vector3 spanwerCheckOffset;
	public float spawnerMinSidewallDistance = 1; 
	public Vector3 spawnerOffset;

	public SegmentItemReferenceType editorType = SegmentItemReferenceType.Default;

	[HideInInspector]
	public Transform trans;

	private ItemReferenceEditableTransform[] defaultEditableTransforms;
	private bool usingFogShader;

	public bool handlePrefabInEditor;
	public bool allowChildsManipulationInEditor;

	public virtual void Awake () {
		trans = transform;

		// Snapshots the editable transforms' starting values so LoadEditableTransforms can restore
		// them later.
		if (editableTransforms != null && editableTransforms.Length > 0) {
			defaultEditableTransforms = new ItemReferenceEditableTransform[editableTransforms.Length];
			for (int i = 0; i < editableTransforms.Length; i++) {
				defaultEditableTransforms[i] = new ItemReferenceEditableTransform();
				defaultEditableTransforms[i].CopyFrom(editableTransforms[i]);
			}
		}

		//关闭不需要的阴影
		cachedRenderers = GetComponentsInChildren<Renderer>(true);
		// Casting shadows is turned off on every renderer, including inactive ones; receiving
		// shadows stays on only for ShowScore items.
		for (int i = 0; i < cachedRenderers.Length; ++i)
		{
			cachedRenderers[i].castShadows = false;
			if (itemType != ItemType.ShowScore)
			cachedRenderers[i].receiveShadows = false;
		}

		OnAwake();
	}

	public virtual void OnAwake() { }

	public virtual void Serialize(DataSerializer dataSerializer) {}

	public virtual void LoadDefaultParameters() {
	}

	public void LoadEditableTransforms(ItemReferenceEditableTransform[] newTransforms) {
		// Each slot takes the matching entry of newTransforms, or else the Awake snapshot, e.g. 2
		// new entries for 3 transforms restores the third to its default. A null or empty editable
		// array makes this do nothing.
		if (editableTransforms != null && editableTransforms.Length > 0) {
			for (int i = 0; i < editableTransforms.Length; i++) {
                if (newTransforms != null && i < newTransforms.Length) newTransforms[i].CopyTo(editableTransforms[i]);
				else {
                    if (defaultEditableTransforms != null) defaultEditableTransforms[i].CopyTo(editableTransforms[i]);
                }
			}
		}
	}

	public void Init() {
		OnInit();
		for (int i = 0; i < particleSystems.Length; i++) particleSystems[i].Play();

		if (bigObject) {
			// The local bounds center is scaled by localScale and added to the position, e.g.
			// position (10,0,0), center (0,1,0) and scale 2 give center (10,2,0) and a doubled
			// size. Rotation is not applied.
			bigObjectBoundsWorld = MathUtils.NewBounds(transform.position + Vector3.Scale(bigObjectBounds.center, transform.localScale), Vector3.Scale(bigObjectBounds.size, transform.localScale));
		}
	}

	public void DisableColliders() {
		// The flag skips work on repeated calls and backs CollidersEnabled; items start with their
		// colliders counted as enabled.
		if (collidersEnabled) {
			collidersEnabled = false;

			if (colliders != null) {
				for (int i = 0; i < colliders.Length; i++) {
					colliders[i].enabled = false;
				}
			}
		}
	}

	public void EnableColliders() {
		if (!collidersEnabled) {
			collidersEnabled = true;

			if (colliders != null) {
				for (int i = 0; i < colliders.Length; i++) {
					if (colliders[i] == null) {
						Debug.LogError(name + " Item colliders is null");
					}
					else colliders[i].enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Runs from ReturnToPool. It clears the chunk link and segment label, stops and clears
	/// particles, stops any looping sound, then calls the subclass hook.
	/// </summary>
	void Reset() {
		trackCount = 0;
		attachedChunk = null;
		for (int i = 0; i < particleSystems.Length; i++) {
			particleSystems[i].Stop();
			particleSystems[i].Clear();
		}

		if (fxLoopChannel != null) {
			fxLoopChannel.Stop();
			fxLoopChannel = null;
			fxLoopChannelLastPlayTime = 0;
		}

		OnReset();
	}

	protected virtual void OnInit() {

	}

	protected virtual void OnReset() {

	}

	public void RandomizeAttributes(DortanorRandom rnd) {
		OnRandomizeAttributes(rnd);
	}

	protected virtual void OnRandomizeAttributes(DortanorRandom rnd) {

	}

	public void HitByAvatar(Avatar avatar, Collider collider) {
        // Hits are ignored once a versus match has ended.
        if (VersusMgr.instance && VersusMgr.instance.GetState() == VersusState.end)
        {
            return;
        }
        // Hole items record their death type on the avatar before the subclass reacts.
        if (itemType == ItemType.Hole) avatar.flags.deathType = deathType;
        OnHitByAvatar(avatar, collider);
    }

    protected virtual void OnHitByAvatar(Avatar avatar, Collider collider) {
	}

	protected virtual void OnExitByAvatar(Avatar avatar) {

	}

	public void ExitByAvatar(Avatar avatar) {
		OnExitByAvatar(avatar);
	}

	void OnDrawGizmos()
	{
        //Draw floor under my item for better visibility
        if (isDrawFloor)
        {
            Gizmos.color = (Color)new Color32(160, 64, 160, 200);
            Gizmos.DrawCube(transform.position - new Vector3(0, 0.01f, 0), new Vector3(4, 0.02f, 4));
        }
    }

    bool collidersEnabled = true;
    public void DecreaseReference()
    {
        ReturnToPool();
    }

    public bool isDrawFloor = true;
    int count = 0;

    protected void ReturnToPool() {
		// inPool keeps the same instance from being returned twice, and RemovedFromPool clears it
		// when the pool hands the item out again.
		if (!inPool) {
			Reset();
			inPool = true;
			ItemPool.Instance.ReturnInstance(this);
		}
	}

	public void RemovedFromPool()
	{
		inPool = false;
	}

	protected void DispatchItemDestroyedEvent() {
    }

    public void DestroyByAvatar(Avatar avatar)
	{
		// The destruction effect plays for any avatar; sound, camera shake and the event happen
		// only for the player.
		ParticleSystemManager.Instance.PlayItemDestroyedByAvatarEffect(this.transform.position, avatar, goreType);

        if (avatar.IsPlayer) {
            // Play fx
            SoundManager.Instance.PlayFx(SndIdInGame.crash);

            // Camera shake
            CameraFollowPlayer.Instance.MediumCameraShake(0.5F);

            // Notify with an event
            DispatchItemDestroyedEvent();
        }

		RemoveFromChunk();
	}

	public Bounds GetWorldBounds() {
		// Filled only by Init on bigObject items; otherwise it stays a default Bounds.
		return bigObjectBoundsWorld;
	}

	public void RemoveFromChunk() {
		if (attachedChunk != null) attachedChunk.RemoveItem(this);
	}

	public void SwitchToFogShader() {
	}

	public void SwitchToDefaultShader() {
	}

	protected void PlayFxIfPlayerClose<T>(T sndId, float closeDistance = 100) {
		PlayFxIfPlayerClose(sndId, transform, closeDistance);
	}

	protected void PlayFxIfPlayerClose<T>(T sndId, Transform transToFollow, float closeDistance = 100) {
		// Compares squared distances, e.g. the default 100 becomes 10000.
		if ((CharHelper.GetAvatarPosition() - transToFollow.position).sqrMagnitude < closeDistance * closeDistance) SoundManager.Instance.PlayFx(sndId, transToFollow);
	}

	protected void PlayFxLoopIfPlayerClose<T>(T sndId, float closeDistance = 100) {
		PlayFxLoopIfPlayerClose(sndId, transform, closeDistance);
	}

	protected void PlayFxLoopIfPlayerClose<T>(T sndId, Transform transToFollow, float closeDistance = 100) {

		// Runs at most once every 0.5 s, so a caller that runs every frame only starts or stops
		// the loop at that rate.
		if (Time.time < fxLoopChannelLastPlayTime + 0.5F) return;

		fxLoopChannelLastPlayTime = Time.time;

		bool playerIsClose = (CharHelper.GetAvatarPosition() - transToFollow.position).sqrMagnitude < closeDistance * closeDistance;

		// One channel per item fades in when the player comes close, and fades out and is released
		// when they move away.
		if (fxLoopChannel == null) {
			// Create sound
			if (playerIsClose) {
				fxLoopChannel = SoundManager.Instance.PlayFx(sndId, transToFollow);
				if (fxLoopChannel != null) fxLoopChannel.FadeIn(0.5F);
			}
		}
		else {
			// Destroy sound
			if (!playerIsClose) {
				// Release channel
				if (fxLoopChannel != null) fxLoopChannel.FadeOut(0.5F);
				fxLoopChannel = null;
			}
		}
	}

	protected void StopFxLoop() {
		if (fxLoopChannel != null) {
			fxLoopChannel.Stop();
			fxLoopChannel = null;
			fxLoopChannelLastPlayTime = 0;
		}
	}

	public bool inPool;

	private SoundChannel fxLoopChannel;
	private float fxLoopChannelLastPlayTime;

	private Bounds bigObjectBoundsWorld;

	/// <summary>
	/// 缓存render组件(包括关闭的render)
	/// </summary>
	private Renderer[] cachedRenderers;

	public void ForceTextureLoad()
	{
		// Relies on cachedRenderers from Awake, and requests the native ID of each shared
		// material's main texture.
		for (int i = 0; i < cachedRenderers.Length; i++)
			if (cachedRenderers[i].sharedMaterial.mainTexture)
				cachedRenderers[i].sharedMaterial.mainTexture.GetNativeTextureID();
	}

	List<MeshItemVO> itemVOList = new List<MeshItemVO>(); 
	public MeshItemVO[] meshItemList;

	/// <summary>
	/// Walks the hierarchy depth-first and records each MeshRenderer with its MeshFilter's shared
	/// mesh and its materials. Material names are joined with underscores, e.g. A and B give "A_B".
	/// meshItemList is rebuilt after each addition.
	/// </summary>
	void nextTr(Transform tr) {

		MeshRenderer meshRenderer = tr.GetComponent<MeshRenderer>();
		if (meshRenderer != null) {
			MeshItemVO itemVO = new MeshItemVO();
			itemVO.meshRenderer = meshRenderer;
			itemVO.mesh = tr.GetComponent<MeshFilter>().sharedMesh;
			itemVO.materialList = meshRenderer.sharedMaterials;
			for(int i=0;i < itemVO.materialList.Length; i++){
				if(i != 0){
					itemVO.materialName += "_";
				}
				itemVO.materialName += itemVO.materialList[i].name;
			}
			itemVOList.Add (itemVO);
			meshItemList = itemVOList.ToArray ();
		}

		foreach(Transform target in tr){
			nextTr (target);
		}
	}

	[DortanorInspector(label = "性能逻辑（程序用）", method = "LoopModel")]
	public bool loopModelBln;
	/// <summary>
	/// Clears earlier results first so repeated runs don't duplicate entries.
	/// </summary>
	public void LoopModel(){
		itemVOList.Clear ();
		nextTr (transform);
	}
}
