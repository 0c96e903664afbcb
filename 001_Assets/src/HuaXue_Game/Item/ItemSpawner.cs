/*
 * A pickup that starts spawning once the player takes it while standing on a track chunk. It
 * spawns itemsToSpawn copies of nextItemsId, one every timeBetweenSpawns seconds, each
 * distanceBetweenItems further along the path. The items sway sideways on a sine wave whose width
 * grows from zero toward oscilationLength. Spawning stops when the count runs out, no chunk lies
 * ahead, or the track path changes, and the spawner then deactivates itself.
 */
using UnityEngine;

[System.Serializable]
public class ItemSpawnerProbability
{
	public string itemId;
	public float probability;
}

public class ItemSpawner : ItemPickup
{
	[DataSerializable]
	protected int itemsToSpawn = 10;
	[DataSerializable]
	protected float distanceBetweenItems = 10f;
	[DataSerializable]
	protected float oscilationLength = 2f;
	[DataSerializable]
	protected float oscilationFrequency = 1f;
	[DataSerializable]
	protected float timeBetweenSpawns = 0.15f;

	[DataSerializable]
	protected string nextItemsId;

	bool spawning;
	float spawningTime;
	int spawningItemsCouns;
	float spawningOscilationAngle;
	float spawningOscilationDeltaAngle;
	float spawningPositionY;
	Vector3 spawningPositionOffset;

	TrackChunkHitInfo spawningHitInfo;

	TrackPath spawnerPath;

	bool firstSpawn;

	// ----------------------------------------------
	// Serialization Section
	// ----------------------------------------------
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);
		dataSerializer.Serialize("itemsToSpawn", ref this.itemsToSpawn);
		dataSerializer.Serialize("distanceBetweenItems", ref this.distanceBetweenItems);
		dataSerializer.Serialize("oscilationLength", ref this.oscilationLength);
		dataSerializer.Serialize("oscilationFrequency", ref this.oscilationFrequency);
		dataSerializer.Serialize("timeBetweenSpawns", ref this.timeBetweenSpawns);
		dataSerializer.Serialize("nextItemsId", ref this.nextItemsId);
	}

	// ----------------------------------------------
	// Callbacks
	// ----------------------------------------------

	public override void Awake()
	{
		base.Awake();

		// Kept active after pickup so that Update can keep spawning.
		disableAfterCollected = false;
	}

	protected override void OnReset()
	{
		spawning = false;
		spawnerPath = null;
	}

	protected override void OnInit()
	{
		base.OnInit();

		// Remembered so that Update can stop spawning once the current path changes.
		spawnerPath = TrackManager.Instance.CurrentPath;

		SetSpawnedOnAir();

		PlaySpawnAnimation();
	}

	protected override void OnPickedUp(Avatar avatar)
	{
		base.OnPickedUp(avatar);

		if (avatar.IsPlayer)
		{
			spawningHitInfo = avatar.physics.lastChunkBelowHitInfo;

			if (spawningHitInfo.chunk != null)
			{
				spawning = true;
				firstSpawn = true;
				spawningItemsCouns = itemsToSpawn;
				// One full sine period over the run, e.g. frequency 1 and 10 items give 0.628
				// radians per item.
				spawningOscilationDeltaAngle = 2 * Mathf.PI * oscilationFrequency / itemsToSpawn;
				spawningOscilationAngle = 0;
				spawningTime = timeBetweenSpawns;
			}
		}
	}

	public override void Update()
	{
		base.Update();

        if (PauseManager.Pause) return;
		if (spawning)
		{
			spawningTime -= Time.deltaTime;

			if (TrackManager.Instance.CurrentPath == spawnerPath)
				AddItems();
			else
				spawning = false;

			if(!spawning) this.gameObject.SetActive(false);
		}
	}
	
	// ----------------------------------------------
	// Internal Section
	// ----------------------------------------------

	void AddItems()
	{
		// Several items may spawn in one long frame: with 0.15 s spacing, a 0.4 s frame takes the
		// timer from 0.15 to -0.25 and spawns two.
		while (spawningTime <= 0 && spawning)
		{
			if (firstSpawn)
			{
				// The height and the offset from the pickup waypoint are taken from the player
				// when the first item spawns, and kept for the whole run.
				firstSpawn = false;
				spawningPositionY = CharHelper.GetAvatarPosition().y;
				spawningPositionOffset = CharHelper.GetAvatarPosition() - spawningHitInfo.waypoint.position;
			}

			spawningTime += timeBetweenSpawns;

			spawningHitInfo = spawnerPath.GetChunkAheadInfo(spawningHitInfo.chunk, spawningHitInfo.waypoint.trackDistanceAbsolute, distanceBetweenItems);

			if (spawningHitInfo.chunk != null)
			{
				Vector3 spawningPosition;

				Vector3 normal = spawningHitInfo.waypoint.tangent;
				normal.y = 0;
				normal.Normalize();

				string	itemId = nextItemsId;

				// An empty id spawns nothing but still advances the angle and the count.
				if (itemId != "")
				{
					// The sway width grows linearly, e.g. 10 items and length 2 give 0 for the
					// first item and 1.8 for the last.
					float l = oscilationLength * (itemsToSpawn - spawningItemsCouns) / itemsToSpawn;
					spawningPosition = spawningHitInfo.waypoint.position + spawningPositionOffset + normal * l * Mathf.Sin(spawningOscilationAngle);

					spawningPosition.y = spawningPositionY;

					BaseItem it = ItemFactory.Instance.CreateItem(itemId, spawningPosition, Quaternion.identity, Vector3.one);
					if(it)
					{
						spawnerPath.GetChunkBehavior(spawningHitInfo.chunk).AddItem(it);
						if (it is ItemPickup)
						{
							ItemPickup itemPickup = (ItemPickup)it;
							itemPickup.SetSpawnedOnAir();
							itemPickup.PlaySpawnAnimation();
						}
					}
				}
				spawningOscilationAngle += spawningOscilationDeltaAngle;
			}
			else
				spawning = false;

			// Counted down even when no chunk was found.
			spawningItemsCouns--;

			if (spawningItemsCouns <= 0)
				spawning = false;
		}
	}
}
