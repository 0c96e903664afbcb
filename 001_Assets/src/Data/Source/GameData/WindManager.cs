/*
 * Supplies a wind direction vector. When a player avatar is present, the vector is that avatar's
 * right axis scaled by a settable factor; otherwise it is the inspector's forceDirection.
 * Initialize looks up the avatar once, through Awake or Instance. GetWindDirection picks between
 * the two sources on each call.
 */
using System;
using UnityEngine;

public class WindManager : MonoBehaviour
{
	private static WindManager instance;

	protected static bool setToNullAfterDestroy = true;

	private static bool destroyed = true;

	private static bool initializedAtLeastOnce = false;

	private static bool needInitialization = true;

	public bool force;

	public Vector3 forceDirection = Vector3.zero;

	public float windMagnitude;

	private float relativeWindDirection;

	private PlayerAvatar avatar;

	protected bool Destroyed
	{
		get
		{
			return destroyed;
		}
	}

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

	public static WindManager Instance
	{
		get
		{
			if (instance == null || destroyed || needInitialization)
			{
				if (instance == null || destroyed)
				{
					WindManager windManager = UnityEngine.Object.FindObjectOfType(typeof(WindManager)) as WindManager;
					if (windManager != null)
					{
						instance = windManager;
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
					Debug.LogError("Missing Singleton WindManager");
				}
			}
			return instance;
		}
	}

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
		return IsInitialized() || UnityEngine.Object.FindObjectOfType(typeof(WindManager)) != null;
	}

	protected void Initialize()
	{
		// The avatar is cached only here. An avatar that appears later is seen only after the
		// singleton is destroyed and initialized again.
		avatar = ((!CharHelper.IsAvailable()) ? null : CharHelper.GetAvatar());
	}

	/// <summary>
	/// Both the sign and the size matter, because the value multiplies the right axis directly.
	/// </summary>
	public void SetRelativeWindDirection(float direction)
	{
		relativeWindDirection = direction;
	}

	public Vector3 GetWindDirection()
	{
		// The cached avatar only decides the branch; the vector comes from a fresh
		// CharHelper.GetAvatar() call. For example, direction -2 with right (1,0,0) gives
		// (-2,0,0). Unity's bool conversion treats a destroyed avatar as missing.
		return (!avatar) ? forceDirection : (CharHelper.GetAvatar().trans.right * relativeWindDirection);
	}
}
