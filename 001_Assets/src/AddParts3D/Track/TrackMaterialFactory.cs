/*
 * Scene singleton that hands out each track's TrackMaterial. GetMaterial scans a cache list by
 * track index. On a miss it loads the TrackRoad prefab named by trackNames from Resources, stamps
 * the index on its data and caches it, so each track is loaded once per factory lifetime. Static
 * flags track the live instance, and Instance can locate and initialize one lazily before Awake
 * has run.
 */
using UnityEngine;
using System.Collections.Generic;

//------------------------------------------------------------------------------
// SingletonTrackMaterialFactory
//  
public class TrackMaterialFactory : MonoBehaviour {

	#region Singleton
	static TrackMaterialFactory instance;
	protected static bool setToNullAfterDestroy = true;
	private static bool destroyed = true;
	private static bool initializedAtLeastOnce = false;
	private static bool needInitialization = true;

	protected bool Destroyed { get { return destroyed; } }
	public void Awake() {

		// The first instance, or the first one after a teardown, claims the slot. A duplicate only
		// logs an error; it stays alive and does not replace the registered one.
		if(instance == null || destroyed) {
			instance = this;
			destroyed = false;

		} else if(instance != this) {
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}

		if(needInitialization) {
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}

	protected void Initialize() {
	}

	protected void Destroy() {
	}

	public void OnDestroy() {

		Destroy();

		destroyed = true;
		needInitialization = true;

		if(setToNullAfterDestroy) instance = null;
	}

	#endregion

	public static TrackMaterialFactory Instance {
		get {

			// If no live instance is registered, this falls back to searching the scene. The error
			// is logged only when nothing has ever initialized, so after a teardown it returns
			// null silently.
			if(instance == null || destroyed || needInitialization) {

				if(instance == null || destroyed) {
					TrackMaterialFactory i = FindObjectOfType(typeof(TrackMaterialFactory)) as TrackMaterialFactory;
					if(i != null) {
						instance = i;
						destroyed = false;
					}
				}

				if(instance != null && !destroyed) {
					if(needInitialization) {
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				} else {
					if(!initializedAtLeastOnce)
						Debug.LogError("Missing Singleton TrackMaterialFactory");
				}
			}
			return instance;
		}
	}

	public static void Dispose() {

		if(instance != null && !destroyed) {
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	public static bool IsInitialized() {
		return instance != null && !destroyed;
	}

	public static bool IsAvailable() {
		return IsInitialized() || FindObjectOfType(typeof(TrackMaterialFactory)) != null;
	}

	//==========================================================================

	public string[] trackNames = new string [] {
		"Snow",
		"City",
		"Desert",
		"Stone",
	};

	//prevent load multiple
	private List<TrackMaterial> trackMaterialList = new List<TrackMaterial>();

	/// <summary>
	/// Returns the prefab's own TrackMaterial object, so changes to it affect every later caller
	/// for that index. An index outside trackNames throws IndexOutOfRangeException.
	/// </summary>
	public TrackMaterial GetMaterial(int trackInd) {

		for(int i = 0; i < trackMaterialList.Count; i++) {
			if(trackMaterialList[i].trackInd == trackInd) {
				return trackMaterialList[i];
			}
		}

		TrackRoad trackRoad = Resources.Load<TrackRoad>("TrackRoad/" + trackNames[trackInd]);
		trackRoad.data.trackInd = trackInd;
		trackMaterialList.Add(trackRoad.data);

		return trackRoad.data;
	}
}
