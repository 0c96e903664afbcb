/*
 * Holds the reward tables and hands out Reward entries: mystery boxes use a random or
 * editor-forced index into MysteryBoxRewards, and level bonuses map a 1-based level onto
 * LevelUpRewards, with a generated fallback. Access goes through Instance, which finds the scene
 * component on demand and runs Initialize once per lifetime. The static flags are shared by every
 * RewardsManager component. Entries are returned by reference, so a caller that edits a Reward
 * changes the table itself.
 */
using System;
using Dortanor;
using UnityEngine;

public class RewardsManager : MonoBehaviour
{
	[Serializable]
	public class Reward
	{
		public RewardType Type;

		/// <summary>
		/// Gives only one of two fixed markers. The item-not-found marker is used when Type is one
		/// of the seven item-like kinds and TextId is null or empty. The bad-text marker is used in
		/// every other case, including any non-empty TextId.
		/// </summary>
		public string Name
		{
			get
			{
				string result = string.Empty;
				if ((Type == RewardType.Scarf || Type == RewardType.Clover || Type == RewardType.SafetySpring || Type == RewardType.NOT_USED_Resurrect || Type == RewardType.Shield || Type == RewardType.EarlyStart || Type == RewardType.ShopItem) && (TextId == null || TextId == string.Empty))
				{
					result = "!ITEM_NOT_FOUND!";
				}
				else
				{
					result = "!BAD_TEXT!";
				}
				return result;
			}
		}

		public string Locale;

		public string TextId;

		public Vector3 IconPos = Vector3.zero;

		public Vector3 IconScale = Vector3.one;

		public Quaternion Rotation = Quaternion.AngleAxis(15f, Vector3.right);

		public int ItemId;

		public int Count;

		public Reward()
		{
		}

		/// <summary>
		/// ItemId -1 marks an entry with no shop item, which matches the default shopItemId of
		/// AddRewardToInventory.
		/// </summary>
		public Reward(RewardType type, string locale, string textId, int count)
		{
			Type = type;
			TextId = textId;
			Locale = locale;
			ItemId = -1;
			Count = count;
		}

		public Reward(RewardType type, string locale, string textId, int itemId, int count)
		{
			Type = type;
			TextId = textId;
			Locale = locale;
			ItemId = itemId;
			Count = count;
		}

		/// <summary>
		/// Unlike the four-argument form, this sets ItemId to 0 rather than -1, and Count to 0.
		/// </summary>
		public Reward(RewardType type, string locale, string textId)
		{
			Type = type;
			TextId = textId;
			Locale = locale;
			ItemId = 0;
			Count = 0;
		}
	}

	public enum RewardType
	{
		None = -1,
		Skullies = 0,
		Bucks = 1,
		ShopItem = 2,
		ExtraLife = 3,
		Shield = 4,
		BonusCap = 5,
		NOT_USED_Resurrect = 7,
		SafetySpring = 8,
		Clover = 9,
		Scarf = 10,
		EarlyStart = 0xB
	}

	private const int SKULLIES_REWARD = 1000;

	private const string SKULLIES_TEXT_ID = "Skullies";

	private const int SKULLIES_REWARD_AFTER_LEVEL_30 = 7000;

	public string Locale = "Rewards";

	public Reward[] MysteryBoxRewards;

	public Reward[] LevelUpRewards;

	public int LifeItemId = 111;

	private static RewardsManager instance;

	protected static bool setToNullAfterDestroy = true;

	private static bool destroyed = true;

	private static bool initializedAtLeastOnce = false;

	private static bool needInitialization = true;

	protected bool Destroyed
	{
		get
		{
			return destroyed;
		}
	}

	/// <summary>
	/// Takes the singleton slot when it is empty or marked destroyed. A second live component only
	/// logs an error, and the first one stays as Instance.
	/// </summary>
	public void Awake()
	{
		if (instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if (instance != this)
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		if (needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}

	protected void Destroy()
	{
	}

	/// <summary>
	/// The flags are static, so destroying any RewardsManager component marks the singleton
	/// destroyed and due for re-initialization.
	/// </summary>
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		if (setToNullAfterDestroy)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Recovers a missing or destroyed slot by searching the scene, then runs Initialize once. The
	/// error is logged only if no instance was ever initialized, and null can still be returned.
	/// </summary>
	public static RewardsManager Instance
	{
		get
		{
			if (instance == null || destroyed || needInitialization)
			{
				if (instance == null || destroyed)
				{
					RewardsManager rewardsManager = UnityEngine.Object.FindObjectOfType(typeof(RewardsManager)) as RewardsManager;
					if (rewardsManager != null)
					{
						instance = rewardsManager;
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
				else if (!initializedAtLeastOnce)
				{
					Debug.LogError("Missing Singleton RewardsManager");
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Object.Destroy is deferred to the end of the frame, so OnDestroy runs later. Clearing
	/// instance here makes IsInitialized false at once.
	/// </summary>
	public static void Dispose()
	{
		if (instance != null && !destroyed)
		{
			UnityEngine.Object.Destroy(instance.gameObject);
			instance = null;
		}
	}

	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}

	public static bool IsAvailable()
	{
		return IsInitialized() || UnityEngine.Object.FindObjectOfType(typeof(RewardsManager)) != null;
	}

	protected void Initialize()
	{
	}

	/// <summary>
	/// Returns null for a missing or empty table. The integer Range excludes its upper bound, so
	/// the index runs from 0 to Length-1.
	/// </summary>
	public Reward GetRandomMysteryBoxReward()
	{
		if (MysteryBoxRewards == null || MysteryBoxRewards.Length == 0)
		{
			return null;
		}
		return GetMysteryBoxReward(UnityEngine.Random.Range(0, MysteryBoxRewards.Length));
	}

	public Reward GetMysteryBoxReward(int id)
	{
		// Outside a normal level start, a non-negative editor test id replaces the requested
		// index.
		if (!LevelStartPreferences.Initialized && (bool)EditorLevelStartPreference.Instance && EditorLevelStartPreference.Instance.mysteryBoxTestId >= 0)
		{
			id = EditorLevelStartPreference.Instance.mysteryBoxTestId;
		}
		if (id >= 0 && id < MysteryBoxRewards.Length)
		{
			Reward result = MysteryBoxRewards[id];
			return result;
		}
		return null;
	}

	public Reward GetBonusReward(int level)
	{
		if (!LevelStartPreferences.Initialized && (bool)EditorLevelStartPreference.Instance && EditorLevelStartPreference.Instance.levelBonusTestId >= 0)
		{
			level = EditorLevelStartPreference.Instance.levelBonusTestId;
		}
		object result;
		// Levels are 1-based. With five entries, level 3 returns LevelUpRewards[2], and level 6
		// falls through to the parity rule.
		if (LevelUpRewards != null && LevelUpRewards.Length > 0 && level >= 1 && level - 1 < LevelUpRewards.Length)
		{
			Reward reward = LevelUpRewards[level - 1];
			result = reward;
		}
		else if (level % 2 == 0)
		{
			result = new Reward(RewardType.Skullies, Locale, "Skullies", 1000);
		}
		else
		{
			Reward reward2 = null;
			int num = UnityEngine.Random.Range(0, 4);
			result = reward2;
		}
		return (Reward)result;
	}

	public static void AddRewardToInventory(Reward reward)
	{
		AddRewardToInventory(reward.Type, reward.Count, reward.ItemId);
	}

	public static void AddRewardToInventory(RewardType rewardType, int count, int shopItemId = -1)
	{
	}
}
