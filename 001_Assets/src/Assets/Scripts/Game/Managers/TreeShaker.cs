using System.Collections.Generic;
using UnityEngine;

// Shakes a tree that an avatar runs into (the item it hit just before bouncing off): the tree sways away from the
// player around its base, less and less, and snow falls off its top. Only the items in shakeableItemIds shake
// (the trees of the caves); a tree going back to the pool stops shaking and gets its rotation back.
public class TreeShaker : MonoBehaviour
{
	private class ShakingItem
	{
		public BaseItem item;
		public Quaternion baseRotation;
		public Vector3 axis;
		public float time;
	}

	public string[] shakeableItemIds = new string[] { "tree" };
	public float shakeDuration = 1.2f;			// seconds
	public float shakeAngle = 6f;				// degrees at the first swing
	public float shakeFrequency = 3f;			// swings per second
	public float snowHeight = 4f;				// height of the falling snow above the tree's base

	private static TreeShaker instance;

	private List<ShakingItem> shakingItems = new List<ShakingItem>();

	public static TreeShaker Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(TreeShaker)) as TreeShaker;
				if (instance == null)
					instance = new GameObject("TreeShaker").AddComponent<TreeShaker>();
			}
			return instance;
		}
	}

	public void Awake()
	{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Debug.LogError("Two instances of the same singleton '" + this + "'");
	}

	public void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// shakes item if it is a tree; true when it shakes
	public bool TryShakeItem(BaseItem item, bool isPlayer)
	{
		if (item == null || System.Array.IndexOf(shakeableItemIds, item.itemId) < 0)
			return false;

		Transform itemTransform = item.transform;

		ShakingItem shaking = shakingItems.Find(s => s.item == item);
		if (shaking == null)
		{
			shaking = new ShakingItem();
			shaking.item = item;
			shaking.baseRotation = itemTransform.rotation;
			shakingItems.Add(shaking);
		}
		shaking.time = 0;

		// sway away from the player
		Vector3 away = itemTransform.position - CharHelper.GetAvatarPosition();
		away.y = 0;
		shaking.axis = Vector3.Cross(Vector3.up, away);
		if (shaking.axis.sqrMagnitude < 0.0001f)
			shaking.axis = itemTransform.right;
		shaking.axis.Normalize();

		ParticleSystemManager.Instance.PlayMediumSnowSplash(itemTransform.position + Vector3.up * snowHeight, isPlayer);
		return true;
	}

	public void Update()
	{
		if (PauseManager.Pause)
			return;

		for (int i = shakingItems.Count - 1; i >= 0; i--)
		{
			ShakingItem shaking = shakingItems[i];
			BaseItem item = shaking.item;

			if (item == null || item.inPool || !item.gameObject.activeInHierarchy)
			{
				if (item != null)
					item.transform.rotation = shaking.baseRotation;
				shakingItems.RemoveAt(i);
				continue;
			}

			shaking.time += Time.deltaTime;
			if (shaking.time >= shakeDuration)
			{
				item.transform.rotation = shaking.baseRotation;
				shakingItems.RemoveAt(i);
				continue;
			}

			float fade = 1f - shaking.time / shakeDuration;
			float angle = shakeAngle * fade * Mathf.Sin(2f * Mathf.PI * shakeFrequency * shaking.time);
			item.transform.rotation = Quaternion.AngleAxis(angle, shaking.axis) * shaking.baseRotation;
		}
	}
}
