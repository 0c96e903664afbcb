/*
 * Keeps a single scene-wide PlayerBombPool and recycles bomb objects: CreatBomb takes the most
 * recently returned inactive bomb or instantiates prefabObj, ReturnBomb parks it inactive under
 * the pool, and Reset returns every active one. The static instance, destroyed and
 * needInitialization flags are shared by Awake, Instance and OnDestroy, so whichever runs first
 * claims the instance and initializes it once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBombPool : MonoBehaviour
{
	protected static bool setToNullAfterDestroy = true;
	
	private static PlayerBombPool instance;
	
	private static bool destroyed = true;
	
	public GameObject prefabObj ;
	
	private List<GameObject> bombBackupList = new List<GameObject>();
	
	private List<PlayerItemBomb> bombActiveList = new List<PlayerItemBomb>();
	
	protected bool Destroyed
	{
		get
		{
			return destroyed;
		}
	}
	
	public void Awake()
	{
		// The destroyed flag lets a new scene object replace a stale reference; a second live
		// instance is only logged, not removed.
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
	
	protected void Initialize()
	{
	}
	
	protected void Destroy()
	{
	}
	
	
	/// <summary>
	/// Marks the singleton as needing initialization again, so the next Awake or Instance access
	/// reinitializes it.
	/// </summary>
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		
		if (setToNullAfterDestroy) instance = null;
	}
	
	public static PlayerBombPool Instance
	{
		get
		{
			// With no live instance the getter searches the scene, and logs an error only if no
			// instance was ever initialized.
			if (instance == null || destroyed || needInitialization)
			{
				if (instance == null || destroyed)
				{
					// lookup, may return null
					PlayerBombPool prefab = FindObjectOfType(typeof(PlayerBombPool)) as PlayerBombPool;
					if (prefab != null)
					{
						instance = prefab;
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
					if (!initializedAtLeastOnce)
						Debug.LogError("Missing Singleton " + "PlayerBombPool");
				}
			}
			return instance;
		}
	}
	
	
	public static void Dispose()
	{
		if (instance != null && !destroyed)
		{
			// Calls UnityEngine.Object.Destroy on the GameObject; its OnDestroy then sets the
			// flags.
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}
	
	public static bool IsAvailable()
	{
		return (IsInitialized() || FindObjectOfType(typeof(PlayerBombPool)) != null);
	}
	
	
	private static bool initializedAtLeastOnce = false;
	private static bool needInitialization = true;
	
	public PlayerItemBomb CreatBomb(Transform tr)
	{
		PlayerItemBomb item = CreatBomb();
		// Bombs are parented to the pool before taking the given world position and rotation, with
		// unit local scale.
		item.transform.parent = transform;
		item.transform.position = tr.position;
		item.transform.rotation = tr.rotation;
		item.transform.localScale = Vector3.one;
		item.SetEndPoint();
		return item;
	}
	
	public PlayerItemBomb CreatBomb()
	{
		GameObject obj = null;
		if (bombBackupList.Count>0)
		{
			// Takes from the end of the list, so the last returned bomb is reused first.
			obj = bombBackupList[bombBackupList.Count-1];
			bombBackupList.RemoveAt(bombBackupList.Count-1);
			obj.SetActive(true);
		}
		else
		{
			obj = Instantiate(prefabObj) as GameObject;
		}
		PlayerItemBomb item = obj.GetComponent<PlayerItemBomb>();
		bombActiveList.Add(item);
		return item;
	}
	
	public void ReturnBomb(PlayerItemBomb item)
	{
		item.transform.parent = transform;
		bombActiveList.Remove(item);
		bombBackupList.Add(item.gameObject);
		item.gameObject.SetActive(false);
	}
	
	public void Reset()
	{
		while (bombActiveList.Count>0)
		{
			PlayerItemBomb item = bombActiveList[bombActiveList.Count-1];
			bombActiveList.RemoveAt(bombActiveList.Count-1);
			ReturnBomb(item);
		}
	}
	
	void UpdateBomb()
	{
		
	}

	public bool AllowCreatBomb()
	{
		return true;
	}
}
