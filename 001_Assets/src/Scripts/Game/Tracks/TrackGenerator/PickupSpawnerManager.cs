/*
 * Replaces spawner placeholders on the generated track with concrete item ids. Each id is drawn at
 * random by weight, and at least minDistanceBetweenSpawners of track must lie between two placed
 * items. The only state is nextSpawnDistance: each successful pick moves it forward, and Reset
 * moves it back when generation restarts.
 */
using UnityEngine;

/// <summary>
/// 赛道上生成器道具 (ItemType.Spawner) 的占位在这里换成具体的道具: 按配置的概率 (spawners) 挑一个,
/// 两个之间沿赛道至少隔 minDistanceBetweenSpawners; 离上一个太近的占位不放东西 (返回 "").
/// 放在游戏场景里, 由 TrackGenerator 在生成赛道物品时调用.
/// </summary>
public class PickupSpawnerManager : MonoBehaviour
{
	private static PickupSpawnerManager instance;

	public static PickupSpawnerManager Instance
	{
		get
		{
			if(instance == null)
				instance = FindObjectOfType(typeof(PickupSpawnerManager)) as PickupSpawnerManager;

			return instance;
		}
	}

	// 可以放的道具和各自的概率 (权重)
	public ItemSpawnerProbability[] spawners;
	// 两个道具之间沿赛道的最小距离
	public float minDistanceBetweenSpawners = 500f;

	// 下一个道具最早可以出现的赛道距离
	private float nextSpawnDistance;

	public void Awake()
	{
		instance = this;
	}

	public void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	/// <summary>
	/// 赛道从 startDistance 开始重新生成: 从那里起就可以放道具
	/// </summary>
	public void Reset(float startDistance)
	{
		nextSpawnDistance = startDistance;
	}

	/// <summary>
	/// 这个占位 (在 chunk 上) 换成哪个道具; "" 表示这里不放
	/// </summary>
	public string GetNextItemId(ItemReference itemReference, TrackChunk chunk)
	{
		// Absolute track position of the placeholder. For example, absoluteDistance 1000,
		// trackDistance 0.25 and Length 200 give 1050, so with the default gap of 500 the next
		// item may appear from 1550.
		float distance = chunk.absoluteDistance + itemReference.trackDistance * chunk.Length();
		if(distance < nextSpawnDistance)
			return "";

		string itemId = SelectItemId();
		// An empty pick leaves the distance where it was, so the next placeholder can try again.
		if(itemId != "")
			nextSpawnDistance = distance + minDistanceBetweenSpawners;

		return itemId;
	}

	private string SelectItemId()
	{
		if(spawners == null)
			return "";

		float total = 0f;
		for(int i = 0; i < spawners.Length; i++)
		{
			if(spawners[i].probability > 0f && !string.IsNullOrEmpty(spawners[i].itemId))
				total += spawners[i].probability;
		}
		if(total <= 0f)
			return "";

		// Weighted draw: weights 1 and 3 give a total of 4, and r = 2.5 stays at 1.5 after the
		// first entry and drops below zero on the second. If r never drops below zero, the last
		// usable id is returned.
		float r = Random.value * total;
		string last = "";
		for(int i = 0; i < spawners.Length; i++)
		{
			if(spawners[i].probability <= 0f || string.IsNullOrEmpty(spawners[i].itemId))
				continue;

			last = spawners[i].itemId;
			r -= spawners[i].probability;
			if(r < 0f)
				return last;
		}
		return last;
	}
}
